// Stand-in for Unity's Time, Screen, Random, PlayerPrefs and SystemInfo (engine stand-in; see README).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Time
    {
        static float s_Time;
        static float s_DeltaTime;
        static float s_UnscaledTime;
        static float s_LevelLoadTime;
        static int s_FrameCount;
        static float s_TimeScale = 1f;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            s_FrameCount++;
            s_UnscaledTime += dt;
            // No upper clamp is applied, unlike Unity, which caps deltaTime at
            // Time.maximumDeltaTime.
            s_DeltaTime = dt * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        internal static void OnLevelLoaded() { s_LevelLoadTime = s_Time; }

        internal static void Reset()
        {
            s_Time = s_DeltaTime = s_UnscaledTime = s_LevelLoadTime = 0f;
            s_FrameCount = 0;
            s_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public sealed partial class Screen
    {
        /// <summary>
        /// A fixed size stands in for the real display that Unity reports, and Reset restores the
        /// same values.
        /// </summary>
        internal static int s_Width = 1536;
        internal static int s_Height = 2048;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        internal static void Reset()
        {
            s_Width = 1536;
            s_Height = 2048;
            sleepTimeout = SleepTimeout.SystemSetting;
            orientation = ScreenOrientation.Portrait;
            autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
        }
    }

    public sealed partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
        LandscapeRight = 4
    }

    public sealed partial class Random
    {
        // A new seed each launch, as the player has; EngineHost.Reset fixes it for tests.
        static int s_Seed = System.Environment.TickCount;
        /// <summary>
        /// System.Random produces a different sequence from Unity's generator, so a given seed
        /// yields other numbers than in Unity.
        /// </summary>
        static System.Random s_Rng = new System.Random(s_Seed);

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Rng = new System.Random(value);
            }
        }

        public static int Range(int min, int max)
        {
            if (min >= max) return min;
            return s_Rng.Next(min, max);
        }

        internal static void Reset() { seed = 12345; }
    }

    public sealed partial class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost at exit; Unity saves them to disk.
        /// </summary>
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
        public static void DeleteAll() { s_Values.Clear(); }
    }

    public sealed partial class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
    }
}
