using System;
using UniRx;

/// <summary>
/// Base of the abilities made from delegates: the value and the change stream are read through
/// them on every access, never cached.
/// </summary>
public abstract class DelegateAbilityBase<T>
{
    private readonly Func<T> value;
    private readonly Func<IObservable<Unit>> abilityChanged;

    protected DelegateAbilityBase(Func<T> value, Func<IObservable<Unit>> abilityChanged, string valueName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(valueName);
        }
        if (abilityChanged == null)
        {
            throw new ArgumentNullException("abilityChanged");
        }
        this.value = value;
        this.abilityChanged = abilityChanged;
    }

    protected T Value
    {
        get { return value(); }
    }

    public IObservable<Unit> AbilityChanged()
    {
        return abilityChanged();
    }
}
