/*
 * An observable that fires once when disposed. Dispose sends one Unit and completion to current
 * subscribers, later calls do nothing, and subscribing afterwards throws ObjectDisposedException.
 * The subject is created only on the first subscription.
 */
using System;
using UniRx;

public class DisposeNotifier : IDisposable, IObservable<Unit>
{
    Subject<Unit> publisher;
    bool isDisposed;


    public DisposeNotifier()
    {
    }


    public IDisposable Subscribe(IObserver<Unit> observer)
    {
        if (isDisposed)
            throw new ObjectDisposedException(string.Empty);

        if (publisher == null)
            publisher = new Subject<Unit>();

        return publisher.Subscribe(observer);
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
                publisher.OnNext(Unit.Default);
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
