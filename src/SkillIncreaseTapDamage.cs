/*
 * Defines a skill-sourced tap damage percentage ability and a query that totals it across an
 * owner's Abilities. Create returns the private implementation through the interface the query
 * matches.
 */
using System;
using UniRx;

public interface ISkillIncreaseTapDamage: IPercentAbility
{
}

public static class SkillIncreaseTapDamage
{
    public static ISkillIncreaseTapDamage Create(
        Func<double> percentValue,
        Func<IObservable<Unit>> abilityChanged
    )
    {
        return new AnonymousSkillIncreaseTapDamage(
            percentValue: percentValue,
            abilityChanged: abilityChanged
        );
    }

    /// <summary>
    /// Scales the percentage sum by 0.01 to get a fraction: 20 and 30 give 0.5, and no matches give
    /// 0.
    /// </summary>
    public static double GetSkillTapDamageMultiplier(this IAbilityOwner abilityOwner)
    {
        var result = 0.0;
        foreach (var ability in abilityOwner.Abilities)
        {
            var _ability = ability as ISkillIncreaseTapDamage;
            if (_ability != null)
            {
                result += _ability.PercentValue;
            }
        }       
        return result * 0.01;
    }
    
    /// <summary>
    /// Passes both delegates to the PercentAbilityBase constructor and adds only ToString.
    /// </summary>
    class AnonymousSkillIncreaseTapDamage : PercentAbilityBase, ISkillIncreaseTapDamage
    {   
        public AnonymousSkillIncreaseTapDamage(
            Func<double> percentValue,
            Func<IObservable<Unit>> abilityChanged
        ) : base(percentValue: percentValue, abilityChanged: abilityChanged)
        {            
        }

        /// <summary>
        /// Rounds to a whole percent, so 8.2 shows as "Skill IncreaseTapDamage +8%".
        /// </summary>
        public override string ToString()
        {
            return string.Format("Skill IncreaseTapDamage +{0:#0}%", PercentValue);
        }
    }
}
