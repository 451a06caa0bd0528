/*
 * Declares a Lightning Bind cooldown percentage ability and sums it per owner. Create wraps the
 * delegates in a private subclass. GetCardLightningBindCoolDown iterates Abilities, keeps matches
 * by interface and returns their combined percentage as a fraction.
 */
using System;
using UniRx;

public interface IAbilityCardLightningBindCoolDown: IPercentAbility
{
}

public static class AbilityCardLightningBindCoolDown
{
    public static IAbilityCardLightningBindCoolDown Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardLightningBindCoolDown(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Accumulates in a double and divides once, so 3 matches at 10 give 0.3. A null owner throws
    /// on Abilities.
    /// </summary>
    public static double GetCardLightningBindCoolDown(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardLightningBindCoolDown;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    class AnonymousAbilityCardLightningBindCoolDown : PercentAbilityBase, IAbilityCardLightningBindCoolDown
    {   
        public AnonymousAbilityCardLightningBindCoolDown(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        public override string ToString()
        {
            // The #0 format rounds away the decimals, so 4.2 shows as +4%.
            return string.Format("CardLightningBindCoolDown +{0:#0}%", PercentValue);
        }
    }
}
