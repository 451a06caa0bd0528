/*
 * Every ability exposes AbilityChanged, an observable of Unit that carries no payload.
 */
using System;
using UniRx;

public interface IAbility
{
    IObservable<Unit> AbilityChanged();
}
