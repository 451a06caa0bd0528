/*
 * Provides a percentage ability for boss battle time and a multiplier query over an ability owner.
 * The query picks abilities built by Create out of the owner's list by the
 * IAbilityCardIncreaseBossBattleTime interface and sums them.
 */
using System;
using UniRx;

public interface IAbilityCardIncreaseBossBattleTime: IPercentAbility
{
}

public static class AbilityCardIncreaseBossBattleTime
{
    public static IAbilityCardIncreaseBossBattleTime Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardIncreaseBossBattleTime(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Returns the summed percentage as a fraction, not 1 plus it: one ability at 30 gives 0.3, and
    /// none gives 0.
    /// </summary>
    public static double GetCardBattleTimeMultiplier(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseBossBattleTime;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    class AnonymousAbilityCardIncreaseBossBattleTime : PercentAbilityBase, IAbilityCardIncreaseBossBattleTime
    {   
        public AnonymousAbilityCardIncreaseBossBattleTime(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        /// <summary>
        /// Rounds to a whole number for display, so 12.4 prints as "CardIncreaseBossBattleTime
        /// +12%".
        /// </summary>
        public override string ToString()
        {
            return string.Format("CardIncreaseBossBattleTime +{0:#0}%", PercentValue);
        }
    }
}
