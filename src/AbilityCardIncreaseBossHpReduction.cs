/*
 * Defines a percentage ability for boss HP reduction and a query that totals it across an owner's
 * Abilities. Create returns the private implementation through the interface.
 */
using System;
using UniRx;

public interface IAbilityCardIncreaseBossHpReduction: IPercentAbility
{
}

public static class AbilityCardIncreaseBossHpReduction
{
    public static IAbilityCardIncreaseBossHpReduction Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardIncreaseBossHpReduction(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Unlike the sibling card queries, this one does not divide the result by 100. Abilities at 10
    /// and 15 return 25, so callers receive percentage points, not a fraction.
    /// </summary>
    public static double GetCardHpReductionMultiplier(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseBossHpReduction;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result;
    }
    
    class AnonymousAbilityCardIncreaseBossHpReduction : PercentAbilityBase, IAbilityCardIncreaseBossHpReduction
    {   
        public AnonymousAbilityCardIncreaseBossHpReduction(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        /// <summary>
        /// Shows the percentage rounded to whole points, so 7.3 shows as +7%.
        /// </summary>
        public override string ToString()
        {
            return string.Format("CardIncreaseBossHpReduction +{0:#0}%", PercentValue);
        }
    }
}
