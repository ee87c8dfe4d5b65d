// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent) and Font: the text drawn is recorded (engine stand-in; see README).
using System;

namespace UnityEngine
{
    public enum FontStyle
    {
        Bold = 1
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public sealed partial class Font : Object
    {
        public int fontSize { get; set; } = 16;
    }

    public partial class GUIContent
    {
        public GUIContent() { text = ""; }

        public string text { get; set; }
    }

    public partial class RectOffset
    {
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public partial class GUIStyle
    {
        public GUIStyle() { }

        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public RectOffset padding { get; set; } = new RectOffset(2, 2, 2, 2);

        int EffectiveFontSize { get { return fontSize > 0 ? fontSize : (font != null ? font.fontSize : 13); } }

        /// <summary>The height of a line: the font size plus leading.</summary>
        public float lineHeight { get { return (float)Math.Round(EffectiveFontSize * 1.25f); } }

        /// <summary>Approximate size: half the font size per character, one line per text line.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string text = content != null && content.text != null ? content.text : "";
            int longest = 0, lines = 1, current = 0;
            foreach (char ch in text)
            {
                if (ch == '\n')
                {
                    lines++;
                    current = 0;
                    continue;
                }
                current++;
                if (current > longest) longest = current;
            }
            float w = longest * EffectiveFontSize * 0.5f + padding.horizontal;
            float h = lines * lineHeight + padding.vertical;
            return new Vector2((float)Math.Ceiling(w), (float)Math.Ceiling(h));
        }
    }

    public sealed partial class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle { alignment = TextAnchor.MiddleCenter };
        public GUIStyle toggle { get; set; } = new GUIStyle { padding = new RectOffset(15, 0, 3, 0) };
    }

    public sealed partial class GUILayoutOption
    {
    }

    public partial class GUI
    {
        public delegate void WindowFunction(int id);

        static GUISkin s_Skin;

        public static GUISkin skin
        {
            get { return s_Skin ?? (s_Skin = new GUISkin()); }
            set { s_Skin = value; }
        }

        public static Color color { get; set; } = Color.white;

        internal static void Record(string text)
        {
            if (!string.IsNullOrEmpty(text)) EngineHost.GuiText.Add(text);
        }

        public static void Label(Rect position, string text) { Record(text); }

        /// <summary>
        /// In this stub, Button never reports a click and always returns false, while Toggle and
        /// TextField return their input unchanged; each one only records its text. Unity returns
        /// true on a click, the flipped value when a toggle is clicked, and the edited text.
        /// </summary>
        public static bool Button(Rect position, string text) { Record(text); return false; }

        public static bool Toggle(Rect position, bool value, string text) { Record(text); return value; }

        public static string TextField(Rect position, string text) { Record(text); return text; }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record(text);
            if (func != null) func(id);
            return clientRect;
        }

        /// <summary>
        /// Scroll views and areas neither clip nor offset anything here, unlike Unity: the scroll
        /// position comes back exactly as passed in, and the End and Begin area calls do nothing.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }

        public static void EndScrollView() { }

        internal static void Reset()
        {
            s_Skin = null;
            color = Color.white;
        }
    }

    public partial class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }

        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
    }
}
