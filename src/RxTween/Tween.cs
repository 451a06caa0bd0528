/*
 * Drives a target's value along a curve over time, using observable clocks. The constructor
 * subscribes to the start delay straight away. When that delay completes, Start builds a progress
 * stream from the time function and the every-update signal and passes it through the play mode.
 * For each value it applies the easing curve and then the curve, writes the target and raises
 * Updated. Completion of that stream, or a call to Dispose, moves the state to Done and fires Done
 * once. Duration, EasingCurve and PlayMode are read at Start or on each update, so they can be set
 * right after construction while the default one-frame delay is pending.
 */
using System;
using UniRx;
using UnityEngine;

namespace RxTween
{
    public class Tween<T> : IDisposable
    {
        private ITweenable<T> target;
        private Func<float, T> curve;

        /// <summary>
        /// Replaced on each Schedule so that only one start is pending at a time, and cancelled on
        /// Dispose.
        /// </summary>
        private IDisposable scheduleDisposable;
        /// <summary>
        /// Holds the link to the target's disposal and the running playback subscription, so
        /// disposing it stops writes to the target.
        /// </summary>
        private CompositeDisposable disposables = new CompositeDisposable();

        private TweenState state;

        private bool isDisposed = false;

        /// <summary>
        /// These subjects are created lazily by their accessor methods, so an event reaches only
        /// subscribers that asked before it fired.
        /// </summary>
        private Subject<Unit> starting = null;
        private Subject<TweenUpdatedEvent<T>> updated = null;
        private Subject<Unit> done = null;

        private float duration = 1f;
        private Func<float, float> easingCurve = TweenConstants.DefaultEasingCurve;
        private ITweenPlayMode playMode = TweenConstants.DefaultPlayMode;
        private float phaseShift = 0f;

        private Func<float> timeFunction = TweenConstants.DefaultTimeFunction;
        private IObservable<Unit> delay = TweenConstants.DefaultDelay;
        private IObservable<Unit> everyUpdate = TweenConstants.DefaultEveryUpdate;

        public Tween(ITweenable<T> target, Func<float, T> curve)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (curve == null)
            {
                throw new ArgumentNullException("curve");
            }

            this.target = target;
            this.curve = curve;

            // An already-disposed target never starts a tween: the tween disposes itself at once
            // and schedules no delay.
            if (this.target.IsDisposed)
            {
                Dispose();
                return;
            }

            // The completion of the Disposed stream, not its item, triggers Dispose, which ties
            // this tween's lifetime to the target's.
            this.target.Disposed()
                .Subscribe(_ => { }, Dispose)
                .AddTo(disposables);

            Schedule();
        }

        public ITweenable<T> Target
        {
            get { return target; }
        }

        public TweenState State
        {
            get { return state; }
        }

        public float Duration
        {
            get { return duration; }
            set
            {
                // Zero is rejected as well, because each update divides the elapsed time by the
                // duration.
                if (value <= 0f)
                {
                    throw new ArgumentOutOfRangeException("value", "value <= 0");
                }

                duration = value;
            }
        }

        public Func<float, float> EasingCurve
        {
            get { return easingCurve; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                easingCurve = value;
            }
        }

