/*
 * Sets up the top menu bar in Awake. It checks the serialized references, initializes the home
 * item, and makes sure the bar and home button are active. It then lays out the bar with uniform
 * horizontal alignment.
 */
using Veltevia.UI;
using UnityEngine;
using UnityLibrary.Extensions;

namespace Veltevia.Maze
{
    public class SongsAndVideoTmbController : MonoBehaviour
    {
        [SerializeField]
        private TopMenuBar topMenuBar;

        [SerializeField]
        private MenuItem homeItem;

        #region Unity

        private void Awake()
        {
            if (this.Check("topMenuBar", TopMenuBar != null))
            {
                // The button check runs only when a bar is set; the command check below runs
                // regardless.
                this.Check("homeButton.Button", homeItem != null && homeItem.Button != null);
            }

            this.Check("homeButton.Command", homeItem != null && homeItem.Command != null);

            if (homeItem != null)
            {
                homeItem.Init();
            }

            // Runs before Reposition, so the bar and home button are already active when the
            // layout is done.
            UpdateTopMenuBar();

            if (TopMenuBar != null)
            {
                TopMenuBar.Reposition(HorizontalAlignment.Uniform);
            }
        }

        #endregion

        #region General Private

        private TopMenuBar TopMenuBar
        {
            get
            {
                return topMenuBar;
            }
        }

        private void UpdateTopMenuBar()
        {
            if (TopMenuBar == null)
            {
                return;
            }

            // Only an inactive bar is switched on; an active one is left as is.
            if (TopMenuBar.gameObject.activeSelf == false)
            {
                TopMenuBar.gameObject.SetActive(true);
            }

            if (homeItem != null && homeItem.Button != null)
            {
                homeItem.Button.gameObject.SetActive(true);
            }
        }

        #endregion
    }
}
