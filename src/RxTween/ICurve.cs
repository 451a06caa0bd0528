namespace RxTween
{
    /// <summary>位置 t (0 から 1) に対応する値を算出する曲線です。</summary>
    public interface ICurve<T>
    {
        /// <summary>指定した位置の値を算出します。</summary>
        T Evaluate(float t);
    }
}
