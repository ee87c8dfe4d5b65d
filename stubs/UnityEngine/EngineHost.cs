// Stand-in for the Unity player's side of the engine: the host's API to build scenes, feed input and run frames (engine stand-in; see README).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>What the host (example/, tests/) uses to drive the engine stand-in. Never used by the project's code.</summary>
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        static readonly List<string> s_GuiText = new List<string>();

        /// <summary>Raised for every Debug.Log*/exception: message, stack trace, type.</summary>
        public static event Action<string, string, LogType> Log;

        /// <summary>Whether log lines are printed to Console.Out as "[Log] text" etc.</summary>
        public static bool PrintLogs { get; set; } = true;

        /// <summary>What Debug.isDebugBuild returns.</summary>
        public static bool DebugBuild { get; set; } = true;

        /// <summary>Where Resources.Load looks for .txt and .json files.</summary>
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The strings that GUI drew in the last OnGUI pass, in order.</summary>
        public static List<string> GuiText { get { return s_GuiText; } }

        internal static void RaiseLog(string message, string stackTrace, LogType type)
        {
            Action<string, string, LogType> handler = Log;
            if (handler != null) handler(message, stackTrace, type);
        }

        /// <summary>A fresh world: every object destroyed (no messages), PlayerPrefs, time, input, GUI, logs callback and the level cleared; screen 1536x2048, debug build. Scenes and resources stay registered.</summary>
        public static void Reset()
        {
            World.Clear();
            Scenes.ClearPending();
            Handheld.EndMovie();
            Application.SetLoaded(-1, "");
            Application.s_LogCallback = null;
            PlayerPrefs.DeleteAll();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Random.Reset();
            GUI.Reset();
            GL.Reset();
            RenderTexture.active = null;
            Resources.ClearLoaded();
            s_GuiText.Clear();
            DebugBuild = true;
        }

        public static void RegisterScene(string name, Action build) { Scenes.Register(name, build); }

        public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }

        /// <summary>Makes a prefab asset: the objects made while it runs get no messages and are not in the scene.</summary>
        public static GameObject CreatePrefab(string name, Action<GameObject> build = null)
        {
            World.AssetMode++;
            try
            {
                GameObject root = new GameObject(name);
                if (build != null) build(root);
                return root;
            }
            finally
            {
                World.AssetMode--;
            }
        }

        /// <summary>Loads the scene now (as Application.LoadLevel, for the host's first scene).</summary>
        public static void LoadScene(string name)
        {
            int index = Scenes.IndexOf(name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Scenes.Load(index);
        }

        /// <summary>Runs one frame of FrameTime seconds in Unity's order; input (as NGUI's UICamera sends it) comes after the Start pass.</summary>
        public static void Frame(Action input = null)
        {
            World.InFrame = true;
            World.EndOfFramePassed = false;
            try
            {
                Time.Advance(FrameTime);
                Input.NextFrame();
                Handheld.EndMovie();

                // Start also reaches what a Start made active or added, before this frame's Update.
                bool started;
                do
                {
                    started = false;
                    foreach (Component c in World.Components())
                    {
                        if (c is MonoBehaviour mb && !mb.m_Started && IsRunning(mb))
                        {
                            mb.m_Started = started = true;
                            Messages.Send(mb, "Start");
                        }
                    }
                }
                while (started);
                input?.Invoke();
                CallAll("Update");
                Coroutines.Resume(false);
                CallAll("LateUpdate");

                foreach (Component c in World.Components())
                {
                    if (!c.m_EnableCalled || c.m_Destroyed) continue;
                    if (c is AudioSource a) a.Tick(FrameTime);
                    else if (c is Animation an) an.Tick(Time.deltaTime);
                }

                List<Camera> cameras = new List<Camera>(Camera.allCameras);
                cameras.Sort((x, y) => x.depth.CompareTo(y.depth));
                foreach (Camera cam in cameras)
                {
                    if (Object.IsNull(cam) || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
                    foreach (Component c in cam.gameObject.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && IsRunning(mb)) Messages.Send(mb, "OnPostRender");
                    }
                }

                s_GuiText.Clear();
                CallAll("OnGUI");

                Coroutines.Resume(true);
                World.EndOfFramePassed = true;
                World.ProcessDestroyQueue();
                Scenes.EndOfFrame();
            }
            finally
            {
                World.InFrame = false;
            }
        }

        static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Awoken && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        static void CallAll(string message)
        {
            foreach (Component c in World.Components())
            {
                if (c is MonoBehaviour mb && mb.m_Started && IsRunning(mb)) Messages.Send(mb, message);
            }
        }

        // Input feeding

        /// <summary>A finger down, or moving, at that screen pixel; it stays down until Lift.</summary>
        public static void SetTouch(Vector2 screenPos) { Input.SetTouch(screenPos); }

        public static void Lift() { Input.Lift(); }

        /// <summary>The key is held for the next frame only.</summary>
        public static void PressKey(KeyCode key) { Input.PressKey(key); }

        /// <summary>Input.GetAxis("Mouse ScrollWheel") for the next frame.</summary>
        public static void SetWheel(float delta) { Input.SetWheel(delta); }

        /// <summary>The message, with its argument, to every component of every active object.</summary>
        public static void SendToAll(string message, object arg)
        {
            foreach (GameObject go in World.AllObjectsInHierarchyOrder())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is MonoBehaviour && !c.m_Destroyed) Messages.Send(c, message, arg);
                }
            }
        }

        public static void SetScreen(int width, int height)
        {
            Screen.s_Width = width;
            Screen.s_Height = height;
        }

        /// <summary>Live scene objects without a parent, in creation order (DontDestroyOnLoad ones included).</summary>
        public static IEnumerable<GameObject> RootObjects { get { return new List<GameObject>(World.Roots()); } }

        /// <summary>Live scene objects in hierarchy order.</summary>
        public static IEnumerable<GameObject> AllObjects { get { return World.AllObjectsInHierarchyOrder(); } }
    }
}
