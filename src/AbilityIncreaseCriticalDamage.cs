using System;
using UniRx;

public static class AbilityIncreaseCriticalDamage
{
    public static IAbilityIncreaseCriticalDamage Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseCriticalDamage(percentValue, abilityChanged);
    }

    /// <summary>
    /// Same summing rule as the other increases: percents add up and divide by 100, so 0 means no
    /// bonus and callers add their own base.
    /// </summary>
    public static double GetCriticalHitMultiplier(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseCriticalDamage;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseCriticalDamage : PercentAbilityBase, IAbilityIncreaseCriticalDamage
    {
        public AnonymousAbilityIncreaseCriticalDamage(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseCriticalDamage +{0:#0}%", PercentValue);
        }
    }
}
