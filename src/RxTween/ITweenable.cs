using System;
using UniRx;

namespace RxTween
{
    /// <summary>Tween が値を書き込む対象です。Dispose されると、その対象の Tween も終わります。</summary>
    public interface ITweenable<T> : IDisposable
    {
        T Value { set; }

        bool IsDisposed { get; }

        /// <summary>Dispose された時に一度だけ通知して完了します。</summary>
        IObservable<Unit> Disposed();
    }

    /// <summary>現在の値を読み出せる Tween の対象です (LerpTween や By で使います)。</summary>
    public interface IReadableTweenable<T> : ITweenable<T>
    {
        new T Value { get; set; }
    }
}
