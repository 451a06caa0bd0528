// Replacement for UniRx: the schedulers, the main-thread frame clock and the coroutine dispatcher.
// Time-based work runs on the engine's frame loop (FrameLoop.Updated, by Time.time); coroutines run on a
// hidden MainThreadDispatcher object, so their first step runs at once. Nothing uses other threads.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RxDisposable = System.Reactive.Disposables.Disposable;
using RxScheduler = System.Reactive.Concurrency.IScheduler;
using SingleAssignmentDisposable = System.Reactive.Disposables.SingleAssignmentDisposable;

namespace UniRx
{
    public interface IScheduler : RxScheduler { }

    public static class Scheduler
    {
        public static readonly IScheduler Immediate = new ImmediateScheduler();

        sealed class ImmediateScheduler : IScheduler
        {
            static readonly RxScheduler rx = System.Reactive.Concurrency.ImmediateScheduler.Instance;
            public DateTimeOffset Now { get { return rx.Now; } }
            public IDisposable Schedule<TState>(TState state, Func<RxScheduler, TState, IDisposable> action) { return rx.Schedule(state, action); }
            public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<RxScheduler, TState, IDisposable> action) { return rx.Schedule(state, dueTime, action); }
            public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<RxScheduler, TState, IDisposable> action) { return rx.Schedule(state, dueTime, action); }
        }
    }

    // The frame clock: work due by Time.time runs when the frame loop raises Updated (earliest first),
    // then the per-frame listeners. A reset of the engine drops all of it.
    internal sealed class FrameClock : RxScheduler
    {
        sealed class Work { public float due; public Action run; }
        sealed class Listener { public Action tick; public bool alive = true; }

        static readonly DateTimeOffset origin = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
        static readonly List<Work> queue = new List<Work>();
        static readonly List<Listener> listeners = new List<Listener>();
        public static readonly FrameClock MainThread = new FrameClock();

        static FrameClock()
        {
            FrameLoop.Updated += Tick;
            FrameLoop.Resetting += () => { queue.Clear(); listeners.Clear(); };
        }

        static void Tick()
        {
            while (true)
            {
                Work next = null;
                foreach (var w in queue)
                    if (w.due <= Time.time && (next == null || w.due < next.due)) next = w;
                if (next == null) break;
                queue.Remove(next);
                Guard(next.run);
            }
            foreach (var l in listeners.ToArray())
                if (l.alive) Guard(l.tick);
        }

        static void Guard(Action action)
        {
            try { action(); } catch (Exception e) { Debug.LogException(e); }
        }

        // Calls tick at each frame's Updated until the returned handle is disposed.
        public static IDisposable EveryFrame(Action tick)
        {
            var l = new Listener { tick = tick };
            listeners.Add(l);
            return RxDisposable.Create(() => { l.alive = false; listeners.Remove(l); });
        }

        public DateTimeOffset Now { get { return origin + TimeSpan.FromSeconds(Time.time); } }

        public IDisposable Schedule<TState>(TState state, Func<RxScheduler, TState, IDisposable> action)
        {
            return Schedule(state, TimeSpan.Zero, action);
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<RxScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<RxScheduler, TState, IDisposable> action)
        {
            var result = new SingleAssignmentDisposable();
            var work = new Work { due = Time.time + (float)Math.Max(0, dueTime.TotalSeconds) };
            work.run = () => { if (!result.IsDisposed) result.Disposable = action(this, state); };
            queue.Add(work);
            return RxDisposable.Create(() => { queue.Remove(work); result.Dispose(); });
        }
    }

    // The hidden object (kept across scene loads, made again after an engine reset) whose coroutines
    // carry UniRx's coroutine observables.
    internal sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        internal static Coroutine Run(IEnumerator routine)
        {
            if (instance == null)
            {
                var go = new GameObject("MainThreadDispatcher");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<MainThreadDispatcher>();
            }
            return instance.StartCoroutine(routine);
        }

        // Runs the routine; disposing the handle stops it.
        internal static IDisposable RunUntilDisposed(IEnumerator routine)
        {
            var coroutine = Run(routine);
            var owner = instance;
            return RxDisposable.Create(() => owner.StopCoroutine(coroutine));
        }
    }
}
