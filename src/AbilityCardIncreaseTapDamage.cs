/*
 * Defines a leveled tap damage card ability and two owner queries: a fractional multiplier from
 * summed percentages and an integer level total. The private implementation is reachable only
 * through Create; it adds a level delegate to those passed to PercentAbilityBase.
 */
using System;
using UniRx;

public interface IAbilityCardIncreaseTapDamage: IPercentAbility
{
    int LeveL { get; }
}

public static class AbilityCardIncreaseTapDamage
{
    public static IAbilityCardIncreaseTapDamage Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged,
        Func<int> level
    )
    {
        return new AnonymousAbilityCardIncreaseTapDamage(
            percentValue: percentValue,
            abilityChanged: abilityChanged,
            level: level
        );
    }

    /// <summary>
    /// Percentages add before the single division by 100, so 100 and 50 give 1.5. An owner without
    /// such abilities gets 0.
    /// </summary>
    public static double GetCardTapDamageMultiplier(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseTapDamage;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }

    /// <summary>
    /// Unlike the other level queries here, this one returns int, but it sums LeveL the same way.
    /// </summary>
    public static int GetCardTapDamageMultiplierLevel(this IAbilityOwner abilityOwner)
    {
        var result = 0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseTapDamage;
            if (_ability != null)
            {
                result += _ability.LeveL;
            }
        }
        return result;
    }
    
    class AnonymousAbilityCardIncreaseTapDamage : PercentAbilityBase, IAbilityCardIncreaseTapDamage
    {
        readonly Func<int> level;
        
        public AnonymousAbilityCardIncreaseTapDamage(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged,
            Func<int> level
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {
            this.level = level;
        }

        public override string ToString()
        {
            return string.Format("CardIncreaseTapDamage +{0:#0}%", PercentValue);
        }        
        
        /// <summary>
        /// Reads through the delegate on every access.
        /// </summary>
        public int LeveL { get { return this.level(); } }        
    }
}
