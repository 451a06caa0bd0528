// Stand-in for the Unity engine: immediate-mode GUI (GUI, GUILayout). Nothing is drawn: each OnGUI
// pass records the labels, buttons and toggles it makes (GUI.Drawn), and a button that the host
// pressed (GUI.Press) returns true once on the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUILayoutOption { }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public static class GUI
    {
        static string pressed, pressing;
        static int pressedIndex, pressingIndex;
        static readonly List<string> drawn = new List<string>();

        static GUI() { FrameLoop.GuiPassStarting += NewPass; }

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static bool enabled { get; set; } = true;
        public static Color backgroundColor { get; set; } = Color.white;

        // What the last OnGUI pass drew: "label: text", "button: text" (disabled ones marked).
        public static IReadOnlyList<string> Drawn { get { return drawn; } }

        // The host: the k-th button with this text is pressed on the next pass.
        public static void Press(string text, int k = 1) { pressed = text; pressedIndex = k; }

        // A press counts on the next pass only, drawn there or not.
        static void NewPass()
        {
            drawn.Clear();
            pressing = pressed;
            pressingIndex = pressedIndex;
            pressed = null;
        }

        internal static void Record(string kind, string text) { drawn.Add(kind + ": " + text + (enabled ? "" : " (disabled)")); }

        internal static bool Clicked(string text)
        {
            Record("button", text);
            if (pressing == null || pressing != text || --pressingIndex > 0) return false;
            pressing = null;
            return enabled;
        }

        public static void Box(Rect position, string text) { if (!string.IsNullOrEmpty(text)) Record("box", text); }
        public static bool Button(Rect position, string text) { return Clicked(text); }
    }

    public static class GUILayout
    {
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            return GUI.Clicked((value ? "[x] " : "[ ] ") + text) ? !value : value;
        }
        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            GUI.Record("slider", value.ToString());
            return value;
        }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void BeginArea(Rect screenRect) { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void EndArea() { }
    }
}
