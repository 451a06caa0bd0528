// Replacement for UniRx: the Observable factories and operators that the game calls.
// Operators are System.Reactive's; timers run on the frame clock and coroutines on the MainThreadDispatcher.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public enum FrameCountType { Update }

    public static class Observable
    {
        // Factories.
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) { return Rx.Create(subscribe); }
        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory) { return Rx.Defer(observableFactory); }
        public static IObservable<T> Return<T>(T value) { return Rx.Return(value); }
        public static IObservable<T> Throw<T>(Exception error) { return Rx.Throw<T>(error); }
        public static IObservable<T> Never<T>() { return Rx.Never<T>(); }
        public static IObservable<T> Start<T>(Func<T> function, IScheduler scheduler) { return Rx.Start(function, scheduler); }
        public static IObservable<Unit> Start(Action action, IScheduler scheduler) { return Rx.Start(action, scheduler).Select(_ => Unit.Default); }

        // Frame clock: one value at dueTime / one each period, by game time (Time.time).
        public static IObservable<long> Timer(TimeSpan dueTime) { return Rx.Timer(dueTime, FrameClock.MainThread); }
        public static IObservable<long> Interval(TimeSpan period) { return Rx.Interval(period, FrameClock.MainThread); }

        // A count each frame, from the frame after subscribing.
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer =>
            {
                var count = 0L;
                var startFrame = Time.frameCount;
                return FrameClock.EveryFrame(() => { if (Time.frameCount != startFrame) observer.OnNext(count++); });
            });
        }

        // One value on the next frame, then completion.
        public static IObservable<Unit> NextFrame(FrameCountType frameCountType)
        {
            return EveryUpdate().Take(1).AsUnitObservable();
        }

        // Coroutines as observables: the coroutine starts on subscribe (its first step runs at once)
        // and stops on dispose.
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
        {
            return Rx.Create<T>(observer => MainThreadDispatcher.RunUntilDisposed(coroutine(observer)));
        }

        // Not in public UniRx: the coroutine gets a CompositeDisposable that is disposed when the
        // subscription ends (by dispose or when the coroutine finishes). Sends one Unit at the end.
        public static IObservable<Unit> FromCoroutine(Func<CompositeDisposable, IEnumerator> coroutine)
        {
            return Rx.Create<Unit>(observer =>
            {
                var disposables = new CompositeDisposable();
                var run = MainThreadDispatcher.RunUntilDisposed(ThenComplete(coroutine(disposables), observer));
                return Disposable.Create(() => { run.Dispose(); disposables.Dispose(); });
            });
        }

        // Sends one Unit when the coroutine has finished, then completes.
        public static IObservable<Unit> ToObservable(this IEnumerator coroutine)
        {
            return FromCoroutine<Unit>(observer => ThenComplete(coroutine, observer));
        }

        static IEnumerator ThenComplete(IEnumerator coroutine, IObserver<Unit> observer)
        {
            yield return coroutine;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        // A coroutine (to yield on) that ends when the source completes; a source error is thrown in it.
        public static Coroutine StartAsCoroutine<T>(this IObservable<T> source)
        {
            var done = false;
            Exception error = null;
            System.ObservableExtensions.Subscribe(source, _ => { }, e => { error = e; done = true; }, () => done = true);
            return MainThreadDispatcher.Run(Wait());

            IEnumerator Wait()
            {
                while (!done) yield return null;
                if (error != null) throw error;
            }
        }

        // Operators.
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) { return Rx.Where(source, predicate); }
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) { return Rx.Select(source, selector); }
        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) { return Rx.SelectMany(source, selector); }
        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, IObservable<TR> other) { return Rx.SelectMany(source, other); }
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) { return Rx.Take(source, count); }
        public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) { return Rx.Finally(source, finallyAction); }
        public static IObservable<T> AsObservable<T>(this IObservable<T> source) { return Rx.AsObservable(source); }
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) { return Rx.Select(source, _ => Unit.Default); }
        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) { return Rx.Merge(sources); }
        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) { return Rx.Merge(sources); }
        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds) { return Rx.Merge(new[] { first }.Concat(seconds)); }
        public static IObservable<IList<T>> Zip<T>(params IObservable<T>[] sources) { return Rx.Zip(sources); }
        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) { return Rx.Switch(sources); }
        public static IObservable<TR> CombineLatest<TL, TRight, TR>(this IObservable<TL> left, IObservable<TRight> right, Func<TL, TRight, TR> selector) { return Rx.CombineLatest(left, right, selector); }

        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source)
        {
            return new ReadOnlyReactiveProperty<T>(source, false, default(T));
        }
        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source, T initialValue)
        {
            return new ReadOnlyReactiveProperty<T>(source, true, initialValue);
        }

        // Subscribe, as System.ObservableExtensions does it (an error with no handler is thrown). The
        // unused optional parameter makes the compiler prefer System's own overloads, without an
        // ambiguity, in files that import both System and UniRx.
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Unit unused = default(Unit))
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
    }
}
