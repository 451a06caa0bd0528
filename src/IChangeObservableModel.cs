/*
 * Models expose Changed, a Unit observable that carries no payload.
 */
using System;
using UniRx;

public interface IChangeObservableModel
{
    IObservable<Unit> Changed();
}
