// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin) and text layout types (TextAnchor, TextGenerator): no-ops, nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

    public class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { if (other != null) { fontSize = other.fontSize; alignment = other.alignment; wordWrap = other.wordWrap; stretchHeight = other.stretchHeight; fixedWidth = other.fixedWidth; } }
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool stretchHeight { get; set; }
        public float fixedWidth { get; set; }
    }

    public class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle verticalSlider { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
    }

    public sealed class GUILayoutOption { }

    /// <summary>Draws nothing; buttons are never pressed.</summary>
    public static class GUILayout
    {
        /// <summary>
        /// The size is dropped, so the option carries no width or height; Unity's option holds the
        /// value for the layout pass.
        /// </summary>
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        /// <summary>
        /// The position passed in is always handed back, so nothing ever scrolls; Unity returns the
        /// position as moved by user input.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public struct UICharInfo { public Vector2 cursorPos; public float charWidth; }
    public struct UILineInfo { public int startCharIdx; public int height; public float topY; }

    /// <summary>Text layout cache of a UI Text: lays nothing out, so it holds no lines or characters.</summary>
    public class TextGenerator
    {
        public readonly List<UICharInfo> characters = new List<UICharInfo>();
        public readonly List<UILineInfo> lines = new List<UILineInfo>();
        public int characterCount { get { return characters.Count; } }
        public int lineCount { get { return lines.Count; } }
        public UICharInfo[] GetCharactersArray() { return characters.ToArray(); }
        public UILineInfo[] GetLinesArray() { return lines.ToArray(); }
    }
}
