// Stand-in for Unity's IMGUI (not the real engine): GUILayout draws nothing, returns host-typed text and host-pressed buttons.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public RectOffset border { get; set; } = new RectOffset();
        public RectOffset margin { get; set; } = new RectOffset();
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public bool stretchHeight { get; set; }
        public bool stretchWidth { get; set; }
        public bool wordWrap { get; set; }
    }

    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    /// <summary>Stand-in only: what the host types and presses in the next OnGUI pass, and the labels the last pass drew.</summary>
    public static class GUIInput
    {
        static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
        static readonly List<string> pressed = new List<string>();
        static List<string> drawing = new List<string>();
        static int field;

        public static List<string> LastLabels { get; private set; } = new List<string>();
        /// <summary>The n-th TextField (0-based, within one OnGUI call) returns text once in the next pass.</summary>
        public static void Type(int fieldIndex, string text) => typed[fieldIndex] = text;
        /// <summary>The next Button with this label (spaces around it may be left out, as the host trims them) returns true once.</summary>
        public static void Press(string label) => pressed.Add(label);

        internal static void BeginPass() => drawing = new List<string>();
        internal static void BeginCall() => field = 0;
        internal static void EndPass() { LastLabels = drawing; typed.Clear(); pressed.Clear(); }
        internal static void Clear() { typed.Clear(); pressed.Clear(); LastLabels = new List<string>(); }

        internal static void Label(string text) => drawing.Add(text);
        internal static bool Button(string text) => pressed.Remove(text) || pressed.Remove(text.Trim());
        internal static string TextField(string text)
        {
            int index = field++;
            if (!typed.TryGetValue(index, out var t)) return text;
            typed.Remove(index);
            return t;
        }
    }

    public static class GUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        /// <summary>
        /// The scroll position comes back unchanged, whereas Unity returns it moved by the user's
        /// scrolling.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style) => scrollPosition;
        public static void EndScrollView() { }
        /// <summary>
        /// Returns true only for a label queued through GUIInput.Press, ignoring style and options,
        /// whereas Unity returns true when the drawn button is clicked.
        /// </summary>
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUIInput.Button(text);
        public static void Label(string text, params GUILayoutOption[] options) => GUIInput.Label(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUIInput.Label(text);
        /// <summary>
        /// Returns the host-typed text or else the text passed in, whereas Unity returns what the
        /// user edited in the field.
        /// </summary>
        public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) => GUIInput.TextField(text);
        public static void Space(float pixels) { }
        public static void FlexibleSpace() { }
        /// <summary>
        /// These options carry no value and change no layout here, whereas in Unity they set the
        /// size of the control they are passed to.
        /// </summary>
        public static GUILayoutOption Width(float width) => new GUILayoutOption();
        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();
        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption();
    }
}
