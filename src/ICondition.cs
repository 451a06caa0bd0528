/*
 * Conditions expose Fulfilled, a Unit observable that carries no data.
 */
using System;
using UniRx;

public interface ICondition
{
    IObservable<Unit> Fulfilled();
}
