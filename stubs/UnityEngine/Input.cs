// Stand-in for the Unity engine: Input, set by the host for one frame (a tap is a touch and a
// mouse press at one point; the back key is KeyCode.Escape).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B = 98, D = 100, Menu = 319, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;
        static int setForFrame = -1;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { Expire(); return touchList.ToArray(); } }
        public static int touchCount { get { Expire(); return touchList.Count; } }
        public static bool multiTouchEnabled { get; set; }
        public static bool touchSupported { get { return true; } }
        public static Touch GetTouch(int index) { Expire(); return touchList[index]; }
        public static bool GetMouseButtonDown(int button) { Expire(); return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return GetMouseButtonDown(button); }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKeyDown(KeyCode key) { Expire(); return keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool anyKeyDown { get { Expire(); return keysDown.Count > 0 || mouseDown; } }

        // The host: a finger touches the screen at that point during the next frame.
        public static void Tap(Vector2 position)
        {
            Expire();
            Next();
            mousePosition = position;
            mouseDown = true;
            touchList.Add(new Touch { fingerId = touchList.Count, position = position, phase = TouchPhase.Began, tapCount = 1 });
        }

        // The host: a key goes down during the next frame.
        public static void PressKey(KeyCode key) { Expire(); Next(); keysDown.Add(key); }

        static void Next() { setForFrame = Time.frameCount + 1; }

        static void Expire()
        {
            if (setForFrame >= 0 && Time.frameCount > setForFrame) Clear();
        }

        internal static void Clear()
        {
            touchList.Clear();
            keysDown.Clear();
            mouseDown = false;
            setForFrame = -1;
        }
    }
}
