/*
 * Adapters that turn delegates into tween targets. Create with only a setter gives a write-only
 * target. Create with a getter and a setter gives a readable target that LerpTween and its By
 * helpers can read. Both track disposal the same way: Dispose sets IsDisposed once and completes
 * the Disposed stream, which Tween treats as its signal to dispose itself.
 */
using System;
using UniRx;

namespace RxTween
{
    public static class Tweenable
    {
        class AnonymousTweenable<T> : ITweenable<T>
        {
            private Action<T> set;
            private Subject<Unit> disposed = null;
            private bool isDisposed;

            public AnonymousTweenable(Action<T> set)
            {
                if (set == null)
                {
                    throw new ArgumentNullException("set");
                }

                this.set = set;
            }

            /// <summary>
            /// Every write goes straight to the setter, including writes made after Dispose.
            /// </summary>
            public T Value
            {
                set { this.set(value); }
            }

            public bool IsDisposed
            {
                get { return isDisposed; }
            }

            /// <summary>
            /// Created on first request. A subject first requested after Dispose never fires, which
            /// is why Tween checks IsDisposed before subscribing.
            /// </summary>
            public IObservable<Unit> Disposed()
            {
                return disposed ?? (disposed = new Subject<Unit>());
            }

            public void Dispose()
            {
                // Later calls return at once, so Disposed fires at most once.
                if (isDisposed)
                    return;

                isDisposed = true;

                if (disposed != null)
                {
                    disposed.OnNext(Unit.Default);
                    disposed.OnCompleted();
                }
            }
        }

        class AnonymousReadableTweenable<T> : IReadableTweenable<T>
        {
            private Func<T> get;

            private Action<T> set;
            private Subject<Unit> disposed = null;
            private bool isDisposed;

            public AnonymousReadableTweenable(Func<T> get, Action<T> set)
            {
                if (get == null)
                {
                    throw new ArgumentNullException("get");
                }

                if (set == null)
                {
                    throw new ArgumentNullException("set");
                }

                this.get = get;
                this.set = set;
            }

            public T Value
            {
                // Each read calls the getter, so it reflects the underlying state at that moment
                // rather than a stored copy.
                get { return get(); }
                set { this.set(value); }
            }

            public bool IsDisposed
            {
                get { return isDisposed; }
            }

            public IObservable<Unit> Disposed()
            {
                return disposed ?? (disposed = new Subject<Unit>());
            }

            public void Dispose()
            {
                if (isDisposed)
                    return;

                isDisposed = true;

                if (disposed != null)
                {
                    disposed.OnNext(Unit.Default);
                    disposed.OnCompleted();
                }
            }
        }

        public static ITweenable<T> Create<T>(Action<T> set)
        {
            return new AnonymousTweenable<T>(set);
        }

        public static IReadableTweenable<T> Create<T>(Func<T> get, Action<T> set)
        {
            return new AnonymousReadableTweenable<T>(get, set);
        }
    }
}
