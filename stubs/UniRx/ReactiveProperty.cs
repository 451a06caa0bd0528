// Replacement for UniRx: ReactiveProperty, ReadOnlyReactiveProperty, the typed properties, ReactiveCollection.
// A property sends its value on subscribe and on each change (not on an equal value).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    // Serializable, as in UniRx, so that Instantiate gives a copy its own property with the value.
    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        [UnityEngine.SerializeField] T value;
        bool disposed;
        readonly RxSubjects.Subject<T> changes = new RxSubjects.Subject<T>();

        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                if (!disposed) changes.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (disposed) { observer.OnCompleted(); return Disposable.Empty; }
            // Subscribed before the current value is sent, as UniRx 4 does: a change made while
            // that value is handled reaches the observer too.
            var subscription = changes.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            changes.OnCompleted();
        }

        public override string ToString() { return value == null ? "(null)" : value.ToString(); }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty() { }
        public BoolReactiveProperty(bool initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        /// <summary>
        /// UniRx also gives this type, like the double and string ones, a parameterless
        /// constructor; here each of these three needs an initial value.
        /// </summary>
        public FloatReactiveProperty(float initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class DoubleReactiveProperty : ReactiveProperty<double>
    {
        public DoubleReactiveProperty(double initialValue) : base(initialValue) { }
    }

    [Serializable]
    public class StringReactiveProperty : ReactiveProperty<string>
    {
        public StringReactiveProperty(string initialValue) : base(initialValue) { }
    }

    // Follows a source from creation on; keeps its last value (sent on subscribe once there is one)
    // and passes on changes only.
    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        T value;
        bool hasValue;
        readonly RxSubjects.Subject<T> changes = new RxSubjects.Subject<T>();
        readonly IDisposable sourceSubscription;

        internal ReadOnlyReactiveProperty(IObservable<T> source, bool hasInitialValue, T initialValue)
        {
            value = initialValue;
            hasValue = hasInitialValue;
            sourceSubscription = System.ObservableExtensions.Subscribe(source, OnSourceNext, changes.OnError, changes.OnCompleted);
        }

        void OnSourceNext(T next)
        {
            if (hasValue && EqualityComparer<T>.Default.Equals(value, next)) return;
            value = next;
            hasValue = true;
            changes.OnNext(next);
        }

        public T Value { get { return value; } }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (hasValue) observer.OnNext(value);
            return changes.Subscribe(observer);
        }

        public void Dispose()
        {
            sourceSubscription.Dispose();
            changes.OnCompleted();
        }

        public override string ToString() { return value == null ? "(null)" : value.ToString(); }
    }

    public struct CollectionAddEvent<T>
    {
        public int Index { get; }
        public T Value { get; }
        public CollectionAddEvent(int index, T value) { Index = index; Value = value; }
    }

    /// <summary>
    /// UniRx's CollectionRemoveEvent also carries the removed value; here only the index is kept,
    /// and RemoveItem reports it after the item is gone.
    /// </summary>
    public struct CollectionRemoveEvent<T>
    {
        public int Index { get; }
        public CollectionRemoveEvent(int index) { Index = index; }
    }

    /// <summary>
    /// There is no constructor and no Value property, unlike UniRx's CollectionMoveEvent, so only
    /// the default event, with both indexes zero, can be made.
    /// </summary>
    public struct CollectionMoveEvent<T>
    {
        public int OldIndex { get; }
        public int NewIndex { get; }
    }

    /// <summary>
    /// UniRx's CollectionReplaceEvent also carries the old value; here only the index and the new
    /// value are kept.
    /// </summary>
    public struct CollectionReplaceEvent<T>
    {
        public int Index { get; }
        public T NewValue { get; }
        public CollectionReplaceEvent(int index, T newValue) { Index = index; NewValue = newValue; }
    }

    public interface IReactiveCollection<T> : IList<T>
    {
        IObservable<CollectionAddEvent<T>> ObserveAdd();
        IObservable<CollectionMoveEvent<T>> ObserveMove();
        IObservable<CollectionRemoveEvent<T>> ObserveRemove();
        IObservable<CollectionReplaceEvent<T>> ObserveReplace();
        IObservable<Unit> ObserveReset();
    }

    // A list that reports each add, move, remove, replace and clear.
    public class ReactiveCollection<T> : Collection<T>, IReactiveCollection<T>
    {
        readonly Subject<CollectionAddEvent<T>> added = new Subject<CollectionAddEvent<T>>();
        /// <summary>
        /// Nothing sends on this subject, since this class has no Move method as UniRx's
        /// ReactiveCollection does, so ObserveMove never fires.
        /// </summary>
        readonly Subject<CollectionMoveEvent<T>> moved = new Subject<CollectionMoveEvent<T>>();
        readonly Subject<CollectionRemoveEvent<T>> removed = new Subject<CollectionRemoveEvent<T>>();
        readonly Subject<CollectionReplaceEvent<T>> replaced = new Subject<CollectionReplaceEvent<T>>();
        readonly Subject<Unit> reset = new Subject<Unit>();

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            added.OnNext(new CollectionAddEvent<T>(index, item));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            removed.OnNext(new CollectionRemoveEvent<T>(index));
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            replaced.OnNext(new CollectionReplaceEvent<T>(index, item));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            reset.OnNext(Unit.Default);
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() { return added; }
        public IObservable<CollectionMoveEvent<T>> ObserveMove() { return moved; }
        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() { return removed; }
        public IObservable<CollectionReplaceEvent<T>> ObserveReplace() { return replaced; }
        public IObservable<Unit> ObserveReset() { return reset; }
    }
}
