/*
 * Pausable objects accept SetPaused and expose Disposed as a Unit stream.
 */
using System;
using UniRx;

public interface IPausable
{
    IObservable<Unit> Disposed { get; }
    void SetPaused(bool value);
}
