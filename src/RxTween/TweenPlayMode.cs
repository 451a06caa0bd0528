/*
 * Builds play modes, each a function that rewrites the raw progress stream a Tween produces. That
 * stream starts at the phase shift and grows without bound. Create wraps any such function.
 * OneShot ends the stream at 1, Loop and PingPong fold it into 0..1 and never complete, and
 * Reverse mirrors another mode.
 */
using System;
using System.Linq;
using UniRx;

namespace RxTween
{
    public static class TweenPlayMode
    {
        class AnonymousPlayMode : ITweenPlayMode
        {
            private Func<IObservable<float>, IObservable<float>> apply;

            public AnonymousPlayMode(Func<IObservable<float>, IObservable<float>> apply)
            {
                if (apply == null)
                {
                    throw new ArgumentNullException("apply");
                }

                this.apply = apply;
            }

            public IObservable<float> Apply(IObservable<float> updateSequence)
            {
                return apply(updateSequence);
            }
        }

        public static ITweenPlayMode Create(Func<IObservable<float>, IObservable<float>> apply)
        {
            return new AnonymousPlayMode(apply);
        }

        /// <summary>
        /// Values below 1 pass through unchanged. The first value at or past 1 is replaced by
        /// exactly 1 and ends the stream, so the last frame lands on the end even when time
        /// overshoots.
        /// </summary>
        public static ITweenPlayMode OneShot()
        {
            return TweenPlayMode.Create(updateSequence =>
            {
                return Observable.Create<float>(observer =>
                {
                    return updateSequence.Subscribe(t =>
                    {
                        if (t < 1f)
                        {
                            observer.OnNext(t);
                        }
                        else
                        {
                            observer.OnNext(1f);
                            observer.OnCompleted();
                        }
                    });
                });
            });
        }

        public static ITweenPlayMode Loop()
        {
            return TweenPlayMode.Create(updateSequence =>
            {
                // Wraps the progress into 0..1, so 2.3 becomes 0.3. Exactly 1 becomes 0, and the
                // stream runs until the tween is disposed.
                return updateSequence.Select(t => t % 1f);
            });
        }

        public static ITweenPlayMode PingPong()
        {
            return TweenPlayMode.Create(updateSequence =>
            {
                // The whole-number part picks the direction. For 1.25 it is 1, which is odd, so
                // the value plays backward as 1 - 0.25 = 0.75. For 2.25 it plays forward as 0.25.
                return updateSequence.Select(t => (int)t % 2 == 0 ? t % 1f : 1f - t % 1f);
            });
        }

        public static ITweenPlayMode Reverse(this ITweenPlayMode mode)
        {
            if (mode == null)
            {
                throw new ArgumentNullException("mode");
            }

            return TweenPlayMode.Create(updateSequence =>
            {
                // The inner mode runs first, so Reverse of OneShot moves from 1 down to 0 and
                // still completes.
                return mode.Apply(updateSequence).Select(t => 1f - t);
            });
        }

    }
}
