/*
 * Defines a skill-sourced critical chance ability, kept apart from the card one by its own
 * interface. It has a factory over delegates, a constant-value overload, and an owner query that
 * sums matching percentages into a fraction.
 */
using System;
using UniRx;

public interface ISkillIncreaseCriticalChance: IPercentAbility
{
}

public static class SkillIncreaseCriticalChance
{
    public static ISkillIncreaseCriticalChance Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousSkillIncreaseCriticalChance(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Wraps the fixed number in a closure and pairs it with Observable.Never, so this ability
    /// never raises a change notification.
    /// </summary>
    public static ISkillIncreaseCriticalChance Create(
        double percentValue
    )
    {
        return Create(
            () => percentValue,
            () => Observable.Never<Unit>()
        );
    }

    /// <summary>
    /// Counts only ISkillIncreaseCriticalChance entries, so card critical chance abilities are left
    /// out. Values of 5 and 10 give 0.15.
    /// </summary>
    public static double GetSkillCriticalChance(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as ISkillIncreaseCriticalChance;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result / 100;
    }
    
    class AnonymousSkillIncreaseCriticalChance : PercentAbilityBase, ISkillIncreaseCriticalChance
    {   
        public AnonymousSkillIncreaseCriticalChance(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        public override string ToString()
        {
            return string.Format("Skill Critical chance +{0:#0}%", PercentValue);
        }
    }
}
