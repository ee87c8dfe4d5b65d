// Stand-in for Unity's Input, Touch and KeyCode, fed by the host (engine stand-in; see README).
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

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }

        public static Vector3 mousePosition { get { return new Vector3(s_Pos.x, s_Pos.y, 0f); } }

        /// <summary>
        /// Only button 0 is ever reported in this stub, so buttons 1 and 2 always read false,
        /// whereas Unity reports them for the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDownThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUpThisFrame; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysHeld.Contains(key) && !s_KeysPrev.Contains(key); }

        public static bool anyKey { get { return s_KeysHeld.Count > 0 || s_Down; } }

        public static float GetAxisRaw(string axisName)
        {
            float v = GetAxis(axisName);
            return v > 0f ? 1f : (v < 0f ? -1f : 0f);
        }

        /// <summary>
        /// An axis name other than one set by the host, "Horizontal", "Vertical" or the scroll
        /// wheel gives 0 here, whereas Unity throws for an axis that is not set up. The key axes
        /// also jump straight to -1, 0 or 1 instead of easing in as Unity's default smoothed axes
        /// do.
        /// </summary>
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

        /// <summary>
        /// A button name other than "Fire1" falls back to whether its axis value is nonzero, so an
        /// unknown name gives false instead of throwing as it does in Unity.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            if (buttonName == "Fire1") return s_Down || s_KeysHeld.Contains(KeyCode.LeftControl);
            return GetAxis(buttonName) != 0f;
        }

        static readonly Dictionary<string, bool> s_PrevButtons = new Dictionary<string, bool>();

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
                t.position = s_HostPos;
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
                t.position = s_Pos;
                t.phase = TouchPhase.Ended;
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
        }
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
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
        Escape = 27,
        A = 97, D = 100,
        S = 115, W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftControl = 306
    }
}
