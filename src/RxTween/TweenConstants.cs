/*
 * Defaults that every Tween starts with: identity easing, scaled game time from Time.time, a
 * one-shot play mode, a delay that completes on the next Update frame, and a tick every Update.
 * NoDelay completes as soon as it is subscribed.
 */
using System;
using UnityEngine;
using UniRx;

namespace RxTween
{
    internal static class TweenConstants
    {
        public static readonly Func<float, float> DefaultEasingCurve = t => t;
        public static readonly Func<float> DefaultTimeFunction = () => Time.time;
        public static readonly ITweenPlayMode DefaultPlayMode = TweenPlayMode.OneShot();
        public static readonly IObservable<Unit> DefaultDelay = Observable.NextFrame(FrameCountType.Update);
        public static readonly IObservable<Unit> DefaultEveryUpdate = Observable.EveryUpdate().AsUnitObservable();
        public static readonly IObservable<Unit> NoDelay = Observable.Return(Unit.Default);
    }
}
