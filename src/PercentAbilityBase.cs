using System;
using UniRx;

/// <summary>
/// Base of the percent abilities: the value and the change stream are read through their
/// delegates on every access, never cached.
/// </summary>
public abstract class PercentAbilityBase : DelegateAbilityBase<double>, IPercentAbility
{
    protected PercentAbilityBase(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
        : base(percentValue, abilityChanged, "percentValue")
    {
    }

    public double PercentValue
    {
        get { return Value; }
    }
}
