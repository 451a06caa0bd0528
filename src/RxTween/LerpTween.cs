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
