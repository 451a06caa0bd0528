/*
 * Moves a point from from to to as a series of parabolic hops. Each hop's share of the distance
 * and its arc height shrink or grow by successive powers of bounciness. Evaluate splits t, running
 * from 0 to 1, into bounceCount equal slices and finds the hop that t falls in. It then rescales t
 * to run from 0 to 1 within that hop and passes it to ParabolicCurve.
 */
using System.Linq;

using UnityEngine;

namespace RxTween
{
    /// <summary>2次関数を重ね合わせることで跳ね返りを表現した曲線描画クラスです。</summary>
    public class BounceCurve : ICurve<Vector3>
    {
        private Vector3 from;
        private Vector3 to;
        private Vector3 height;
        private int bounceCount;
        private float bounciness;


        /// <summary>初期化します。</summary>
        public BounceCurve()
        {
        }


        /// <summary>初期化します。</summary>
        public BounceCurve(Vector3 from, Vector3 to, Vector3 height, int bounceCount, float bounciness)
        {
            this.from = from;
            this.to = to;
            this.height = height;
            this.bounceCount = bounceCount;
            this.bounciness = bounciness;
        }

        /// <summary>初期化します。</summary>
        public BounceCurve(Vector3 from, Vector3 to, int bounceCount, float bounciness)
        {
            this.from = from;
            this.to = to;
            this.bounceCount = bounceCount;
            this.bounciness = bounciness;
        }

        public Vector3 From
        {
            get { return from; }
            set { from = value; }
        }

        public Vector3 To
        {
            get { return to; }
            set { to = value; }
        }

        public Vector3 Height
        {
            get { return height; }
            set { height = value; }
        }

        public int BounceCount
        {
            get { return bounceCount; }
            set { bounceCount = value; }
        }

        public float Bounciness
        {
            get { return bounciness; }
            set { bounciness = value; }
        }

        /// <summary>指定した位置の値を算出します。</summary>
        public Vector3 Evaluate(float t)
        {
            // bounceCount にしたがって、path を分離する
            int bounceIndex = (int)(t / (1.0f / bounceCount));

            // t = 1 would give index bounceCount, so the index is clamped to the last hop, which
            // then ends at curT = 1.
            if (bounceIndex >= bounceCount)
                bounceIndex = bounceCount - 1;

            // bounceCount に基づいて、そのインデックスに呼応する From, To を作る。
            float from_rate = Mathf.Pow(bounciness, bounceIndex);
            float to_rate = Mathf.Pow(bounciness, bounceIndex + 1);

            float numerator = Mathf.Pow(bounciness, bounceCount) - 1;
            float denominator = Mathf.Pow(bounciness, bounceCount) - 1;
            // Hop k covers the fraction (b^k - 1)/(b^n - 1) to (b^(k+1) - 1)/(b^n - 1) of the path
            // from from to to. For example, b=0.5 and n=2 give 0 to 2/3 for hop 0 and 2/3 to 1 for
            // hop 1.
            float from_ratio = (from_rate - 1) / numerator;
            float to_ratio = (to_rate - 1) / denominator;

            var cur_from = from + (to - from) * from_ratio;
            var cur_to = from + (to - from) * to_ratio;

            // Every hop lands at to's height, and every hop after the first also starts there;
            // only the first hop starts at from.y.
            cur_to.y = to.y;

            if (bounceIndex > 0)
            {
                cur_from.y = cur_to.y;
            }

            // 割と重要な tの再計算。
            var range = 1.0f / bounceCount;
            var subRange = t - (float)bounceIndex / bounceCount;
            // Example: n=4 and t=0.6 give index 2, subRange 0.1 and curT 0.4.
            var curT = subRange / range;

            return ParabolicCurve(cur_from, cur_to, height * from_rate, curT);
        }

        private static Vector3 ParabolicCurve(Vector3 from, Vector3 to, Vector3 height, float t)
        {
            // ratio runs from -1 to 1, so 1 - ratio² is 0 at both ends and 1 at t = 0.5. The arc
            // therefore reaches the full height offset halfway through the hop.
            float ratio = t * 2 - 1;

            return from + (to - from) * t + height * (1 - ratio * ratio);
        }
    }
}
