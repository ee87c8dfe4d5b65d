// Stand-in for Unity's Input, Touch and KeyCode, fed by the host (engine stand-in; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Input
    {
        // What the host asked for, applied at the start of the next frame.
        static bool s_HostDown;
        static Vector2 s_HostPos;
        static bool s_LiftAfterApply;
        static bool s_AppliedSinceSet;
        static readonly HashSet<KeyCode> s_KeysNext = new HashSet<KeyCode>();
        static float s_WheelNext;
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        // This frame's state.
        static bool s_Down;
        static Vector2 s_Pos;
        static Touch[] s_Touches = new Touch[0];
        static bool s_MouseDownThisFrame;
        static bool s_MouseUpThisFrame;
        static HashSet<KeyCode> s_KeysHeld = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_KeysPrev = new HashSet<KeyCode>();
        static float s_Wheel;

        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static bool mousePresent { get { return false; } }
        public static string inputString { get { return ""; } }

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static Vector3 mousePosition { get { return new Vector3(s_Pos.x, s_Pos.y, 0f); } }

        public static bool GetMouseButton(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDownThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUpThisFrame; }

        public static bool GetKey(KeyCode key) { return s_KeysHeld.Contains(key) || (key == KeyCode.Mouse0 && s_Down); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysHeld.Contains(key) && !s_KeysPrev.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_KeysHeld.Contains(key) && s_KeysPrev.Contains(key); }

        public static bool GetKey(string name) { return GetKey(ParseKey(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(ParseKey(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(ParseKey(name)); }

        static KeyCode ParseKey(string name)
        {
            KeyCode k;
            return Enum.TryParse(name.Replace(" ", ""), true, out k) ? k : KeyCode.None;
        }

        public static bool anyKey { get { return s_KeysHeld.Count > 0 || s_Down; } }
        public static bool anyKeyDown { get { return GetMouseButtonDown(0) || AnyKeyPressedThisFrame(); } }

        static bool AnyKeyPressedThisFrame()
        {
            foreach (KeyCode k in s_KeysHeld)
            {
                if (!s_KeysPrev.Contains(k)) return true;
            }
            return false;
        }

        public static float GetAxisRaw(string axisName)
        {
            float v = GetAxis(axisName);
            return v > 0f ? 1f : (v < 0f ? -1f : 0f);
        }

        public static float GetAxis(string axisName)
        {
            if (axisName == "Mouse ScrollWheel" && s_Wheel != 0f) return s_Wheel;
            float set;
            if (s_Axes.TryGetValue(axisName, out set) && set != 0f) return set;
            if (axisName == "Horizontal") return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
            if (axisName == "Vertical") return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
            return 0f;
        }

        static float KeyAxis(KeyCode a, KeyCode b) { return s_KeysHeld.Contains(a) || s_KeysHeld.Contains(b) ? 1f : 0f; }

        public static bool GetButton(string buttonName)
        {
            if (buttonName == "Fire1") return s_Down || s_KeysHeld.Contains(KeyCode.LeftControl);
            return GetAxis(buttonName) != 0f;
        }

        static readonly Dictionary<string, bool> s_PrevButtons = new Dictionary<string, bool>();

        public static bool GetButtonDown(string buttonName)
        {
            bool prev;
            return GetButton(buttonName) && !(s_PrevButtons.TryGetValue(buttonName, out prev) && prev);
        }

        public static bool GetButtonUp(string buttonName)
        {
            bool prev;
            return !GetButton(buttonName) && s_PrevButtons.TryGetValue(buttonName, out prev) && prev;
        }

        // Host side

        internal static void SetTouch(Vector2 pos)
        {
            if (!s_HostDown) s_AppliedSinceSet = false;
            s_HostDown = true;
            s_HostPos = pos;
            s_LiftAfterApply = false;
        }

        internal static void Lift()
        {
            if (s_HostDown && !s_AppliedSinceSet) s_LiftAfterApply = true;
            else s_HostDown = false;
        }

        internal static void PressKey(KeyCode key) { s_KeysNext.Add(key); }
        internal static void SetWheel(float delta) { s_WheelNext = delta; }
        internal static void SetAxis(string name, float value) { s_Axes[name] = value; }

        /// <summary>Applies what the host fed to this frame: touch phases, mouse, keys, wheel.</summary>
        internal static void NextFrame()
        {
            s_PrevButtons.Clear();
            foreach (string b in new[] { "Horizontal", "Vertical", "Fire1", "Mouse ScrollWheel" }) s_PrevButtons[b] = GetButton(b);

            bool wasDown = s_Down;
            Vector2 prevPos = s_Pos;
            bool down = s_HostDown;
            s_MouseDownThisFrame = false;
            s_MouseUpThisFrame = false;
            if (down)
            {
                Touch t = new Touch();
                t.fingerId = 0;
                t.tapCount = 1;
                t.position = s_HostPos;
                t.deltaTime = Time.deltaTime;
                if (!wasDown)
                {
                    t.phase = TouchPhase.Began;
                    s_MouseDownThisFrame = true;
                }
                else
                {
                    t.deltaPosition = s_HostPos - prevPos;
                    t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                }
                s_Pos = s_HostPos;
                s_Touches = new[] { t };
                s_Down = true;
                s_AppliedSinceSet = true;
                if (s_LiftAfterApply)
                {
                    s_HostDown = false;
                    s_LiftAfterApply = false;
                }
            }
            else if (wasDown)
            {
                Touch t = new Touch();
                t.fingerId = 0;
                t.tapCount = 1;
                t.position = s_Pos;
                t.phase = TouchPhase.Ended;
                t.deltaTime = Time.deltaTime;
                s_Touches = new[] { t };
                s_Down = false;
                s_MouseUpThisFrame = true;
            }
            else
            {
                s_Touches = new Touch[0];
            }

            s_KeysPrev = s_KeysHeld;
            s_KeysHeld = new HashSet<KeyCode>(s_KeysNext);
            s_KeysNext.Clear();
            s_Wheel = s_WheelNext;
            s_WheelNext = 0f;
        }

        internal static void Reset()
        {
            s_HostDown = s_Down = s_LiftAfterApply = s_AppliedSinceSet = false;
            s_HostPos = s_Pos = Vector2.zero;
            s_Touches = new Touch[0];
            s_MouseDownThisFrame = s_MouseUpThisFrame = false;
            s_KeysNext.Clear();
            s_KeysHeld = new HashSet<KeyCode>();
            s_KeysPrev = new HashSet<KeyCode>();
            s_Wheel = s_WheelNext = 0f;
            s_Axes.Clear();
            s_PrevButtons.Clear();
            simulateMouseWithTouches = true;
            multiTouchEnabled = true;
        }
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get { return position; } }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
