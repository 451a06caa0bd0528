/*
 * Provides the duration counterpart for Laevateinn: an interface used only as a type tag, a
 * factory over value and change delegates, and an owner extension that sums tagged abilities into
 * a fraction.
 */
using System;
using UniRx;

public interface IAbilityCardLaevateinnDuration: IPercentAbility
{
}

public static class AbilityCardLaevateinnDuration
{
    public static IAbilityCardLaevateinnDuration Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardLaevateinnDuration(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Only entries that implement the interface count. Their PercentValue values add, then divide
    /// by 100, so 30 gives 0.3.
    /// </summary>
    public static double GetCardLaevateinnDuration(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardLaevateinnDuration;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    /// <summary>
    /// Passes both delegates to the PercentAbilityBase constructor; this class only fixes the type
    /// and the display text.
    /// </summary>
    class AnonymousAbilityCardLaevateinnDuration : PercentAbilityBase, IAbilityCardLaevateinnDuration
    {   
        public AnonymousAbilityCardLaevateinnDuration(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        public override string ToString()
        {
            return string.Format("CardLaevateinnDuration +{0:#0}%", PercentValue);
        }
    }
}
