using UnityEngine;
using UnityLibrary.Additions;

/// <summary>
/// Keeps the stage under way and when it began, and logs each stage event with how it ended and
/// how long it ran. No analytics service is linked, so the events go to the log.
/// </summary>
public class AnalyticsManager : MonoBehaviourSingletone<AnalyticsManager>
{
    private string currentStage;

    private float stageStartTime;

    private void Awake()
    {
        InitSingletone(this);
        // A stage can begin in one scene and end in the next.
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// A stage still under way is logged as abandoned first.
    /// </summary>
    public void LogStagePlaying(string stage)
    {
        LogStageAbandoned();

        currentStage = stage;
        stageStartTime = Time.time;
        Debug.Log(string.Format("Analytics: stage '{0}' playing", stage));
    }

    public void LogStageAbandoned()
    {
        EndStage("abandoned");
    }

    /// <summary>
    /// A completion is logged even when no scene started the stage (the story's quiz starts none).
    /// </summary>
    public void LogStageCompleted()
    {
        if (currentStage == null)
        {
            Debug.Log("Analytics: stage completed");
        }

        EndStage("completed");
    }

    /// <summary>
    /// Does nothing when no stage is under way, so a stage ends once.
    /// </summary>
    private void EndStage(string result)
    {
        if (currentStage == null)
        {
            return;
        }

        var duration = Time.time - stageStartTime;
        Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Analytics: stage '{0}' {1} after {2:0.0} s", currentStage, result, duration));
        currentStage = null;
    }
}
