/*
 * Supplies a leveled percentage ability for monster gold ratio. Create stores the level delegate
 * next to the value and change delegates. The owner queries sum PercentValue into a fraction and
 * LeveL into a count over every matching entry in Abilities.
 */
using System;
using UniRx;

public interface IAbilityCardIncreaseMonsterGoldRatio: IPercentAbility
{
    int LeveL { get; }
}

public static class AbilityCardIncreaseMonsterGoldRatio
{
    public static IAbilityCardIncreaseMonsterGoldRatio Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged,
        Func<int> level
    )
    {
        return new AnonymousAbilityCardIncreaseMonsterGoldRatio(
            percentValue: percentValue,
            abilityChanged: abilityChanged,
            level: level
        );
    }

    /// <summary>
    /// Divides once after summing, so 15 and 35 percent give 0.5. No matching abilities return 0.
    /// </summary>
    public static double GetCardMonsterGoldRatioMultiplier(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseMonsterGoldRatio;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }

    /// <summary>
    /// Sums integer levels, so 1 + 4 = 5, and returns the total as a double.
    /// </summary>
    public static double GetCardMonsterGoldRatioLevel(this IAbilityOwner abilityOwner)
    {
        var result = 0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseMonsterGoldRatio;
            if (_ability != null)
            {
                result += _ability.LeveL;
            }
        }
        return result;
    }
    
    class AnonymousAbilityCardIncreaseMonsterGoldRatio : PercentAbilityBase, IAbilityCardIncreaseMonsterGoldRatio
    {
        readonly Func<int> level;
        
        public AnonymousAbilityCardIncreaseMonsterGoldRatio(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged,
            Func<int> level
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {
            this.level = level;
        }

        public override string ToString()
        {
            return string.Format("CardIncreaseMonsterGoldRatio +{0:#0}%", PercentValue);
        }        
        
        /// <summary>
        /// Invokes the level delegate on each access, so this object caches no level value.
        /// </summary>
        public int LeveL { get { return this.level(); } }        
    }
}
