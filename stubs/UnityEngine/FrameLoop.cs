// Stand-in for the Unity engine: the one frame loop, single-threaded and deterministic, that the
// host and the tests drive (Step / Run). Each frame: time, timers, Start, Update, coroutines,
// LateUpdate, OnGUI, end-of-frame coroutines, then the destroys and scene loads asked for.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class FrameLoop
    {
        class Timer { public float due; public Action action; }

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Timer> timers = new List<Timer>();

        // Game time that one frame lasts (Time.deltaTime at timeScale 1).
        public static float StepSeconds = 1f / 30f;
        public static int ExceptionCount;
        public static event Action Updated;
        public static event Action LateUpdated;
        public static event Action EndOfFrame;
        // Before each OnGUI pass.
        public static event Action GuiPassStarting;
        // When Reset starts: libraries that keep their own queues on the loop drop them.
        public static event Action Resetting;

        internal static void Register(GameObject go) { gameObjects.Add(go); }
        internal static void Unregister(GameObject go) { gameObjects.Remove(go); }
        internal static GameObject[] AllGameObjects() { return gameObjects.ToArray(); }
        public static IEnumerable<GameObject> RootGameObjects() { return AllGameObjects().Where(g => g.transform.parent == null); }

        internal static void ScheduleDestroy(Object obj) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }
        internal static void Delay(float seconds, Action action) { timers.Add(new Timer { due = Time.time + seconds, action = action }); }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return AllGameObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        static bool Alive(MonoBehaviour m) { return !m.destroyed && m.isActiveAndEnabled; }

        public static void Step()
        {
            Time.Advance(StepSeconds);
            foreach (var timer in timers.Where(t => t.due <= Time.time).OrderBy(t => t.due).ToList())
            {
                if (!timers.Contains(timer)) continue;
                timers.Remove(timer);
                Guard(timer.action);
            }
            foreach (var m in Behaviours().ToList())
                if (Alive(m) && !Lifecycle.IsStarted(m)) Lifecycle.Start(m);
            foreach (var m in Behaviours().ToList())
                if (Alive(m) && Lifecycle.IsStarted(m)) Lifecycle.Call(m, "Update");
            Guard(Updated);
            foreach (var m in Behaviours().ToList())
                foreach (var c in m.coroutines.ToList())
                    if (!c.finished && !c.waitsForEndOfFrame && c.Ready()) c.MoveNext();
            foreach (var m in Behaviours().ToList())
                if (Alive(m) && Lifecycle.IsStarted(m)) Lifecycle.Call(m, "LateUpdate");
            Guard(LateUpdated);
            Guard(GuiPassStarting);
            foreach (var m in Behaviours().ToList())
                if (Alive(m) && Lifecycle.IsStarted(m)) Lifecycle.Call(m, "OnGUI");
            foreach (var m in Behaviours().ToList())
                foreach (var c in m.coroutines.ToList())
                    if (!c.finished && c.waitsForEndOfFrame) c.MoveNext();
            Guard(EndOfFrame);
            while (toDestroy.Count > 0)
            {
                var obj = toDestroy[0];
                toDestroy.RemoveAt(0);
                obj.DestroyNow();
            }
            SceneManagement.SceneManager.LoadPending();
        }

        // Runs frames for that much game time (at least one frame).
        public static void Run(float seconds)
        {
            var frames = Math.Max(1, (int)Math.Round(seconds / StepSeconds));
            for (var i = 0; i < frames; i++) Step();
        }

        static void Guard(Action action)
        {
            if (action == null) return;
            try { action(); } catch (Exception e) { Debug.LogException(e); }
        }

        // The app goes to the background (true) or comes back (false).
        public static void Pause(bool paused)
        {
            foreach (var m in Behaviours().ToList()) Lifecycle.Call(m, "OnApplicationPause", paused);
        }

        // The app ends: OnApplicationQuit once, however many times it is asked.
        public static void Quit()
        {
            if (Application.isQuitting) return;
            Application.isQuitting = true;
            foreach (var m in Behaviours().ToList()) Lifecycle.Call(m, "OnApplicationQuit");
        }

        // Destroys every object that is not kept across scene loads (all of them when keepAll is false).
        internal static void DestroyScene(bool all)
        {
            foreach (var go in RootGameObjects().Where(g => all || !g.dontDestroyOnLoad).ToList()) go.DestroyNow();
        }

        // Back to a new engine: no objects, time zero (tests start each case here).
        public static void Reset()
        {
            Guard(Resetting);
            DestroyScene(true);
            gameObjects.Clear();
            toDestroy.Clear();
            timers.Clear();
            Lifecycle.Clear();
            Time.Reset();
            Input.Clear();
            ExceptionCount = 0;
        }
    }
}
