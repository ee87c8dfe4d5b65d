/*
 * Exposes a top menu bar and its buttons to other scripts. At Start it shows the bar's Background
 * child only when showBack is set. Each button that has a command is activated and initialized,
 * and the bar is laid out uniformly. Without a TopMenuBar it logs a warning and removes only this
 * component.
 */
using UnityEngine;
using Veltevia.UI;
using Veltevia.Activities;

namespace Veltevia.Activities
{
    public class ActivitiesTopMenuBarController : MonoBehaviour
    {
        #region member data

        [SerializeField]
        TopMenuBar topMenuBar;
        [SerializeField]
        bool showBack;
        [SerializeField]
        MenuItem homeBtn;
        [SerializeField]
        MenuItem playAgainBtn;
        [SerializeField]
        MenuItem saveBtn;
        [SerializeField]
        MenuItem newBtn;
        [SerializeField]
        MenuItem backBtn;
        #endregion

        #region public

        public TopMenuBar TopMenuBar {
            get { return topMenuBar; }
        }
        public MenuItem HomeBtn {
            get {
                return homeBtn;
            }
        }

        public MenuItem PlayAgainBtn {
            get { return playAgainBtn; }
        }

        public MenuItem SaveBtn {
            get { return saveBtn; }
        }

        public MenuItem NewBtn {
            get { return newBtn; }
        }

        public MenuItem BackBtn {
            get { return backBtn; }
        }
        #endregion

        #region Unity lifecycle

        void Start() {
            if (topMenuBar == null) {
                Debug.LogWarning("add TopMenuBar to parameters");
                Destroy(this);
                return;
            }
            // The bar needs a child named "Background" for this to work.
            topMenuBar.transform.Find("Background").gameObject.SetActive(showBack);
            // A button without a command is left in whatever active state it already has.
            if (homeBtn.Command != null) {
                homeBtn.Button.gameObject.SetActive(true);
                homeBtn.Init();
            }
            if (playAgainBtn.Command != null) {
                playAgainBtn.Button.gameObject.SetActive(true);
                playAgainBtn.Init();
            }
            if (backBtn.Command != null) {
				backBtn.Button.gameObject.SetActive(true);
                backBtn.Init();
            }
            if (newBtn.Command != null) {
                newBtn.Button.gameObject.SetActive(true);
                newBtn.Init();
            }
            if (saveBtn.Command != null) {
                saveBtn.Button.gameObject.SetActive(true);
                saveBtn.Init();
            }
            topMenuBar.Reposition(HorizontalAlignment.Uniform);
        }

        #endregion

        #region public

        /// <summary>
        /// Lets callers lay out the bar again after buttons are shown or hidden.
        /// </summary>
        public void RepositionTopMenuBar() {
            topMenuBar.Reposition(HorizontalAlignment.Uniform);
        }

        #endregion
    }
}
