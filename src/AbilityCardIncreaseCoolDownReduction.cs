/*
 * Models a card ability that raises cooldown reduction by a percentage. Create builds it from
 * delegates, and GetCardCoolDownReductionMultiplier gathers all such abilities of one owner into a
 * fractional total.
 */
using System;
using UniRx;

public interface IAbilityCardIncreaseCoolDownReduction: IPercentAbility
{
}

public static class AbilityCardIncreaseCoolDownReduction
{
    public static IAbilityCardIncreaseCoolDownReduction Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardIncreaseCoolDownReduction(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Each match contributes its PercentValue, and the sum is divided by 100 once at the end, so
    /// 5, 5 and 10 give 0.2. No matches yield 0.
    /// </summary>
    public static double GetCardCoolDownReductionMultiplier(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardIncreaseCoolDownReduction;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    /// <summary>
    /// Hands both delegates to the PercentAbilityBase constructor and adds only a display string.
    /// </summary>
    class AnonymousAbilityCardIncreaseCoolDownReduction : PercentAbilityBase, IAbilityCardIncreaseCoolDownReduction
    {   
        public AnonymousAbilityCardIncreaseCoolDownReduction(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        public override string ToString()
        {
            return string.Format("CardIncreaseCoolDownReduction +{0:#0}%", PercentValue);
        }
    }
}
