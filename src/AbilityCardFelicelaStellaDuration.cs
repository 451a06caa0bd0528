/*
 * Declares the duration counterpart of this percentage card ability. Create hides the
 * implementation behind the interface, and the owner extension method finds instances of it among
 * Abilities and folds their percentages into one fraction.
 */
using System;
using UniRx;

public interface IAbilityCardFelicelaStellaDuration: IPercentAbility
{
}

public static class AbilityCardFelicelaStellaDuration
{
    public static IAbilityCardFelicelaStellaDuration Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousAbilityCardFelicelaStellaDuration(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// The as-cast keeps only this ability kind. Values add linearly before the single division, so
    /// 20 + 5 = 25 becomes 0.25. A null owner throws when Abilities is read.
    /// </summary>
    public static double GetCardFelicelaStellaDuration(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as IAbilityCardFelicelaStellaDuration;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    class AnonymousAbilityCardFelicelaStellaDuration : PercentAbilityBase, IAbilityCardFelicelaStellaDuration
    {   
        public AnonymousAbilityCardFelicelaStellaDuration(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        public override string ToString()
        {
            return string.Format("CardFelicelaStellaDuration +{0:#0}%", PercentValue);
        }
    }
}
