using UnityEngine;
using UnityLibrary.Additions;

namespace Veltevia.UI
{
    /// <summary>
    /// Sits on the UI root: the root is 2048 units high, or taller on screens narrower than 3:4
    /// so that the width stays 1536 units.
    /// </summary>
    public class AspectController : MonoBehaviourSingletone<AspectController>
    {
        private const int BaseWidth = 1536;

        private const int BaseHeight = 2048;

        /// <summary>
        /// The root height over 2048; for example 1080x1920 gives 2730 / 2048 = 1.33.
        /// </summary>
        public float Ratio
        {
            get
            {
                return (float)RootHeight / BaseHeight;
            }
        }

        private static int RootHeight
        {
            get
            {
                // The same sum as Drawing.Start, so the drawing texture matches the root.
                if (Screen.width * 1f / Screen.height < (float)BaseWidth / BaseHeight)
                {
                    return BaseWidth * Screen.height / Screen.width;
                }

                return BaseHeight;
            }
        }

        private void Awake()
        {
            InitSingletone(this);
            adjustUiRootHeight();
        }

        public void adjustUiRootHeight()
        {
            var root = GetComponent<UIRoot>();
            if (root != null)
            {
                root.manualHeight = RootHeight;
            }
        }
    }
}
