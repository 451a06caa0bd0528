/*
 * Adds a level on top of a percentage ability. Create stores the level delegate in the private
 * class next to the delegates given to the base constructor. Two extension methods walk the
 * owner's Abilities: one sums percentages as a fraction, the other sums levels.
 */
using System;
using UniRx;

public interface IAbilityCardIncreaseBossGoldRatio: IPercentAbility
{
    int LeveL { get; }
}

public static class AbilityCardIncreaseBossGoldRatio
{
    public static IAbilityCardIncreaseBossGoldRatio Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged,
        Func<int> level
    )
    {
        return new AnonymousAbilityCardIncreaseBossGoldRatio(
            percentValue: percentValue,
            abilityChanged: abilityChanged,
            level: level
        );
    }

    /// <summary>
    /// Percentages from all matches add before dividing by 100, so 40 and 60 give 1.0.
    /// </summary>
    public static double GetCardBossGoldRatioMultiplier(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseBossGoldRatio;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }

    /// <summary>
    /// Levels are accumulated in an int, so abilities at levels 2 and 3 give 5. The total is
    /// widened to double only on return.
    /// </summary>
    public static double GetCardBossGoldRatioLevel(this IAbilityOwner abilityOwner)
    {
        var result = 0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseBossGoldRatio;
            if (_ability != null)
            {
                result += _ability.LeveL;
            }
        }
        return result;
    }
    
    class AnonymousAbilityCardIncreaseBossGoldRatio : PercentAbilityBase, IAbilityCardIncreaseBossGoldRatio
    {
        /// <summary>
        /// Holds a delegate, not a value. LeveL invokes it on every read, so the level reflects its
        /// source at query time.
        /// </summary>
        readonly Func<int> level;
        
        public AnonymousAbilityCardIncreaseBossGoldRatio(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged,
            Func<int> level
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {
            this.level = level;
        }

        public override string ToString()
        {
            return string.Format("CardIncreaseBossGoldRatio +{0:#0}%", PercentValue);
        }        
        
        public int LeveL { get { return this.level(); } }        
    }
}
