using System;
using UniRx;

public static class AbilityIncreaseCriticalChance
{
    public static IAbilityIncreaseCriticalChance Create(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
    {
        return new AnonymousAbilityIncreaseCriticalChance(percentValue, abilityChanged);
    }

    /// <summary>
    /// Same summing rule as the other increases: percents add up and divide by 100, so 0 means no
    /// bonus and callers add their own base.
    /// </summary>
    public static double GetCriticalChance(this IAbilityOwner abilityOwner)
    {
        var total = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var value = ability as IAbilityIncreaseCriticalChance;
            if (value != null)
            {
                total += value.PercentValue;
            }
        }
        return total / 100.0;
    }

    private class AnonymousAbilityIncreaseCriticalChance : PercentAbilityBase, IAbilityIncreaseCriticalChance
    {
        public AnonymousAbilityIncreaseCriticalChance(Func<double> percentValue, Func<IObservable<Unit>> abilityChanged)
            : base(percentValue, abilityChanged)
        {
        }

        public override string ToString()
        {
            return string.Format("IncreaseCriticalChance +{0:#0}%", PercentValue);
        }
    }
}
