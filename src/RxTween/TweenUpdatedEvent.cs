/*
 * Payload of Tween.Updated: X is the play-mode progress before easing, Y is the eased value fed to
 * the curve, and Value is what was written.
 */
using UniRx;

namespace RxTween
{
    public class TweenUpdatedEvent<T>
    {
        public TweenUpdatedEvent(float x, float y, T value)
        {
            X = x;
            Y = y;
            Value = value;
        }

        public float X { get; private set; }
        public float Y { get; private set; }

        public T Value { get; private set; }
    }
}