        /// <summary>
        /// Read once when Start applies it, so a change after the tween has started does not affect
        /// the running stream.
        /// </summary>
        public ITweenPlayMode PlayMode
        {
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                playMode = value;
            }
        }

        /// <summary>
        /// Added to the raw progress, so a value of 0.5 starts the tween halfway through its first
        /// cycle.
        /// </summary>
        public float PhaseShift
        {
            get { return phaseShift; }
            set { phaseShift = value; }
        }

        public Func<float> TimeFunction
        {
            get { return timeFunction; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                timeFunction = value;
            }
        }

        public IObservable<Unit> Delay
        {
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                delay = value;

                // While the tween is idle, the pending delay is dropped and the new one starts
                // counting from now. Once the tween is running or done, the value is only stored.
                if (state == TweenState.Idle && !isDisposed)
                {
                    Schedule();
                }
            }
        }

        public IObservable<Unit> EveryUpdate
        {
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                everyUpdate = value;
            }
        }

        public IObservable<Unit> Starting()
        {
            return starting ?? (starting = new Subject<Unit>());
        }

        public IObservable<TweenUpdatedEvent<T>> Updated()
        {
            return updated ?? (updated = new Subject<TweenUpdatedEvent<T>>());
        }

        public IObservable<Unit> Done()
        {
            return done ?? (done = new Subject<Unit>());
        }

        /// <summary>
        /// A delay that completes as soon as it is subscribed makes Start run inside this call, and
        /// the stored delay stays replaced afterwards. Nothing happens once the tween has started,
        /// finished or been disposed.
        /// </summary>
        public void StartImmediately()
        {
            if (state == TweenState.Idle && !isDisposed)
            {
                delay = TweenConstants.NoDelay;
                Schedule();
            }
        }

        public void Dispose()
        {
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;

            // A tween cut short still completes Updated and fires Done, so listeners see the same
            // end as for a finished tween. The finally blocks release each subject even if a
            // subscriber throws.
            if (state < TweenState.Done)
            {
                state = TweenState.Done;

                if (updated != null)
                {
                    try
                    {
                        updated.OnCompleted();
                    }
                    finally
                    {
                        updated.Dispose();
                        updated = null;
                    }
                }

                if (done != null)
                {
                    try
                    {
                        done.OnNext(Unit.Default);
                        done.OnCompleted();
                    }
                    finally
                    {
                        done.Dispose();
                        done = null;
                    }
                }
            }

            // Cancelling the pending delay keeps Start from running after disposal.
            if (scheduleDisposable != null)
            {
                scheduleDisposable.Dispose();
                scheduleDisposable = null;
            }

            disposables.Dispose();

            if (starting != null)
            {
                starting.Dispose();
                starting = null;
            }
        }

        void Schedule()
        {
            if (scheduleDisposable != null) scheduleDisposable.Dispose();

            // The delay's completion, not its items, starts the tween, so a delay that never
            // completes never starts it.
            scheduleDisposable = delay.Subscribe(_ => { }, Start);
        }

        void Start()
        {
            if (starting != null)
            {
                starting.OnNext(Unit.Default);
                starting.OnCompleted();
            }

            // Drops a start that arrives after the tween has finished or been disposed.
            if (state >= TweenState.Done || isDisposed)
            {
                return;
            }

            state = TweenState.Running;

            // Each subscription first emits phaseShift and records the start time, then emits
            // elapsed / duration + phaseShift on every update. With duration 2 and phaseShift 0,
            // one second in gives 0.5. Duration is read on each update, so changing it mid-run
            // rescales the progress.
            var obs = Observable.Create<float>(observer =>
            {
                observer.OnNext(phaseShift);
                var startTime = timeFunction();

                return everyUpdate.Subscribe(_ =>
                {
                    var v = (timeFunction() - startTime) / duration + phaseShift;
                    observer.OnNext(v);
                });
            });

            // Raw progress keeps growing past 1, and the play mode decides how it is folded back
            // or ended.
            obs = playMode.Apply(obs);

            obs.Subscribe(x =>
            {
                // Updated carries the raw progress, the eased value and the value written to the
                // target.
                var eased = easingCurve(x);
                var value = curve(eased);
                target.Value = value;

                if (updated != null)
                {
                    updated.OnNext(new TweenUpdatedEvent<T>(x, eased, value));
                }
            }, () =>
            {
                // Prevents signalling Done a second time when Dispose has already done so.
                if (state < TweenState.Done)
                {
                    state = TweenState.Done;

                    if (updated != null)
                    {
                        updated.OnCompleted();
                    }

                    if (done != null)
                    {
                        done.OnNext(Unit.Default);
                        done.OnCompleted();
                    }
                }
            }).AddTo(disposables);
        }
    }
}
