/*
 * Helpers that set a tween's start delay from seconds, a TimeSpan or any observable. The timers
 * emit once and then complete, and that completion is what starts the tween.
 */
using System;
using UnityEngine;
using UniRx;

namespace RxTween
{
    public static class TweenExtensions
    {
        public static void SetDelay<T>(this Tween<T> tween, float delay)
        {
            tween.Delay = Observable.Timer(TimeSpan.FromSeconds(delay)).AsUnitObservable();
        }

        public static void SetDelay<T>(this Tween<T> tween, TimeSpan delay)
        {
            tween.Delay = Observable.Timer(delay).AsUnitObservable();
        }

        public static void SetDelay<T, TD>(this Tween<T> tween, IObservable<TD> delay)
        {
            tween.Delay = delay.AsUnitObservable();
        }
    }
}
