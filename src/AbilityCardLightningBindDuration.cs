/*
 * Tags and totals Lightning Bind duration bonuses. Abilities made by Create implement the marker
 * interface, and GetCardLightningBindDuration collects every such ability an owner holds into one
 * fractional value.
 */
using System;
using UniRx;

public interface IAbilityCardLightningBindDuration: IPercentAbility
{
}

public static class AbilityCardLightningBindDuration
{
    public static IAbilityCardLightningBindDuration Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardLightningBindDuration(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Dividing by 100 turns a percent into a fraction: 25 and 25 give 0.5, and none gives 0.
    /// </summary>
    public static double GetCardLightningBindDuration(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            // The as-cast returns null for other ability types and for null entries, and the next
            // check skips them.
            var _ability = ability as IAbilityCardLightningBindDuration;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    class AnonymousAbilityCardLightningBindDuration : PercentAbilityBase, IAbilityCardLightningBindDuration
    {   
        public AnonymousAbilityCardLightningBindDuration(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        public override string ToString()
        {
            return string.Format("CardLightningBindDuration +{0:#0}%", PercentValue);
        }
    }
}
