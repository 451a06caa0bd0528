/*
 * Holds a single pause flag and pushes it to pausables and game timers. Each binding ends when the
 * bound object signals, or when the caller disposes the returned handle.
 */
#region

using System;
using UniRx;

#endregion

public class PauseController : DisposableBase
{
    private readonly ReactiveProperty<bool> isPaused = new ReactiveProperty<bool>(false);

    public PauseController()
    {
    }

    public IReactiveProperty<bool> IsPaused
    {
        get { return isPaused; }
    }


    public IDisposable BindPausable(IPausable pausable)
    {
        var compositeDisposable = new CompositeDisposable();
        // A UniRx ReactiveProperty emits its current value on subscribe, so a new pausable takes
        // the present pause state at once.
        var subscription = isPaused.Subscribe(x => pausable.SetPaused(x)).AddTo(compositeDisposable);
        // Once the pausable reports disposal, the pause subscription is dropped so the flag is no
        // longer pushed to it.
        pausable.Disposed.Subscribe(_ =>
        {
            subscription.Dispose();
            subscription = null;
        }).AddTo(compositeDisposable);

        return compositeDisposable;
    }

    public IDisposable Bind(GameTimer timer)
    {
        var compositeDisposable = new CompositeDisposable();
        var subscription = isPaused.Subscribe(x => { timer.IsPaused = x; }).AddTo(compositeDisposable);
        // The first notification from the timer ends the pause forwarding to it.
        timer.Subscribe(_ =>
        {
            subscription.Dispose();
            subscription = null;
        }).AddTo(compositeDisposable);

        return compositeDisposable;
    }
}
