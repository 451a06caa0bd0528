/*
 * Declares a percentage card ability for Laevateinn cooldown and a query that totals it across an
 * owner's Abilities. Create returns the private implementation typed as the interface, and the
 * query matches on that interface.
 */
using System;
using UniRx;

public interface IAbilityCardLaevateinnCoolDown: IPercentAbility
{
}

public static class AbilityCardLaevateinnCoolDown
{
    public static IAbilityCardLaevateinnCoolDown Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardLaevateinnCoolDown(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Returns the sum over 100, so 12 and 8 give 0.2. The result is 0 when nothing matches.
    /// </summary>
    public static double GetCardLaevateinnCoolDown(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardLaevateinnCoolDown;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    class AnonymousAbilityCardLaevateinnCoolDown : PercentAbilityBase, IAbilityCardLaevateinnCoolDown
    {   
        public AnonymousAbilityCardLaevateinnCoolDown(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        /// <summary>
        /// Displays a whole number: 9.6 prints as +10%.
        /// </summary>
        public override string ToString()
        {
            return string.Format("CardLaevateinnCoolDown +{0:#0}%", PercentValue);
        }
    }
}
