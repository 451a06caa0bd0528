/*
 * Pairs a critical damage percentage with a level. Create wraps three delegates in a private
 * PercentAbilityBase subclass. The two extension methods scan an owner's Abilities for this
 * interface: one totals percentages as a fraction, the other totals levels.
 */
using System;
using UniRx;

public interface IAbilityCardIncreaseCriticalDamage: IPercentAbility
{
    int LeveL { get; }
}

public static class AbilityCardIncreaseCriticalDamage
{
    public static IAbilityCardIncreaseCriticalDamage Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged,
        Func<int> level
    )
    {
        return new AnonymousAbilityCardIncreaseCriticalDamage(
            percentValue: percentValue,
            abilityChanged: abilityChanged,
            level: level
        );
    }

    /// <summary>
    /// The result is the percentage sum over 100, so 50 and 25 give 0.75. Entries that are null or
    /// of another ability type are skipped.
    /// </summary>
    public static double GetCardCriticalHitDamage(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseCriticalDamage;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }

    /// <summary>
    /// Adds levels as an int. Each LeveL read calls the stored delegate again.
    /// </summary>
    public static double GetCardCriticalHitDamageLevel(this IAbilityOwner abilityOwner)
    {
        var result = 0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseCriticalDamage;
            if (_ability != null)
            {
                result += _ability.LeveL;
            }
        }
        return result;
    }
    
    class AnonymousAbilityCardIncreaseCriticalDamage : PercentAbilityBase, IAbilityCardIncreaseCriticalDamage
    {
        readonly Func<int> level;
        
        public AnonymousAbilityCardIncreaseCriticalDamage(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged,
            Func<int> level
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {
            this.level = level;
        }

        /// <summary>
        /// Rounds to a whole percent for display, so 33.6 shows as +34%.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Card Critical damage +{0:#0}%", PercentValue);
        }        
        
        public int LeveL { get { return this.level(); } }        
    }
}
