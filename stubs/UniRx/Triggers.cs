// Replacement for UniRx.Triggers: Update and pointer down/up as observables (UpdateAsObservable...).
// Small trigger components are added to the GameObject on demand; they complete when it is destroyed.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            return Trigger<ObservableUpdateTrigger, Unit>(component);
        }

        public static IObservable<PointerEventData> OnPointerDownAsObservable(this UIBehaviour component)
        {
            return Trigger<ObservablePointerDownTrigger, PointerEventData>(component);
        }

        public static IObservable<PointerEventData> OnPointerUpAsObservable(this UIBehaviour component)
        {
            return Trigger<ObservablePointerUpTrigger, PointerEventData>(component);
        }

        static IObservable<T> Trigger<TTrigger, T>(Component component) where TTrigger : ObservableTriggerBase<T>
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<T>();
            var go = component.gameObject;
            var trigger = go.GetComponent<TTrigger>() ?? go.AddComponent<TTrigger>();
            return trigger.Events;
        }
    }

    internal abstract class ObservableTriggerBase<T> : MonoBehaviour
    {
        readonly Subject<T> events = new Subject<T>();
        internal IObservable<T> Events { get { return events; } }
        protected void Raise(T value) { events.OnNext(value); }
        void OnDestroy() { events.OnCompleted(); }
    }

    internal sealed class ObservableUpdateTrigger : ObservableTriggerBase<Unit>
    {
        void Update() { Raise(Unit.Default); }
    }

    internal sealed class ObservablePointerDownTrigger : ObservableTriggerBase<PointerEventData>, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData) { Raise(eventData); }
    }

    internal sealed class ObservablePointerUpTrigger : ObservableTriggerBase<PointerEventData>, IPointerUpHandler
    {
        public void OnPointerUp(PointerEventData eventData) { Raise(eventData); }
    }
}
