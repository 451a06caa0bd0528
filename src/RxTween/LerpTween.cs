using System;
using UniRx;
using UnityEngine;

namespace RxTween
{
    /// <summary>
    /// Tween that also keeps explicit start and end values for curves that interpolate between
    /// them.
    /// </summary>
    public class LerpTween<T> : Tween<T>
    {
        private T from;
        private T to;

        /// <summary>From と To を再生中に読み、lerp(From, To, t) を対象に書き込みます。</summary>
        public LerpTween(IReadableTweenable<T> target, Func<T, T, float, T> lerp)
            : this(target, lerp, new LerpTween<T>[1])
        {
        }

        // The base curve cannot name this, so it reads From and To through a one-slot holder.
        private LerpTween(IReadableTweenable<T> target, Func<T, T, float, T> lerp, LerpTween<T>[] self)
            : base(target, t => lerp(self[0].from, self[0].to, t))
        {
            self[0] = this;
        }

        /// <summary>
        /// Hides the base Target with a readable one; the cast throws if the tween was built on a
        /// write-only target.
        /// </summary>
        public new IReadableTweenable<T> Target
        {
            get { return (IReadableTweenable<T>)base.Target; }
        }

        public T From
        {
            get { return from; }
            set { from = value; }
        }

        public T To
        {
            get { return to; }
            set { to = value; }
        }
    }
}
