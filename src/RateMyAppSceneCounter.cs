/*
 * Persists across scene loads and, on each load of the Story or ActivitiesSelectMenu scene, raises
 * the matching RateMyApp launch counter.
 */
using UnityEngine;

public class RateMyAppSceneCounter : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == "Story")
            RateMyApp.NewLaunchStory();
        else
        {
            if (Application.loadedLevelName == "ActivitiesSelectMenu")
                RateMyApp.NewLaunchActivities();
        }
    }
}
