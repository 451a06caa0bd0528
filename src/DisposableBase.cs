using System;
using UniRx;

/// <summary>
/// Base of services and models that own subscriptions: whatever is added to Disposables ends with
/// Dispose.
/// </summary>
public abstract class DisposableBase : IDisposable
{
    readonly CompositeDisposable disposables = new CompositeDisposable();

    protected CompositeDisposable Disposables { get { return disposables; } }

    public virtual void Dispose()
    {
        disposables.Dispose();
    }
}
