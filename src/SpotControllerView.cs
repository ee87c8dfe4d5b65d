/*
 * Drives the find-the-differences screen from a SpotController. Start subscribes to the
 * controller's Changed event, and each change rewrites the progress label and then syncs a pooled
 * row of stars and the hooray object through UpdateState. Init hides the old results, restarts the
 * controller with GameData and redraws at once instead of waiting for an event. Replay first
 * clears the main camera's Drawing to a transparent colour. The star pool only grows, so stars
 * past the current spot count are hidden rather than destroyed.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityLibrary.Extensions;

public class SpotControllerView : Activity
{
    [SerializeField]
    private SpotController spotController;

    [SerializeField]
    private SpotStar starPrefab;

    [SerializeField]
    private Veltevia.UI.GridPositioner positioner;

    [SerializeField]
    private GameObject hooray;

    [SerializeField]
    private UILabel progressLabel;

    /// <summary>
    /// Format string filled with the found count and the total, so 2 found of 5 gives "2/5
    /// differences".
    /// </summary>
    [SerializeField]
    private string progressText = "{0}/{1} differences";

    [SerializeField]
    private GameObject selectLevelView;

    /// <summary>
    /// Pool of star instances, one per spot, hidden by Init and reused across rounds.
    /// </summary>
    private List<SpotStar> stars = new List<SpotStar>();
	
    protected override void Start()
    {
        base.Start();

        if (MonoBehaviourExtensions.Check(this, "spotController", spotController, LogType.Warning))
        {
            spotController.Changed += OnSpotControllerChanged;
        }

        MonoBehaviourExtensions.Check(this, "starprefab", starPrefab != null, LogType.Warning);
        MonoBehaviourExtensions.Check(this, "positioner", positioner, LogType.Warning);
        MonoBehaviourExtensions.Check(this, "hooray", hooray, LogType.Warning);
        MonoBehaviourExtensions.Check(this, "progressLabel", progressLabel, LogType.Warning);

		// The drawing layer is set up with white, then cleared to a fully transparent colour.
		Camera.main.GetComponent<Drawing>().InitUITexture(Color.white);
		Camera.main.GetComponent<Drawing>().ClearWithColor(new Color(0, 0, 0, 0));
    }

    public override void Init()
    {
        if (spotController != null)
        {
            if (hooray != null)
                hooray.SetActive(false);
            
            if (progressLabel != null)
                progressLabel.text = string.Empty;

            foreach (var star in stars)
            {
                if (star != null)
                    star.gameObject.SetActive(false);
            }

            spotController.PlayAgain(GameData);
        }

        // Runs even when spotController is missing; the handler then returns at once.
        OnSpotControllerChanged();
    }

    private void OnSpotControllerChanged()
    {
        if (spotController == null)
            return;

        if (progressLabel != null)
            progressLabel.text = string.Format(progressText, spotController.SelectedSpotCount, spotController.SpotCount);

        UpdateState();
    }


    public override void Replay()
    {
		Camera.main.GetComponent<Drawing>().ClearWithColor(new Color(0, 0, 0, 0));
        Init();
    }

    private void UpdateState()
    {
        if (spotController == null || starPrefab == null) 
            return;

        // Grows the pool to SpotCount: with 3 stars and 5 spots, two new stars are created under
        // the positioner, or under this object when there is none, each with its local transform
        // reset.
        for (int i = stars.Count; i < spotController.SpotCount; i++)
        {
            var star = Instantiate(starPrefab) as SpotStar;
            star.transform.parent = positioner != null ? positioner.transform : transform;
            star.transform.ResetLocal();
            stars.Add(star);
        }

        for (int i = 0; i < spotController.SpotCount; i++)
        {
            if (stars[i] != null)
            {
                stars[i].gameObject.SetActive(true);
                // The first SelectedSpotCount stars are checked, so 2 found of 5 shows two checked
                // stars and three empty ones.
                stars[i].Checked = i < spotController.SelectedSpotCount;
            }
        }

        for (int i = spotController.SpotCount; i < stars.Count; i++)
        {
            if (stars[i] != null)
            {
                stars[i].gameObject.SetActive(false);
            }
        }

        // Every non-null star in the pool is passed, including those hidden just above.
        positioner.ArrangeObjects(stars.Where(s => s != null).Select(s => s.gameObject));

        if (hooray != null)
        {
            // All spots found, which also holds when both counts are 0: the hooray takes Widget1's
            // x and y, keeps its own z, and replaces Widget1 on screen; otherwise Widget1 is shown
            // again and the hooray hidden.
            if (spotController.SelectedSpotCount == spotController.SpotCount)
            {
                if (spotController.Widget1 != null)
                {
                    hooray.transform.position = new Vector3(spotController.Widget1.transform.position.x, spotController.Widget1.transform.position.y, hooray.transform.position.z);
                    spotController.Widget1.gameObject.SetActive(false);
                }

                hooray.SetActive(true);
            }
            else
            {
                hooray.SetActive(false);
                if (spotController.Widget1 != null)
                {
                    spotController.Widget1.gameObject.SetActive(true);
                }
            }
        }
    }
}
