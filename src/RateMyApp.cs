/*
 * Shows a rate-the-app prompt once launch counters saved in PlayerPrefs reach their thresholds.
 * RateMyAppSceneCounter raises the counters through NewLaunchStory and NewLaunchActivities. On
 * Start, the Google Play link for the current letters is resolved. If a threshold is met and the
 * device is online, TryRate downloads that link in a coroutine and shows the view only if the
 * download succeeds. Rate goes through ParentalGate, whose success opens the link and, like
 * RejectRate, sets both counters to -1 so the prompt stops; RateLater only hides it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;
using System;
using System.Collections.Generic;

public class RateMyApp : MonoBehaviourSingletone<RateMyApp>
{
    [Serializable]
    private class LettersProperty : UnityKeyValuePair<string, LettersData>
    {
    }

    [Serializable]
    public class LettersData
    {
        [SerializeField]
        string iosUrl = string.Empty;
        [SerializeField]
        string googlePlayUrl = string.Empty;
        [SerializeField]
        string amazonUrl = string.Empty;
        [SerializeField]
        string metroUrl = string.Empty;

        
        public string IosUrl { get { return iosUrl; } }
        public string GooglePlayUrl { get { return googlePlayUrl; } }
        public string AmazonUrl { get { return amazonUrl; } }
        public string MetroUrl { get { return metroUrl; } }
    }

    /// <summary>
    /// The activities counter triggers at 20 and the story counter at skipLaunchStoryCount2 (10);
    /// neither counter is incremented past its threshold.
    /// </summary>
    const int skipLaunchActivitiesCount = 20;
    const int skipLaunchStoryCount = 2;
    const int skipLaunchStoryCount2 = 10;
    /// <summary>
    /// Seconds after Start during which the three buttons ignore clicks.
    /// </summary>
    const float startButtonsDeley = 0.2f;

    [SerializeField]
    GameObject view;
    [SerializeField]
    UITweener tweener;
    [SerializeField]
    List<LettersProperty> letterProperties = new List<LettersProperty>();
    [SerializeField]
    float showDelay = 2f;

    [SerializeField]
    string defIosUrl = string.Empty;
    [SerializeField]
    string defGooglePlayUrl = string.Empty;
    [SerializeField]
    string defAmazonUrl = string.Empty;
    [SerializeField]
    string defMetroUrl = string.Empty;
    [SerializeField]
    string defUniversalUrl = string.Empty;

    string url = string.Empty;
    float startTime;

    /// <summary>
    /// The story count starts at 8 when nothing is saved, so the second Story load (9, then 10)
    /// already meets the threshold; after a reset to 0 it takes ten more loads.
    /// </summary>
    static int LaunchStoryCount { get { return PlayerPrefs.GetInt("LaunchStoryCount", 8); } set { PlayerPrefs.SetInt("LaunchStoryCount", value); } }
    static int LaunchActivitiesCount { get { return PlayerPrefs.GetInt("LaunchActivitiesCount", 0); } set { PlayerPrefs.SetInt("LaunchActivitiesCount", value); } }

    

    void Awake()
    {
        InitSingletone(this);
        Hide();

        this.Check("defIosUrl", !string.IsNullOrEmpty(defUniversalUrl) || !string.IsNullOrEmpty(defIosUrl), LogType.Warning);
        this.Check("defGooglePlayUrl", !string.IsNullOrEmpty(defUniversalUrl) || !string.IsNullOrEmpty(defGooglePlayUrl), LogType.Warning);
        this.Check("defAmazonUrl", !string.IsNullOrEmpty(defUniversalUrl) || !string.IsNullOrEmpty(defAmazonUrl), LogType.Warning);
        this.Check("defMetroUrl", !string.IsNullOrEmpty(defUniversalUrl) || !string.IsNullOrEmpty(defMetroUrl), LogType.Warning);
        this.Check("defUniversalUrl", !string.IsNullOrEmpty(defUniversalUrl), LogType.Warning);
    }

    void Start()
    {
        url = URL(SceneManager.Instance.CurrentLetters);
        startTime = Time.timeSinceLevelLoad;
        TryRate();
    }

    string URL(string letters)
    {
        string _url = string.Empty;

        if (!string.IsNullOrEmpty(letters))
        {
            // Takes the first entry whose key equals letters; only its Google Play link is used.
            var lettersProperty = letterProperties.FirstOrDefault(d => d.Key == letters);
            if (lettersProperty != null && lettersProperty.Value != null)
                _url = lettersProperty.Value.GooglePlayUrl;
        }

        if (string.IsNullOrEmpty(_url))
        {
            // The fallback order is the per-letters link, then defGooglePlayUrl, then
            // defUniversalUrl; the same warning is logged whichever default is taken.
            _url = defGooglePlayUrl;
            if (string.IsNullOrEmpty(_url))
                _url = defUniversalUrl;
            Debug.LogWarning(string.Format("RateMyApp failed to get correct url for '{0}', '{1}' universal used", letters, _url), this);
        }

        return _url;
    }

    public void RateLater()
    {
        if (Time.timeSinceLevelLoad - startTime < startButtonsDeley)
            return;

        Hide();
    }

    public void RejectRate()
    {
        if (Time.timeSinceLevelLoad - startTime < startButtonsDeley)
            return;

        // A value of -1 stops the prompt for good. The New* methods only count from 0 up, TryRate
        // needs the thresholds, and RecetCurrentCounter only resets counters that are at
        // threshold, so nothing here raises -1 again.
        SetCounters(-1);

        Hide();
    }

    public void Rate()
    {
        if (Time.timeSinceLevelLoad - startTime < startButtonsDeley)
            return;

        // The prompt hides first; the link opens only if the ParentalGate question is answered,
        // through OpenURL.
        Hide();

        MonoBehaviourSingletone<ParentalGate>.Instance.Show(OpenURL);
    }

    public static void NewLaunchStory()
    {
        // Counts only from 0 and stops at 10, so a -1 from RejectRate stays put and the value
        // never runs past the threshold.
        if (LaunchStoryCount >= 0 && LaunchStoryCount < skipLaunchStoryCount2)
            LaunchStoryCount++;
    }
    
    public static void NewLaunchActivities()
    {
        if (LaunchActivitiesCount >= 0 && LaunchActivitiesCount < skipLaunchActivitiesCount)
            LaunchActivitiesCount++;
    }

    public void Close()
    {
        RateLater();
    }

    public void TryRate()
    {
        if (LaunchStoryCount >= skipLaunchStoryCount2 
            || LaunchActivitiesCount >= skipLaunchActivitiesCount)
        {
            // When offline, nothing is shown and the counters stay at threshold, so the next Start
            // tries again.
            if (Application.internetReachability == NetworkReachability.NotReachable)
                return;

            StartCoroutine(DelayedTryRate(showDelay));
        }
    }

    public void RecetCurrentCounter()
    {
        if (LaunchStoryCount >= skipLaunchStoryCount2)
        {
            LaunchStoryCount = 0;
        }
        if (LaunchActivitiesCount >= skipLaunchActivitiesCount)
        {
            LaunchActivitiesCount = 0;
        }
    }

    void OpenURL()
    {
        // The rejection runs first so the counters become -1 before the store opens; its 0.2 s
        // guard still applies.
        RejectRate();
        Application.OpenURL(url);
    }

    void Hide()
    {
        if (view != null)
            view.SetActive(false);

        // Also stops a pending DelayedTryRate, so hiding before the download finishes cancels the
        // prompt.
        StopAllCoroutines();
    }

    void Show()
    {
        if (view != null)
            view.SetActive(true);

        if (tweener != null)
        {
            tweener.ResetToBeginning();
            tweener.PlayForward();
        }

    }

    IEnumerator DelayedEnableClose(float delay)
    {
        yield return new WaitForSeconds(delay);

    }

    IEnumerator DelayedTryRate(float delay)
    {
        // The download checks that the store link is reachable; the counters are reset and the
        // view shown only when it finished without error.
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            RecetCurrentCounter();
            Show();
        }
    }

    private void SetCounters(int value)
    {
        LaunchStoryCount = value;
        LaunchActivitiesCount = value;
    }
}
