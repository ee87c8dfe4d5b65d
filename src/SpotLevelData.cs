/*
 * Holds a level's two widgets and its list of spot pairs for the inspector and exposes them
 * read-only; Awake only logs warnings, for a missing widget or for any pair that is null or lacks
 * either spot, and does not stop the level.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityLibrary.Extensions;

public class SpotLevelData : MonoBehaviour
{
    [SerializeField]
    private UIWidget widget1;

    [SerializeField]
    private UIWidget widget2;

    [SerializeField]
    private List<SpotPair> spotPairs = new List<SpotPair>();

    public IEnumerable<SpotPair> SpotPairs { get{ return spotPairs; } }
    public UIWidget Widget1 { get { return widget1; } }
    public UIWidget Widget2 { get { return widget2; } }

    public void Awake()
    {
        MonoBehaviourExtensions.Check(this, "widget1", widget1 != null, LogType.Warning);
        MonoBehaviourExtensions.Check(this, "widget2", widget2, LogType.Warning);
        MonoBehaviourExtensions.Check(this, "spotPairs", !spotPairs.Any(p => p == null || p.Spot1 == null || p.Spot2 == null), LogType.Warning);
    }
}
