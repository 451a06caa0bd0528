/*
 * Provides a Thunderbolt cooldown percentage ability and its per-owner total. Create returns the
 * private implementation as the interface, and the extension method sums PercentValue over
 * matching Abilities and divides by 100.
 */
using System;
using UniRx;

public interface IAbilityCardThunderboltCoolDown: IPercentAbility
{
}

public static class AbilityCardThunderboltCoolDown
{
    public static IAbilityCardThunderboltCoolDown Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardThunderboltCoolDown(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Abilities at 15 and 10 yield 0.25, and an empty list yields 0.
    /// </summary>
    public static double GetCardThunderboltCoolDown(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardThunderboltCoolDown;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    class AnonymousAbilityCardThunderboltCoolDown : PercentAbilityBase, IAbilityCardThunderboltCoolDown
    {   
        public AnonymousAbilityCardThunderboltCoolDown(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        /// <summary>
        /// Used for display only; it shows the percentage rounded to an integer, such as
        /// "CardThunderboltCoolDown +15%".
        /// </summary>
        public override string ToString()
        {
            return string.Format("CardThunderboltCoolDown +{0:#0}%", PercentValue);
        }
    }
}
