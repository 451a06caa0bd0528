/*
 * Point a LerpTween at a target relative to its current value: From becomes the value read now and
 * To becomes that value plus amount. A float target at 2 moved By 3 plays from 2 to 5. The value
 * is read when By is called, not when the tween starts.
 */
using UnityEngine;
using UniRx;

namespace RxTween
{
    public static class LerpTweenExtensions
    {
        public static void By(this LerpTween<float> tween, float amount)
        {
            tween.From = tween.Target.Value;
            tween.To = tween.Target.Value + amount;
        }

        public static void By(this LerpTween<Vector2> tween, Vector2 amount)
        {
            tween.From = tween.Target.Value;
            tween.To = tween.Target.Value + amount;
        }

        public static void By(this LerpTween<Vector3> tween, Vector3 amount)
        {
            tween.From = tween.Target.Value;
            tween.To = tween.Target.Value + amount;
        }

        public static void By(this LerpTween<Color> tween, Color amount)
        {
            tween.From = tween.Target.Value;
            tween.To = tween.Target.Value + amount;
        }
    }
}
