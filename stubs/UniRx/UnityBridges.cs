// Replacement for UniRx: AddTo, and the UnityEvent / Button observables.
// AddTo a GameObject or Component disposes when that object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>() ?? gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.Add(disposable);
            if (!trigger.awake) trigger.WatchWhileInactive();
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null) { disposable.Dispose(); return disposable; }
            return disposable.AddTo(component.gameObject);
        }
    }

    // Added to a GameObject on demand; the engine calls OnDestroy when the object is destroyed. On an
    // object that has never been active (no Awake, so no OnDestroy either) it checks each frame, as
    // UniRx does, whether the object was destroyed meanwhile.
    internal sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        readonly CompositeDisposable disposables = new CompositeDisposable();
        IDisposable watch;
        internal bool awake;

        internal void Add(IDisposable disposable) { disposables.Add(disposable); }

        internal void WatchWhileInactive()
        {
            if (watch != null) return;
            var go = gameObject;
            watch = FrameClock.EveryFrame(() =>
            {
                if (awake) watch.Dispose();
                else if (go == null) { watch.Dispose(); disposables.Dispose(); }
            });
        }

        void Awake() { awake = true; }
        void OnDestroy() { disposables.Dispose(); }
    }

    public static class UnityEventExtensions
    {
        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent)
        {
            return Observable.Create<Unit>(observer =>
            {
                UnityAction handler = () => observer.OnNext(Unit.Default);
                unityEvent.AddListener(handler);
                return Disposable.Create(() => unityEvent.RemoveListener(handler));
            });
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return button.onClick.AsObservable();
        }
    }
}
