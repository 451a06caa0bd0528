/*
 * Easing functions that remap a progress value, normally between 0 and 1, to the eased value that
 * Tween passes to its curve. The public curves are thin wrappers that fix a constant and call a
 * private core. The Power, Back and Elastic families each have an In form that starts slowly and
 * an Out form that mirrors it to end slowly. Their InOut form doubles t, runs the In shape over
 * the first half and the Out shape over the second, and halves the result so the halves meet at
 * 0.5. Back curves dip below 0 or rise above 1 near the ends, and Elastic curves oscillate around
 * them.
 */
using UnityEngine;

namespace RxTween
{
    public static class EasingCurves
    {
        /// <summary>
        /// A full turn in radians, used by the Elastic cores to turn a period measured in t units
        /// into a sine argument.
        /// </summary>
        private const float TWO_PI = Mathf.PI * 2;

        public static float Linear(float t)
        {
            return t;
        }

        public static float QuadraticIn(float t)
        {
            return PowerIn(t, 2f);
        }

        public static float QuadraticOut(float t)
        {
            return PowerOut(t, 2f);
        }

        public static float QuadraticInOut(float t)
        {
            return PowerInOut(t, 2f);
        }

        public static float CubicIn(float t)
        {
            return PowerIn(t, 3f);
        }

        public static float CubicOut(float t)
        {
            return PowerOut(t, 3f);
        }

        public static float CubicInOut(float t)
        {
            return PowerInOut(t, 3f);
        }

        public static float QuarticIn(float t)
        {
            return PowerIn(t, 4f);
        }

        public static float QuarticOut(float t)
        {
            return PowerOut(t, 4f);
        }

        public static float QuarticInOut(float t)
        {
            return PowerInOut(t, 4f);
        }

        public static float QuinticIn(float t)
        {
            return PowerIn(t, 5f);
        }

        public static float QuinticOut(float t)
        {
            return PowerOut(t, 5f);
        }

        public static float QuinticInOut(float t)
        {
            return PowerInOut(t, 5f);
        }

        public static float SinusoidalIn(float t)
        {
            return 1f - Mathf.Cos(Mathf.PI / 2f * t);
        }

        public static float SinusoidalOut(float t)
        {
            return Mathf.Sin(Mathf.PI / 2f * t);
        }

        public static float SinusoidalInOut(float t)
        {
            // This is half a cosine wave, flipped: t = 0 gives (1 - 1) * -0.5 = 0, t = 0.5 gives
            // 0.5, and t = 1 gives (-1 - 1) * -0.5 = 1.
            return (Mathf.Cos(Mathf.PI * t) - 1f) * -0.5f;
        }

        public static float BackIn(float t)
        {
            return BackInCore(t, 1.7f);
        }

        public static float BackOut(float t)
        {
            return BackOutCore(t, 1.7f);
        }

        public static float BackInOut(float t)
        {
            return BackInOutCore(t, 1.7f);
        }

        public static float ElasticIn(float t)
        {
            return ElasticInCore(t, 1f, 0.3f);
        }

        public static float ElasticOut(float t)
        {
            return ElasticOutCore(t, 1f, 0.3f);
        }

        public static float ElasticInOut(float t)
        {
            return ElasticInOutCore(t, 1f, 0.3f);
        }

        private static float PowerIn(float t, float power)
        {
            return Mathf.Pow(t, power);
        }

        private static float PowerOut(float t, float power)
        {
            // Mirrors PowerIn about the centre: with power 2, t = 0.5 gives 1 - 0.25 = 0.75.
            return 1 - Mathf.Pow((1 - t), power);
        }

        private static float PowerInOut(float t, float power)
        {
            // Doubling t lets the first half reuse the In shape on 0..1 and the second half the
            // mirrored shape on 2 - t. With power 2, t = 0.25 gives 0.5^2 * 0.5 = 0.125, and t =
            // 0.75 gives 1 - 0.5^2 * 0.5 = 0.875.
            t *= 2;
            if (t < 1) return Mathf.Pow(t, power) * 0.5f;
            return 1 - Mathf.Abs(Mathf.Pow(2 - t, power)) * 0.5f;
        }

        private static float BackInCore(float t, float amount)
        {
            // Expands to (amount + 1)t^3 - amount t^2. This is negative while t < amount / (amount
            // + 1), which is about 0.63 for 1.7, and it reaches exactly 1 at t = 1.
            return ((amount + 1f) * t - amount) * t * t;
        }

        private static float BackOutCore(float t, float amount)
        {
            // Shifting to t - 1 mirrors the In polynomial: input 0 becomes -1 and gives -1 + 1 =
            // 0, input 1 becomes 0 and gives 1, and values above 1 appear just before the end.
            t = t - 1f;
            return ((amount + 1f) * t + amount) * t * t + 1;
        }

        private static float BackInOutCore(float t, float amount)
        {
            // Both halves give 0.5 where doubled t is 1: ((a + 1) - a) * 0.5 in the first half and
            // (-1 + 2) * 0.5 in the second, so the halves join without a jump.
            amount = amount * 1.525f;

            t *= 2;
            if (t < 1f)
            {
                return ((amount + 1f) * t - amount) * t * t * 0.5f;
            }

            t = t - 2f;
            return (((amount + 1f) * t + amount) * t * t + 2f) * 0.5f;
        }

        private static float ElasticInCore(float t, float amplitude, float period)
        {
            if (t == 0f)
                return 0f;
            if (t == 1f)
                return 1f;

            // b shifts the sine so that it is -1 at shifted t = 0. With amplitude 1, Asin(1) is
            // pi/2, so b = period / 4 = 0.075. An amplitude below 1 makes 1/amplitude exceed 1,
            // and Asin then returns NaN.
            var b = period / TWO_PI * Mathf.Asin(1f / amplitude);
            // After t drops by one, the envelope 2^(10t) grows from 2^-10 at the start to 1 at the
            // end, so the oscillation builds toward the finish.
            t--;
            return -Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - b) * TWO_PI / period) * amplitude;
        }

        private static float ElasticOutCore(float t, float amplitude, float period)
        {
            if (t == 0f)
                return 0f;
            if (t == 1f)
                return 1f;

            var b = period / TWO_PI * Mathf.Asin(1f / amplitude);
            // The envelope 2^(-10t) shrinks the oscillation around 1 as t rises.
            return (Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - b) * TWO_PI / period) * amplitude) + 1f;
        }

        private static float ElasticInOutCore(float t, float amplitude, float period)
        {
            // There are no endpoint checks here, unlike the In and Out cores, so inputs 0 and 1
            // give values close to, but not exactly, 0 and 1.
            var b = period / TWO_PI * Mathf.Asin(1f / amplitude);

            t *= 2f;
            if (t < 1f)
            {
                t--;
                return -0.5f * (Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - b) * TWO_PI / period)) * amplitude;
            }

            t--;
            return (Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - b) * TWO_PI / period)) * amplitude * 0.5f + 1f;
        }
    }
}
