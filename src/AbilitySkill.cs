using System;
using UniRx;

public static class AbilitySkill
{
    /// <summary>
    /// Wraps a skill as an ability. Owners only pick out its Skill; the change stream never emits.
    /// </summary>
    public static IAbilitySkill Create(ISkill skill)
    {
        return new AnonymousAbilitySkill(skill);
    }

    private class AnonymousAbilitySkill : IAbilitySkill
    {
        public AnonymousAbilitySkill(ISkill skill)
        {
            if (skill == null)
            {
                throw new ArgumentNullException("skill");
            }
            Skill = skill;
        }

        public ISkill Skill { get; private set; }

        public IObservable<Unit> AbilityChanged()
        {
            return Observable.Never<Unit>();
        }

        public override string ToString()
        {
            return Skill.ToString();
        }
    }
}
