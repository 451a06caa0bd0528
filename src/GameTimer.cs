/*
 * A one-shot countdown driven by a per-tick observable, by default Unity's per-frame update
 * through UniRx. Each tick subtracts RunningTime times TimeScale from the remaining time. Once the
 * remaining time drops below zero, subscribers get one Unit and completion, and the timer disposes
 * itself. Pausing drops the tick subscription and unpausing subscribes again. Disposed signals
 * listeners when the timer ends, whether it expired or was disposed directly.
 */
using System;
using UniRx;
using UnityEngine;

public class GameTimer : IDisposable, IObservable<Unit>
{
    static readonly IObservable<Unit> defaultEveryUpdate = Observable.EveryUpdate().AsUnitObservable();
    IObservable<Unit> everyUpdate;
    /// <summary>
    /// Holds the current tick subscription; assigning a new one disposes the old, so Unpause on a
    /// running timer never ticks twice, and null means paused.
    /// </summary>
    SerialDisposable timerDisposable = new SerialDisposable();
    float timeScale = 1f;
    float timeRemaining;
    float resetTime;
    Subject<Unit> publisher;
    Subject<Unit> disposed;
    bool isDisposed;


    public GameTimer(float dueTime)
    {
        this.timeRemaining = dueTime;
        this.everyUpdate = defaultEveryUpdate;
        Unpause();
    }


    public GameTimer(float dueTime, IObservable<Unit> everyUpdate)
    {
        if (everyUpdate == null)
            throw new ArgumentNullException("everyUpdate");

        this.timeRemaining = dueTime;
        this.everyUpdate = everyUpdate;
        Unpause();
    }


    public float TimeScale
    {
        get { return timeScale; }
        set
        {
            if (value < 0f)
                throw new ArgumentOutOfRangeException("value");

            timeScale = value;
        }
    }


    public bool IsPaused
    {
        get { return timerDisposable == null || timerDisposable.Disposable == null; }
        set { if (value) Pause(); else Unpause(); }
    }


    public float TimeRemaining
    {
        get { return Mathf.Max(0f, timeRemaining); }
    }


    public float RawTimeRemaining
    {
        get { return timeRemaining; }
        set { timeRemaining = value; }
    }


    public float RunningTime
    {
        get { return Mathf.Max(resetTime, Time.deltaTime); }
        set { resetTime = value; }
    }


    public float ResetTimeRemaining
    {
        set { timeRemaining = value; }
    }


    public bool IsDisposed
    {
        get { return isDisposed; }
    }


    public IObservable<Unit> Disposed
    {
        get { return disposed ?? (disposed = new Subject<Unit>()); }
    }


    public void Pause()
    {
        if (isDisposed)
            throw new ObjectDisposedException(string.Empty);

        timerDisposable.Disposable = null;
    }


    public void Unpause()
    {
        if (isDisposed)
            throw new ObjectDisposedException(string.Empty);

        timerDisposable.Disposable = everyUpdate.Subscribe(_ =>
        {
            // With deltaTime 0.02, TimeScale 1 and RunningTime never set, a 0.05 timer goes to
            // about 0.03, 0.01 and then -0.01, firing on the third tick; a value of exactly 0 does
            // not fire.
            timeRemaining -= RunningTime * timeScale;

            if (timeRemaining < 0f)
            {
                if (publisher != null)
                {
                    publisher.OnNext(Unit.Default);
                    publisher.OnCompleted();
                }

                Dispose();
            }
        });
    }


    public IDisposable Subscribe(IObserver<Unit> observer)
    {
        // Subscribing after the timer has ended returns an empty disposable, and the observer is
        // never called.
        if (isDisposed)
            return Disposable.Empty;

        if (publisher == null)
            publisher = new Subject<Unit>();

        return publisher.Subscribe(observer);
    }


    public void Dispose()
    {
        Dispose(true);
    }


    protected virtual void Dispose(bool disposing)
    {
        if (isDisposed)
            return;

        isDisposed = true;

        // Ending the tick subscription first stops further decrements before listeners on Disposed
        // are told.
        timerDisposable.Dispose();
        timerDisposable = null;

        if (publisher != null)
        {
            publisher.Dispose();
            publisher = null;
        }

        if (disposed != null)
        {
            disposed.OnNext(Unit.Default);
            disposed.OnCompleted();
        }
    }
}
