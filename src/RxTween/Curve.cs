/*
 * Provides a delegate-backed ICurve and mapping helpers that turn one curve into another by
 * running a converter on each evaluated value. The mapped curves are lazy: each Evaluate call on
 * the result evaluates the source curve at the same t and converts that value at that moment.
 */
using System;

using UnityEngine;

namespace RxTween
{
    /// <summary>ICurve の拡張メソッド群を実装するクラスです。</summary>
    public static class Curve
    {
        /// <summary>指定した処理をラップしたインスタンスを作成します。</summary>
        public static ICurve<T> Create<T>(Func<float, T> evaluate)
        {
            return new AnonymousCurve<T>(evaluate);
        }

        /// <summary>指定した処理で ICurve のタイプを変更したインスタンスを作成します。</summary>
        public static ICurve<TR> ToCurve<T, TR>(this ICurve<T> curve, Func<T, TR> converter)
        {
            return Create<TR>(t => converter(curve.Evaluate(t)));
        }

        /// <summary>指定した処理で ICurve&lt;Vector3&gt; のタイプを変更したインスタンスを作成します。</summary>
        public static ICurve<TR> ToCurve<TR>(this ICurve<Vector3> curve, Func<Vector3, TR> converter)
        {
            // Fixes T to Vector3, so callers only need to name the result type.
            return curve.ToCurve<Vector3, TR>(converter);
        }

        /// <summary>指定した処理で ICurve のタイプを変更したインスタンスを作成します。</summary>
        public static ICurve<TR> ToCurve<T, TR>(this ICurve<T> curve, Func<T, float, TR> converter)
        {
            // This overload also passes t to the converter, so the mapping can vary along the
            // curve.
            return Create<TR>(t => converter(curve.Evaluate(t), t));
        }



        /// <summary>任意のデリゲートで Evaluate メソッドの処理を行うクラスです。</summary>
        private class AnonymousCurve<T> : ICurve<T>
        {
            private Func<float, T> evaluate;

            public AnonymousCurve(Func<float, T> evaluate)
            {
                this.evaluate = evaluate;
            }

            /// <summary>指定した位置の値を算出します。</summary>
            public T Evaluate(float t)
            {
                return evaluate(t);
            }
        }
    }
}
