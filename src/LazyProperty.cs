/*
 * A cached value that is recomputed on demand. SetChanged only marks it stale, and the next read
 * of Value reruns the factory and pushes the new value to subscribers. Subscribing also sends the
 * current value at once. After Dispose, reads return the last value without recomputing, and new
 * subscribers get only completion.
 */
using System;
using UniRx;


public class LazyProperty<T> : IDisposable, IReadOnlyReactiveProperty<T>
{
    T value = default(T);
    Func<T> valueFactory;
    bool shouldUpdate = true;
    bool isDisposed;
    Subject<T> publisher;


    public LazyProperty(Func<T> valueFactory)
    {
        if (valueFactory == null) throw new ArgumentNullException("valueFactory");

        this.valueFactory = valueFactory;
    }


    public T Value
    {
        get
        {
            // The first read always computes, since shouldUpdate starts true; calling SetChanged
            // twice before a read still recomputes only once.
            if (!isDisposed && shouldUpdate)
            {
                shouldUpdate = false;
                this.value = valueFactory();
                if (publisher != null)
                    publisher.OnNext(value);
            }
            return value;
        }
    }


    public void SetChanged()
    {
        shouldUpdate = true;
    }


    public IDisposable Subscribe(IObserver<T> observer)
    {
        if (isDisposed)
        {
            observer.OnCompleted();
            return Disposable.Empty;
        }

        if (publisher == null) publisher = new Subject<T>();
        // Read before subscribing, so a recomputed value reaches the new observer once.
        var current = this.Value;
        var d = publisher.Subscribe(observer);
        observer.OnNext(current);
        return d;
    }


    public void Dispose()
    {
        if (isDisposed)
            return;

        isDisposed = true;

        if (publisher != null)
        {
            try
            {
                publisher.OnCompleted();
            }
            finally
            {
                publisher.Dispose();
                publisher = null;
            }
        }
    }
}


public static class LazyPropertyExtensions
{
    /// <summary>
    /// Every item from changes marks the property stale; dispose the returned subscription to stop
    /// this.
    /// </summary>
    public static IDisposable SetChanges<T, TO>(this LazyProperty<T> source, IObservable<TO> changes)
    {
        return changes.Subscribe(_ => source.SetChanged());
    }
}
