// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIContent) and Font: the text drawn is recorded (engine stand-in; see README).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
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
        public Font() { }

        public Font(string name) { this.name = name; }

        public Material material { get; set; }
        public int fontSize { get; set; } = 16;
        public bool dynamic { get { return true; } }
        public int lineHeight { get { return fontSize + fontSize / 4; } }
    }

    public partial class GUIContent
    {
        public GUIContent() { text = ""; }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
        public GUIContent(Texture image) { this.image = image; text = ""; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

        public string text { get; set; }
        public Texture image { get; set; }
        public string tooltip { get; set; }

        public static GUIContent none { get { return new GUIContent(""); } }
    }

    public partial class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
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

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            font = other.font;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }

        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public bool stretchWidth { get; set; }
        public bool stretchHeight { get; set; }
        public float fixedWidth { get; set; }
        public float fixedHeight { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyleState hover { get; set; } = new GUIStyleState();
        public GUIStyleState active { get; set; } = new GUIStyleState();
        public RectOffset padding { get; set; } = new RectOffset(2, 2, 2, 2);
        public RectOffset margin { get; set; } = new RectOffset(4, 4, 4, 4);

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

        public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }

        public static GUIStyle none { get { return new GUIStyle(); } }

        public static implicit operator GUIStyle(string str) { return new GUIStyle { name = str }; }
    }

    public sealed partial class GUISkin : ScriptableObject
    {
        public Font font { get; set; }
        public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
        public GUIStyle label { get; set; } = new GUIStyle { name = "label" };
        public GUIStyle textField { get; set; } = new GUIStyle { name = "textfield" };
        public GUIStyle textArea { get; set; } = new GUIStyle { name = "textarea" };
        public GUIStyle button { get; set; } = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
        public GUIStyle toggle { get; set; } = new GUIStyle { name = "toggle", padding = new RectOffset(15, 0, 3, 0) };
        public GUIStyle window { get; set; } = new GUIStyle { name = "window" };
        public GUIStyle horizontalScrollbar { get; set; } = new GUIStyle();
        public GUIStyle verticalScrollbar { get; set; } = new GUIStyle();
    }

    public sealed partial class GUILayoutOption
    {
        internal GUILayoutOption() { }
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
        public static Color backgroundColor { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static bool changed { get; set; }
        public static int depth { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static string tooltip { get; set; } = "";

        internal static void Record(string text)
        {
            if (!string.IsNullOrEmpty(text)) EngineHost.GuiText.Add(text);
        }

        static string TextOf(GUIContent content) { return content != null ? content.text : null; }

        public static void Label(Rect position, string text) { Record(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Record(text); }
        public static void Label(Rect position, GUIContent content) { Record(TextOf(content)); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Record(TextOf(content)); }
        public static void Label(Rect position, Texture image) { }

        public static void Box(Rect position, string text) { Record(text); }
        public static void Box(Rect position, string text, GUIStyle style) { Record(text); }
        public static void Box(Rect position, GUIContent content) { Record(TextOf(content)); }

        public static bool Button(Rect position, string text) { Record(text); return false; }
        public static bool Button(Rect position, string text, GUIStyle style) { Record(text); return false; }
        public static bool Button(Rect position, GUIContent content) { Record(TextOf(content)); return false; }
        public static bool Button(Rect position, Texture image) { return false; }

        public static bool Toggle(Rect position, bool value, string text) { Record(text); return value; }
        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { Record(text); return value; }
        public static bool Toggle(Rect position, bool value, GUIContent content) { Record(TextOf(content)); return value; }

        public static string TextField(Rect position, string text) { Record(text); return text; }
        public static string TextField(Rect position, string text, GUIStyle style) { Record(text); return text; }
        public static string TextField(Rect position, string text, int maxLength) { Record(text); return text; }
        public static string TextArea(Rect position, string text) { Record(text); return text; }
        public static string TextArea(Rect position, string text, GUIStyle style) { Record(text); return text; }

        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record(text);
            if (func != null) func(id);
            return clientRect;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, TextOf(content)); }

        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            return scrollPosition;
        }

        public static void EndScrollView() { }
        public static void EndScrollView(bool handleScrollWheel) { }

        internal static void Reset()
        {
            s_Skin = null;
            color = backgroundColor = contentColor = Color.white;
            enabled = true;
            changed = false;
            depth = 0;
            matrix = Matrix4x4.identity;
        }
    }

    public enum ScaleMode
    {
        StretchToFill = 0,
        ScaleAndCrop = 1,
        ScaleToFit = 2
    }

    public partial class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record(text); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(text); }
        public static void Label(GUIContent content, params GUILayoutOption[] options) { GUI.Record(content != null ? content.text : null); }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.Record(text); }
        public static bool Button(string text, params GUILayoutOption[] options) { GUI.Record(text); return false; }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Record(text); return false; }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { GUI.Record(text); return value; }
        public static string TextField(string text, params GUILayoutOption[] options) { GUI.Record(text); return text; }
        public static string TextArea(string text, params GUILayoutOption[] options) { GUI.Record(text); return text; }

        public static void BeginArea(Rect screenRect) { }
        public static void BeginArea(Rect screenRect, string text) { GUI.Record(text); }
        public static void BeginArea(Rect screenRect, GUIStyle style) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }

        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
    }
}
