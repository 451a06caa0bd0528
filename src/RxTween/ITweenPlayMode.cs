/*
 * Declares one method, which maps one float observable to another.
 */
using System;

namespace RxTween
{
    /// <summary>経過による進捗の列を、イージングに渡す値の列に変え、Tween の終わりを決めます。</summary>
    public interface ITweenPlayMode
    {
        IObservable<float> Apply(IObservable<float> updateSequence);
    }
}
