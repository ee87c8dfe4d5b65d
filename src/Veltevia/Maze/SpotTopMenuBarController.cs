/*
 * Sets up a top menu bar with home, back and play-again items. Awake logs a warning for any
 * missing button or command, calls Init on each item that exists, shows the buttons and lays the
 * bar out with uniform spacing. OnPageChanged reruns the same button update, and all three buttons
 * stay visible on every page. Nothing happens to the buttons when no bar is assigned.
 */
using UnityEngine;
using UnityLibrary.Extensions;

namespace Veltevia.Maze
{
    public class SpotTopMenuBarController : MonoBehaviour
    {
        [SerializeField]
        private Veltevia.UI.TopMenuBar topMenuBar;

        [SerializeField]
        private Veltevia.UI.MenuItem homeItem;

        [SerializeField]
        private Veltevia.UI.MenuItem backItem;

        [SerializeField]
        private Veltevia.UI.MenuItem playAgainItem;

        private void Awake()
        {
            if (MonoBehaviourExtensions.Check(this, "topMenuBar", topMenuBar != null, LogType.Warning))
            {
                // The home button is only checked when a bar is assigned; the other checks run
                // regardless.
                MonoBehaviourExtensions.Check(this, "homeButton.Button", homeItem != null && homeItem.Button != null, LogType.Warning);
            }

            MonoBehaviourExtensions.Check(this, "homeButton.Command", homeItem != null && homeItem.Command != null, LogType.Warning);

            MonoBehaviourExtensions.Check(this, "backButton.Button", backItem != null && backItem.Button != null, LogType.Warning);
            MonoBehaviourExtensions.Check(this, "backButton.Command", backItem != null && backItem.Command != null, LogType.Warning);

            MonoBehaviourExtensions.Check(this, "playAgainButton.Button", playAgainItem != null && playAgainItem.Button != null, LogType.Warning);
            MonoBehaviourExtensions.Check(this, "playAgainButton.Command", playAgainItem != null && playAgainItem.Command != null, LogType.Warning);

            // Items are initialised before the buttons are shown and the bar is repositioned.
            if (homeItem != null)
            {
                homeItem.Init();
            }

            if (backItem != null)
            {
                backItem.Init();
            }

            if (playAgainItem != null)
            {
                playAgainItem.Init();
            }

            UpdateTopMenuBar();

            // repositioning
            if (TopMenuBar != null)
            {
                TopMenuBar.Reposition(Veltevia.UI.HorizontalAlignment.Uniform);
            }
        }

        private Veltevia.UI.TopMenuBar TopMenuBar { get { return topMenuBar; } }

        /// <summary>
        /// Public hook that reapplies the always-visible state; it changes nothing else.
        /// </summary>
        public void OnPageChanged()
        {
            UpdateTopMenuBar();
        }

        private void UpdateTopMenuBar()
        {
            // Without a bar the buttons are left as they are, both in Awake and on page changes.
            if (TopMenuBar == null) 
                return;
            // always active
            if (homeItem != null && homeItem.Button != null)
            {
                homeItem.Button.gameObject.SetActive(true);
            }

            // always active
            if (backItem != null && backItem.Button != null)
            {
                backItem.Button.gameObject.SetActive(true);
            }

            // always active
            if (playAgainItem != null && playAgainItem.Button != null)
            {
                playAgainItem.Button.gameObject.SetActive(true);
            }
        }
    }
}
