// Stand-in for Unity's Application (scenes, URLs, paths, log callback), AsyncOperation and Handheld (engine stand-in; see README).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback s_LogCallback;
        static int s_LoadedLevel = -1;
        static string s_LoadedLevelName = "";

        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        public static void LoadLevel(string name) { Scenes.Request(Scenes.IndexOf(name), name, null); }

        public static void LoadLevel(int index) { Scenes.Request(index, null, null); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation();
            Scenes.Request(Scenes.IndexOf(levelName), levelName, op);
            return op;
        }

        internal static void SetLoaded(int index, string name)
        {
            s_LoadedLevel = index;
            s_LoadedLevelName = name;
        }

        /// <summary>
        /// Only writes the URL to the console here, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// Always reports a local-network connection here, while Unity reports the device's actual
        /// connection state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>
        /// Built from the app's base directory here, not from Unity's platform-specific data path.
        /// </summary>
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
    }

    public partial class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        public bool allowSceneActivation { get; set; } = true;
    }

    /// <summary>The scenes that the host registered and the loads that wait for the end of the frame.</summary>
    internal static class Scenes
    {
        static readonly List<KeyValuePair<string, Action>> s_Builders = new List<KeyValuePair<string, Action>>();
        static readonly List<Pending> s_Pending = new List<Pending>();
        static bool s_Loading;

        sealed class Pending
        {
            public int Index;
            public AsyncOperation Op;
        }

        internal static void Register(string name, Action build)
        {
            for (int i = 0; i < s_Builders.Count; i++)
            {
                if (s_Builders[i].Key == name)
                {
                    s_Builders[i] = new KeyValuePair<string, Action>(name, build);
                    return;
                }
            }
            s_Builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        internal static int IndexOf(string name)
        {
            for (int i = 0; i < s_Builders.Count; i++)
            {
                if (s_Builders[i].Key == name) return i;
            }
            return -1;
        }

        internal static void ClearPending() { s_Pending.Clear(); }

        internal static void Request(int index, string name, AsyncOperation op)
        {
            if (index < 0 || index >= s_Builders.Count)
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                if (op == null) return;
                index = -1;
            }
            if (op == null && !World.InFrame && !s_Loading)
            {
                Load(index);
                return;
            }
            s_Pending.Add(new Pending { Index = index, Op = op });
        }

        /// <summary>At the end of a frame: synchronous loads happen; async ones progress, and load once allowed.</summary>
        internal static void EndOfFrame()
        {
            foreach (Pending p in s_Pending.ToArray())
            {
                if (p.Op != null)
                {
                    if (p.Op.m_Progress < 0.9f) p.Op.m_Progress = Math.Min(0.9f, p.Op.m_Progress + 0.45f);
                    if (p.Op.m_Progress < 0.9f || !p.Op.allowSceneActivation) continue;
                }
                s_Pending.Remove(p);
                if (p.Index >= 0) Load(p.Index);
                if (p.Op != null)
                {
                    p.Op.m_Progress = 1f;
                    p.Op.m_IsDone = true;
                }
            }
        }

        internal static void Load(int index)
        {
            s_Loading = true;
            try
            {
                World.DestroyScene(true);
                Application.SetLoaded(index, s_Builders[index].Key);
                Time.OnLevelLoaded();
                World.BeginDefer();
                try
                {
                    World.Guarded(s_Builders[index].Value);
                }
                finally
                {
                    World.EndDefer();
                }
                foreach (GameObject go in World.AllObjectsInHierarchyOrder())
                {
                    if (go.m_Destroyed || !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour && !c.m_Destroyed) Messages.Send(c, "OnLevelWasLoaded", index);
                    }
                }
            }
            finally
            {
                s_Loading = false;
            }
        }
    }

    public sealed partial class Handheld
    {
        static bool s_Playing;

        /// <summary>The app is paused while the movie plays; no movie plays here, so it resumes on the next frame.</summary>
        public static void PlayFullScreenMovie(string path)
        {
            Console.Out.WriteLine("PlayFullScreenMovie: " + path);
            s_Playing = true;
            EngineHost.SendToAll("OnApplicationPause", true);
        }

        internal static void EndMovie()
        {
            if (!s_Playing) return;
            s_Playing = false;
            EngineHost.SendToAll("OnApplicationPause", false);
        }

        /// <summary>
        /// bgColor and controlMode are ignored here, while Unity uses them for the movie's
        /// background and on-screen controls.
        /// </summary>
        public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { PlayFullScreenMovie(path); }
    }

    /// <summary>
    /// Only CancelOnInput is defined here; Unity's enum also has Full, Minimal and Hidden.
    /// </summary>
    public enum FullScreenMovieControlMode
    {
        CancelOnInput = 2
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }
}
