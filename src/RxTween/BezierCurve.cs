/*
 * Evaluates a Bezier curve of any degree from a list of control points in Bernstein form. Each
 * point is weighted by C(n,i)·t^i·(1-t)^(n-i), and the weighted points are summed. ToDerivative
 * returns a second curve that shares the same list and computes the derivative from differences
 * between neighbouring points.
 */
using System.Collections.Generic;

using UnityEngine;

namespace RxTween
{
    /// <summary>ベジエ曲線による補間を実装した曲線描画クラスです。</summary>
    public class BezierCurve : ICurve<Vector3>
    {
        private List<Vector3> controlPoints;

        /// <summary>初期化します。</summary>
        public BezierCurve()
        {
            this.controlPoints = new List<Vector3>();
        }

        /// <summary>指定したコントロールポイントを持つインスタンスを初期化します。</summary>
        public BezierCurve(params Vector3[] controlPoints)
        {
            this.controlPoints = new List<Vector3>(controlPoints);
        }

        /// <summary>指定したコントロールポイントを持つインスタンスを初期化します。</summary>
        public BezierCurve(IEnumerable<Vector3> controlPoints)
        {
            this.controlPoints = new List<Vector3>(controlPoints);
        }

        /// <summary>コントロールポイントを取得します。</summary>
        public List<Vector3> ControlPoints
        {
            get { return this.controlPoints; }
        }

        /// <summary>指定した位置の値を算出します。</summary>
        public Vector3 Evaluate(float t)
        {
            var value = Vector3.zero;

            // With n+1 points the degree is n. An empty list gives last = -1, so the loop does not
            // run and the result is Vector3.zero.
            var last = this.controlPoints.Count - 1;

            for (int i = 0; i <= last; i++)
            {
                value += this.controlPoints[i] * Bernstein(t, last, i);
            }

            return value;
        }

        private class DerivativeCurve : ICurve<Vector3>
        {
            private List<Vector3> controlPoints;

            public DerivativeCurve(List<Vector3> controlPoints)
            {
                // The list is shared rather than copied, so edits made through ControlPoints show
                // up in the derivative.
                this.controlPoints = controlPoints;
            }

            /// <summary>指定した位置の値を算出します。</summary>
            public Vector3 Evaluate(float t)
            {
                var value = Vector3.zero;

                var last = this.controlPoints.Count - 1;

                for (int i = 0; i < last; i++)
                {
                    // Gives n times a degree n-1 curve built on point differences. For example,
                    // three points p0, p1, p2 give 2((p1-p0)(1-t) + (p2-p1)t).
                    value += (this.controlPoints[i + 1] - this.controlPoints[i]) * Bernstein(t, last - 1, i) * last;
                }

                return value;
            }
        }

        public ICurve<Vector3> ToDerivative()
        {
            return new DerivativeCurve(this.controlPoints);
        }

        private static float Bernstein(float t, int n, int i)
        {
            return Binaminal(n, i) * Mathf.Pow(t, i) * Mathf.Pow(1.0f - t, n - i);
        }

        private static float Binaminal(int n, int i)// 二項係数
        {
            // Example: n=3 and i=1 give 6/(1·2) = 3.
            return Factorial(n) / (Factorial(i) * Factorial(n - i));
        }

        private static float Factorial(int n) // 階乗
        {
            float value = 1;

            for (int i = 2; i <= n; ++i)
                value *= i;

            return value;
        }
    }
}
