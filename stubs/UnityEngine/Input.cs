// Stand-in for the Unity engine: Input, set by the host for one frame (a tap is a touch and a
// mouse press at one point; the back key is KeyCode.Escape).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;
        static int setForFrame = -1;

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { Expire(); return touchList.ToArray(); } }
        public static bool GetMouseButtonDown(int button) { Expire(); return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { Expire(); return keysDown.Contains(key); }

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
