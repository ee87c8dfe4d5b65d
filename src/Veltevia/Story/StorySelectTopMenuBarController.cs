/*
 * Shows the story-select screen's top menu bar with only its home button: Awake checks the
 * serialized references, initializes the home item and then activates the bar and the button.
 */
using UnityEngine;

using Veltevia.UI;
using UnityLibrary.Extensions;

namespace Veltevia.Story
{
    public class StorySelectTopMenuBarController : MonoBehaviour
    {
        [SerializeField]
        private TopMenuBar topMenuBar;

        [SerializeField]
        private MenuItem homeItem;


        private void Awake()
        {
            this.Check("topMenuBar", topMenuBar != null);
            
            this.Check("homeButton.Button", homeItem.Button != null);
            this.Check("homeButton.Command", homeItem.Command != null);

            homeItem.Init();

            UpdateTopMenuBar();
        }

        private TopMenuBar TopMenuBar
        {
            get
            {
                return topMenuBar;
            }
        }

        /// <summary>
        /// Does nothing without a bar; otherwise activates the bar first, then the home button
        /// inside it.
        /// </summary>
        private void UpdateTopMenuBar()
        {
            if (TopMenuBar == null)
            {
                return;
            }

            TopMenuBar.gameObject.SetActive(true);
            if(homeItem != null)
            {
                homeItem.Button.gameObject.SetActive(true);
            }
            
        }
    }
}
