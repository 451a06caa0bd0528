/*
 * Declares a percentage ability type and totals it for an owner. Create wraps the value and
 * change-stream delegates in a private PercentAbilityBase subclass, and
 * GetCardFelicelaStellaCoolDown picks the matching entries out of the owner's Abilities and
 * returns their sum as a fraction.
 */
using System;
using UniRx;

public interface IAbilityCardFelicelaStellaCoolDown: IPercentAbility
{
}

public static class AbilityCardFelicelaStellaCoolDown
{
    public static IAbilityCardFelicelaStellaCoolDown Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardFelicelaStellaCoolDown(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Sums PercentValue over the entries that implement the interface, then divides by 100, so 10
    /// and 15 give 0.25. With no matches the result is 0. Null entries fail the as-cast and are
    /// skipped.
    /// </summary>
    public static double GetCardFelicelaStellaCoolDown(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardFelicelaStellaCoolDown;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    class AnonymousAbilityCardFelicelaStellaCoolDown : PercentAbilityBase, IAbilityCardFelicelaStellaCoolDown
    {   
        public AnonymousAbilityCardFelicelaStellaCoolDown(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        public override string ToString()
        {
            return string.Format("CardFelicelaStellaCoolDown +{0:#0}%", PercentValue);
        }
    }
}
