/*
 * Forwards repositioning requests to an assigned Positioner and does nothing when none is set. In
 * Awake, when the Check on the positioner passes, every direct child of the positioner's transform
 * is deactivated. The children stay hidden until something activates them again.
 */
using UnityEngine;
using UnityLibrary.Extensions;

namespace Veltevia.UI
{
    public class TopMenuBar : MonoBehaviour
    {
        [SerializeField]
        private Positioner positioner;

        private void Awake()
        {
            if (this.Check("positioner", this.positioner != null, LogType.Warning))
            {
                foreach (Transform transform in this.positioner.transform)
                {
                    transform.gameObject.SetActive(false);
                }
            }
        }

        public void Reposition()
        {
            if (this.positioner != null)
            {
                this.positioner.Reposition();
            }
        }

        public void Reposition(HorizontalAlignment alignment)
        {
            if (this.positioner != null)
            {
                this.positioner.Reposition(alignment);
            }
        }
    }
}
