using System;
using UniRx;

/// <summary>
/// Base of the percent abilities: the value and the change stream are read through their
/// delegates on every access, never cached.
/// </summary>
public abstract class PercentAbilityBase : IPercentAbility
{
    private readonly Func<double> percentValue;
    private readonly Func<IObservable<Unit>> abilityChanged;

    protected PercentAbilityBase(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        if (percentValue == null)
        {
            throw new ArgumentNullException("percentValue");
        }
        if (abilityChanged == null)
        {
            throw new ArgumentNullException("abilityChanged");
        }
        this.percentValue = percentValue;
        this.abilityChanged = abilityChanged;
    }

    public double PercentValue
    {
        get { return percentValue(); }
    }

    public IObservable<Unit> AbilityChanged()
    {
        return abilityChanged();
    }
}
