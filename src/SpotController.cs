/*
 * Loads a spot level prefab, makes it a child of this object and links each spot pair so that
 * picking either spot selects both. Each selection plays the effect, raises Changed, and completes
 * the current stage once every valid pair is found. PlayAgain destroys any previous level before
 * loading the next and raises Changed once the wiring is done.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Effects;
using UnityLibrary.Extensions;

public class SpotController : MonoBehaviour, ISpotController {

    [SerializeField]
    private Effect selectedEffect;

    private SpotLevelData level;

    #region Events

    public event Action Changed;

    #endregion

    #region General Public

    public int SpotCount
    {
        get
        {
            return level != null ? level.SpotPairs.Count() : 0;
        }
    }

    public UIWidget Widget1
    {
        get
        {
            return level != null ? level.Widget1 : null;
        }
    }

    public UIWidget Widget2
    {
        get
        {
            return level != null ? level.Widget2 : null;
        }
    }
    
    #endregion

    public int SelectedSpotCount
    {
        get
        {
            // Both spots of a pair are selected together, so checking Spot1 of each valid pair
            // counts the found pairs.
            return level != null ? level.SpotPairs.Where(p => p != null && p.IsValid).Count(p => p.Spot1.IsSelected) : 0;
        }
    }

    public void PlayAgain(string path)
    {
        if (level != null)
        {
            Destroy(level.gameObject);
            // Releases assets left unused by the destroyed level.
            Resources.UnloadUnusedAssets();
        }

        level = InstatniatePrefab<SpotLevelData>(path);

        if (level == null)
        {
            Debug.LogWarning("SpotController failed to load level");
            return;
        }

        level.transform.parent = transform;
        level.transform.ResetLocal();

        foreach (var p in level.SpotPairs)
        {
            // Pairs with a missing spot get no handlers, so clicking them changes nothing here.
            if (p != null && p.Spot1 != null && p.Spot2 != null)
            {
                p.Spot1.IsSelected = false;
                p.Spot2.IsSelected = false;

                // Handler order matters: the clicked spot selects itself, then its partner, and
                // only then does OnSpotSelected count the pair.
                p.Spot1.Selected += p.Spot1.SetSelected;
                p.Spot1.Selected += p.Spot2.SetSelected;
                p.Spot1.Selected += OnSpotSelected;

                p.Spot2.Selected += p.Spot2.SetSelected;
                p.Spot2.Selected += p.Spot1.SetSelected;
                p.Spot2.Selected += OnSpotSelected;
            }
        }

        OnChanged();
    }

    #region Callbacks

    private void OnSpotSelected()
    {
        if (selectedEffect != null)
        {
            selectedEffect.Play();
        }

        OnChanged();

        // E.g. with 5 valid pairs, the fifth found pair triggers Win; null or invalid pairs are
        // left out of both sides.
        if (SelectedSpotCount == level.SpotPairs.Count(p => p != null && p.IsValid))
        {
            Win();
        }
    }

    private void Win()
    {
		SceneManager.Instance.CompleteCurrentStage();
    }

    #endregion

    private void OnChanged()
    {
        EventSender.SendEvent(Changed);
    }

    public static T InstatniatePrefab<T>(string path) where T : UnityEngine.Object
    {
        // Returns null with a warning when no resource of type T exists at the path.
        var prefab = Resources.Load<T>(path);
        if (prefab != null)
        {
            return Instantiate(prefab) as T;
        }

        Debug.LogWarning(string.Format("Failed to load resource '{0}'", path));
        return null;
    }
}
