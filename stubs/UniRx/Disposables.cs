// Replacement for UniRx: Unit, subjects, the disposables (Composite, Serial, Disposable) and CountNotifier.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RxDisposable = System.Reactive.Disposables.Disposable;
using RxSubjects = System.Reactive.Subjects;

namespace UniRx
{
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();
        public bool Equals(Unit other) { return true; }
        public override bool Equals(object obj) { return obj is Unit; }
        public override int GetHashCode() { return 0; }
        public override string ToString() { return "()"; }
    }

    public interface ISubject<T> : IObserver<T>, IObservable<T> { }

    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        readonly RxSubjects.Subject<T> inner = new RxSubjects.Subject<T>();
        public void OnNext(T value) { inner.OnNext(value); }
        public void OnError(Exception error) { inner.OnError(error); }
        public void OnCompleted() { inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
        public void Dispose() { inner.Dispose(); }
    }

    // Keeps the last value and sends it to each new subscriber.
    public sealed class BehaviorSubject<T> : ISubject<T>, IDisposable
    {
        /// <summary>
        /// Unlike UniRx's BehaviorSubject, this one has no Value property, so the last value can
        /// only be had by subscribing.
        /// </summary>
        readonly RxSubjects.BehaviorSubject<T> inner;
        public BehaviorSubject(T defaultValue) { inner = new RxSubjects.BehaviorSubject<T>(defaultValue); }
        public void OnNext(T value) { inner.OnNext(value); }
        public void OnError(Exception error) { inner.OnError(error); }
        public void OnCompleted() { inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
        public void Dispose() { inner.Dispose(); }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = RxDisposable.Empty;
        // The action runs once, on the first Dispose.
        public static IDisposable Create(Action dispose) { return RxDisposable.Create(dispose); }
    }

    // Disposes all its items together; an item added after Dispose is disposed at once.
    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        public bool IsDisposed { get; private set; }
        public int Count { get { return items.Count; } }
        public bool IsReadOnly { get { return false; } }

        public void Add(IDisposable item)
        {
            if (item == null) throw new ArgumentNullException("item");
            if (IsDisposed) item.Dispose(); else items.Add(item);
        }
        // A removed item is disposed.
        public bool Remove(IDisposable item)
        {
            // A null item gives false here, where UniRx's CompositeDisposable throws
            // ArgumentNullException.
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }
        public void Clear()
        {
            var old = items.ToArray();
            items.Clear();
            foreach (var d in old) d.Dispose();
        }
        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Clear();
        }
        public bool Contains(IDisposable item) { return items.Contains(item); }
        public void CopyTo(IDisposable[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
        public IEnumerator<IDisposable> GetEnumerator() { return items.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    // Holds one disposable: setting a new one disposes the previous; after Dispose, new ones are disposed at once.
    public sealed class SerialDisposable : IDisposable
    {
        IDisposable current;
        bool disposed;
        public IDisposable Disposable
        {
            get { return current; }
            set
            {
                if (disposed) { if (value != null) value.Dispose(); return; }
                var old = current;
                current = value;
                if (old != null) old.Dispose();
            }
        }
        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            var old = current;
            current = null;
            if (old != null) old.Dispose();
        }
    }

    // A counter up to Max; Increment returns a handle that takes the count back down when disposed.
    public class CountNotifier
    {
        public int Max { get; private set; }
        public int Count { get; private set; }
        public CountNotifier(int max)
        {
            if (max <= 0) throw new ArgumentException("max");
            Max = max;
        }
        /// <summary>
        /// UniRx's CountNotifier is also an observable that sends a status on each increment and
        /// decrement and on reaching Max or zero, and it takes a step size; this one only keeps the
        /// count, always steps by one and has no Decrement method.
        /// </summary>
        public IDisposable Increment()
        {
            Count = Math.Min(Max, Count + 1);
            return Disposable.Create(() => Count = Math.Max(0, Count - 1));
        }
    }
}
