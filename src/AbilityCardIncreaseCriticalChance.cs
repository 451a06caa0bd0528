/*
 * Builds critical-chance card abilities that carry a level, either from live delegates or from
 * fixed numbers. Two owner queries follow: the summed percentage as a fraction and the summed
 * level. The constant overload goes through the delegate overload, so both produce the same
 * private class.
 */
using System;
using UniRx;

public interface IAbilityCardIncreaseCriticalChance: IPercentAbility
{
    int LeveL { get; }
}

public static class AbilityCardIncreaseCriticalChance
{
    public static IAbilityCardIncreaseCriticalChance Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged,
        Func<int> level
    )
    {
        return new AnonymousAbilityCardIncreaseCriticalChance(
            percentValue: percentValue,
            abilityChanged: abilityChanged,
            level: level
        );
    }

    /// <summary>
    /// Captures the arguments in closures and uses Observable.Never, so the ability's change stream
    /// never emits and its values stay fixed for its lifetime.
    /// </summary>
    public static IAbilityCardIncreaseCriticalChance Create(
        double percentValue,
        int level
    )
    {
        return Create(
            () => percentValue,
            () => Observable.Never<Unit>(),
            () => level            
        );
    }

    /// <summary>
    /// Sums the percentages of matching abilities and divides by 100, so two cards at 2.5 each give
    /// 0.05.
    /// </summary>
    public static double GetCardCriticalChance(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseCriticalChance;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }

    /// <summary>
    /// Integer sum of LeveL over the matches, returned as a double. The result is 0 when the owner
    /// has none.
    /// </summary>
    public static double GetCardCriticalChanceLevel(this IAbilityOwner abilityOwner)
    {
        var result = 0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseCriticalChance;
            if (_ability != null)
            {
                result += _ability.LeveL;
            }
        }
        return result;
    }
    
    class AnonymousAbilityCardIncreaseCriticalChance : PercentAbilityBase, IAbilityCardIncreaseCriticalChance
    {
        readonly Func<int> level;
        
        public AnonymousAbilityCardIncreaseCriticalChance(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged,
            Func<int> level
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {
            this.level = level;
        }

        public override string ToString()
        {
            return string.Format("Critical chance +{0:#0}%", PercentValue);
        }        
        
        public int LeveL { get { return this.level(); } }        
    }
}
