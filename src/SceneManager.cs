/*
 * Keeps one persistent manager object that holds several things: the letters read from a text
 * asset, per-letter colours, per-app settings, scene load history and a screen sleep timer. It
 * also reports stage events to analytics. Instance and Awake both go through TryInit, which
 * instantiates a same-named prefab from Resources while nothing is initialized. Awake registers
 * the singleton, reads the letters and records the open scene, and OnLevelWasLoaded keeps that
 * history current. LoadAsync shows the terminator collider during a load and ignores requests
 * while one runs. Touches, focus loss and resume restart the sleep countdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityLibrary.Additions;
using UnityLibrary.Extensions;

[RequireComponent(typeof(AudioSource))]
public class SceneManager : MonoBehaviourSingletone<SceneManager>, IEventReporter
{
    /// <summary>
    /// Used as the only letter when the text asset yields none.
    /// </summary>
    private const string DefaultLetter = "B";

    [Serializable]
    public class LetterData
    {
        [SerializeField]
        private Color lightColor = Color.green;

        [SerializeField]
        private Color darkColor = Color.green;

        public Color LightColor
        {
            get
            {
                return lightColor;
            }
        }

        public Color DarkColor
        {
            get
            {
                return darkColor;
            }
        }
    }

    [Serializable]
    private class LetterProperty : UnityKeyValuePair<string, LetterData>
    {
    }

    [Serializable]
    public class AppData
    {
        [SerializeField]
        private string androidBundleId = string.Empty;

        [SerializeField]
        private string androidPushSecretKey = string.Empty;

        [SerializeField]
        private string androidPushApiKey = string.Empty;

        public string AndroidBundleId
        {
            get
            {
                return androidBundleId;
            }
        }

        public string AndroidPushSecretKey
        {
            get
            {
                return androidPushSecretKey;
            }
        }

        public string AndroidPushApiKey
        {
            get
            {
                return androidPushApiKey;
            }
        }
    }

    [Serializable]
    private class AppProperty : UnityKeyValuePair<string, AppData>
    {
    }

    // Editor fields
    [SerializeField]
    private AppData defAppData;

    [SerializeField]
    private AppData devAppData;

	/// <summary>
	/// Keyed by all letters joined in order, e.g. letters A and B match the key "AB".
	/// </summary>
	[SerializeField]
	private List<AppProperty> appsProperties = new List<AppProperty>();

    [SerializeField]
    private List<LetterProperty> letterProperties = new List<LetterProperty>();

    [SerializeField]
    private Collider terminator;

    /// <summary>
    /// Seconds without activity before the system sleep setting applies again.
    /// </summary>
    [SerializeField]
    private int screenSleepDelay = 600;

    [SerializeField]
    private TextAsset lettersData;

    // Other fields
    private bool loading;

    private bool screenSleep;

    private bool screenSleepEnabled;

    private float screenSleepTime;

    /// <summary>
    /// Touch count from the previous frame, compared in Update.
    /// </summary>
    private int touchCount;

    private string lastSceneName = String.Empty;

    private string currentSceneName = String.Empty;

    private int lastScene = -1;

    private int currentScene = -1;

    /// <summary>
    /// Maps a build index to how many times HandleLevelLoaded counted it.
    /// </summary>
    private Dictionary<int, int> sceneLoadCount = new Dictionary<int, int>();

    private List<string> letters = new List<string>();

    /// <summary>
    /// -1 means no single letter; Letter(-1) then returns every letter joined.
    /// </summary>
    private int currentLetterIndex = -1;

    #region Events

    public event Action<string> EventOccured;

    #endregion

    #region Initialization

    private void Awake()
    {
        // Registration comes before TryInit, which instantiates the prefab only while Initialized
        // is false.
        InitSingletone(this);
        DontDestroyOnLoad(gameObject);

        TryInit();

        // Check components
        this.Check("terminator", terminator);
        this.Check("audio", audio);
        this.Check("lettersData", lettersData);

        // Initialization
        InitLetters();

        Loading = false;

        if (terminator != null)
        {
            // Shown again after the Loading setter hid it, so it stays up through the first frame
            // until Start hides it.
            terminator.gameObject.SetActive(true);
        }

        var guiLogger = gameObject.AddComponent<GuiLogger>();
        guiLogger.SetReporter(this);

        // Records the scene open at startup, so its load count and the current scene are set
        // before any later load.
        HandleLevelLoaded(Application.loadedLevel);

        Screen.sleepTimeout = screenSleepDelay;

        // A width-to-height ratio below 0.76 (480x800 gives 0.6) removes this object's camera
        // component.
        if (1f * Screen.width / Screen.height < 0.76f && camera != null)
        {
            Destroy(camera);
        }

        // Starts the countdown, whose coroutine replaces the sleepTimeout set above with
        // NeverSleep until it ends.
        ScreenSleep = true;
    }

    private System.Collections.IEnumerator Start()
    {
        // Waiting for the end of the first frame keeps the terminator active during that frame.
        yield return new WaitForEndOfFrame();

        if (terminator != null)
        {
            terminator.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Unity

    public bool ScreenSleep
    {
        get
        {
            return screenSleep;
        }

        set
        {
            // Turning sleep off cancels the countdown and keeps the screen on; turning it on
            // starts a countdown only if none is running.
            if (value == false)
            {
                if (screenSleepEnabled)
                {
                    StopCoroutine("DelayedEnableScreenSleep");
                }

                screenSleepEnabled = false;
                Screen.sleepTimeout = SleepTimeout.NeverSleep;
            }
            else
            {
                if (screenSleepEnabled == false)
                {
                    StartCoroutine("DelayedEnableScreenSleep", screenSleepDelay);
                }
            }

            screenSleep = value;
        }
    }

    private System.Collections.IEnumerator DelayedEnableScreenSleep(int sleepTimeout)
    {
        // During the whole countdown the screen never sleeps; at zero the system setting applies
        // again, so with the default 600 that is about ten minutes after the last reset.
        screenSleepEnabled = true;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        screenSleepTime = sleepTimeout;

        while (screenSleepTime > 0)
        {
            yield return new WaitForEndOfFrame();
            screenSleepTime -= Time.deltaTime;
        }

        screenSleepEnabled = false;
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    public void ResetScreenSleep()
    {
        if (ScreenSleep == false)
        {
            return;
        }

        if (screenSleepEnabled == false)
        {
            StartCoroutine("DelayedEnableScreenSleep", screenSleepDelay);
        }
        else
        {
            // A running countdown is refilled rather than started a second time.
            screenSleepTime = screenSleepDelay;
        }
    }

    private void Update()
    {
        var touchCount = Input.touches.Count();
        // Any held touch, or a change in count such as the last finger lifting, counts as
        // activity.
        if (touchCount > 0 || touchCount != this.touchCount)
        {
            ResetScreenSleep();
        }

        this.touchCount = touchCount;
    }

    private void OnApplicationFocus(bool focus)
    {
        // Losing focus restarts the countdown, as does resuming in OnApplicationPause below.
        if (focus == false)
        {
            ResetScreenSleep();
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause == false)
        {
            ResetScreenSleep();
        }
    }

    private void OnLevelWasLoaded(int level)
    {
        HandleLevelLoaded(level);
    }

    #endregion

    #region General Public

    public static SceneManager Instance
    {
        get
        {
            // Creates the manager from its prefab on first access if none is initialized yet.
            TryInit();
            return MonoBehaviourSingletone<SceneManager>.Instance;
        }
    }

    public IEnumerable<string> Letters
    {
        get
        {
            return letters;
        }
    }

    public string CurrentLetters
    {
        get
        {
            return String.Join(String.Empty, Instance.Letters.ToArray());
        }
    }

    public string Letter(int index)
    {
        // Null letters give an empty string; a negative index gives all letters joined, e.g.
        // "ABC"; an index past the end gives an empty string.
        if (letters == null)
        {
            return string.Empty;
        }

        if (index < 0)
        {
            return String.Join(String.Empty, letters.ToArray());
        }

        return index < letters.Count() ? letters[index] : string.Empty;
    }

    public string CurrentLetter
    {
        get
        {
            return Letter(currentLetterIndex);
        }
    }

    public int CurrentLetterIndex
    {
        get
        {
            return currentLetterIndex;
        }

        set
        {
            // With three letters, 7 becomes 2 and -5 becomes -1.
            currentLetterIndex = Mathf.Clamp(value, -1, letters.Count() - 1);
        }
    }

    public AppData CurrentAppData
    {
        get
        {
            return GetAppData(String.Join(String.Empty, letters.ToArray()));
        }
    }

    public AppData GetAppData(string letters)
    {
		// Debug builds always use devAppData, whatever the letters.
		if (Debug.isDebugBuild)
		{
			return devAppData;
		}

        var result = (AppData)null;
        if (string.IsNullOrEmpty(letters) == false)
        {
            // Takes the first entry whose key equals the joined letters; a missing entry or one
            // with a null value falls back to defAppData with a warning.
            var pair = appsProperties.FirstOrDefault(a => a.Key == letters);
            if (pair != null && pair.Value != null)
            {
                result = pair.Value;
            }
        }

        if (result == null)
        {
            result = defAppData;
            Debug.LogWarning(string.Format("SceneManager failed to get correct app data, '{0}' universal used", result));
        }

        return result;
    }

    public int LastScene
    {
        get
        {
            return lastScene;
        }
    }

    public string LastSceneName
    {
        get
        {
            return lastSceneName;
        }
    }

    public void LoadAsync(string sceneName, AudioClip clip = null)
    {
        StartCoroutine(LoadScene(sceneName, clip));
    }

    public string CurrentStageName
    {
        get
        {
            // Gives the letter, a space, then the loaded level name; with index -1 the letter part
            // is all letters joined.
            return GenerateStageName(CurrentLetter, Application.loadedLevelName);
        }
    }

    private string GenerateStageName(string letter, string level)
    {
        return string.Format("{0} {1}", letter, level);
    }

    public void StartNewStage()
    {
        MonoBehaviourSingletone<AnalyticsManager>.Instance.LogStagePlaying(CurrentStageName);
    }

    /// <summary>
    /// The stage name uses the clamped index, so an index past the end gives the last letter.
    /// </summary>
    public void StartNewStage(int letterIndex, string newLevelName = null)
    {
        // The setter clamps the index, e.g. -3 becomes -1, which puts all letters into the stage
        // name.
        CurrentLetterIndex = letterIndex;

        var levelName = newLevelName ?? Application.loadedLevelName;

        var stageName = GenerateStageName(Letter(CurrentLetterIndex), levelName);

        MonoBehaviourSingletone<AnalyticsManager>.Instance.LogStagePlaying(stageName);
    }

    public void EndCurrentStage()
    {
        MonoBehaviourSingletone<AnalyticsManager>.Instance.LogStageAbandoned();
        // After this reset, CurrentLetter returns all letters joined until a new stage sets an
        // index.
        CurrentLetterIndex = -1;
    }

    public void CompleteCurrentStage()
    {
        MonoBehaviourSingletone<AnalyticsManager>.Instance.LogStageCompleted();
    }

    private static void TryInit()
    {
        if (Initialized == false)
        {
            // The prefab is looked up in Resources under the class name, SceneManager.
            var prefab = Resources.Load<GameObject>(typeof(SceneManager).Name);
            if (prefab != null)
            {
                Instantiate(prefab);
            }
        }
    }

    private void InitLetters()
    {
        if (lettersData != null)
        {
            // Each letter character in the asset becomes one entry, in order; spaces, digits and
            // punctuation are dropped and repeats are kept, so "A, B\nA" gives A, B, A.
            var letters = lettersData.text.ToList()
                                .Select(c => c.ToString())
                                .Where(s => string.IsNullOrEmpty(s) == false && char.IsLetter(s, 0))
                                .ToList();

            if (letters.Count() > 0)
            {
                this.letters = letters.Select(c => c.ToString()).ToList();
            }
        }

        if (letters.Any() == false)
        {
            letters.Add(DefaultLetter);
            Debug.LogWarning("SceneManager failed to init letters");
        }

        foreach(var l in letters)
        {
            // A letter without a matching LetterProperty only logs a warning; GetLetterProperty
            // returns null for it.
            if (letterProperties.Any(p => p.Key == l) == false)
            {
                Debug.LogWarning(string.Format("SceneManager failed to get property for '{0}' letter", l));
            }
        }
    }

    public LetterData GetLetterProperty(string letter)
    {
        if (string.IsNullOrEmpty(letter) == true)
        {
            return null;
        }

        var result = letterProperties.FirstOrDefault(p => p.Key == letter);
        return result != null ? result.Value : null;
    }

    public int GetSceneLoadCount(int sceneIndex)
    {
        var result = 0;
        // Scenes that were never counted give 0.
        return sceneLoadCount.TryGetValue(sceneIndex, out result) == false ? 0 : result;
    }

    private void HandleLevelLoaded(int level)
    {
        // A report for the scene that is already current is ignored, so loading it again in a row
        // neither raises its count nor changes the last scene.
        if (level == currentScene)
        {
            return;
        }

        if (sceneLoadCount.ContainsKey(level) == false)
        {
            sceneLoadCount.Add(level, 0);
        }

        sceneLoadCount[level]++;

        // The previous current scene becomes the last one before the new one is stored.
        lastScene = currentScene;
        lastSceneName = currentSceneName;

        currentScene = level;
        currentSceneName = Application.loadedLevelName;
    }

    private bool Loading
    {
        get
        {
            return loading;
        }

        set
        {
            // The terminator's active state mirrors this flag.
            loading = value;
            if (terminator != null)
            {
                terminator.gameObject.SetActive(loading);
            }
        }
    }

    private System.Collections.IEnumerator LoadScene(string sceneName, AudioClip clip)
    {
        // Requests made during a load are dropped, not queued.
        if (loading)
        {
            yield break;
        }

        Loading = true;

        if (audio != null)
        {
            audio.Stop();
            // Plays the given clip on this object's AudioSource, stopped and set not to loop
            // first.
            audio.clip = clip;
            audio.loop = false;
            audio.Play();
        }

        if (String.IsNullOrEmpty(sceneName) == false)
        {
            var loading = Application.LoadLevelAsync(sceneName);
            // With activation off, load progress stops at 0.9, so the loop waits for that point
            // and then lets the scene switch.
            loading.allowSceneActivation = false;

            while (loading.progress < 0.9f)
            {
                yield return new WaitForEndOfFrame();
            }

            loading.allowSceneActivation = true;

            // Cleared once activation is allowed, which hides the terminator.
            Loading = false;
        }
    }

    #endregion
}
