/*
 * Validates a top menu bar's serialized references in Awake, then initialises its four menu items
 * and lays out the bar.
 */
using Veltevia.UI;
using UnityEngine;
using UnityLibrary.Extensions;

public class DrawingTopMenuBarController : MonoBehaviour
    {
        [SerializeField] private TopMenuBar topMenuBar;
        [SerializeField] private MenuItem homeItem;
        [SerializeField] private MenuItem saveItem;
        [SerializeField] private MenuItem newItem;
        [SerializeField] private MenuItem backItem;
		[SerializeField] private GameObject background;

        private void Awake()
        {
            // Each missing reference is passed to Check with a warning level and does not stop
            // setup; the initialisation below still runs.
            this.Check("topMenuBar", topMenuBar != null, LogType.Warning);
            this.Check("homeItem.Button", homeItem.Button != null, LogType.Warning);
            this.Check("homeItem.Command", homeItem.Command != null, LogType.Warning);
            this.Check("saveItem.Button", saveItem.Button != null, LogType.Warning);
            this.Check("saveItem.Command", saveItem.Command != null, LogType.Warning);
            this.Check("newItem.Button", newItem.Button != null, LogType.Warning);
            this.Check("newItem.Command", newItem.Command != null, LogType.Warning);
            this.Check("backItem.Button", backItem.Button != null, LogType.Warning);
            this.Check("backItem.Command", backItem.Command != null, LogType.Warning);
            homeItem.Init();
            saveItem.Init();
            newItem.Init();
            backItem.Init();
			// The bar is only repositioned when assigned, and only after all items are
			// initialised.
			if(topMenuBar!=null)
			topMenuBar.Reposition();
        }
    }
