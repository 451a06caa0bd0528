/*
 * Builds the Divine Assassin skill and ties the skill model's cost and Ratio to its level and
 * purchase state. The cost targets level 1 before purchase and level + 1 after.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;


public class SkillDivineAssassinCriticalChance : SkillAbilityTypeBase
{
    public SkillDivineAssassinCriticalChance(IDictionary<string, object> source, object context)
    {
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(SkillModel skillModel)
    {
        var originalCost = skillModel.SkillType.Cost2;

        skillModel.Level.Subscribe(lv =>
        {
            skillModel.Cost = CalculatorContainer.HeroSkillToNextOneLevelCost(skillModel.SkillType.Cost1, originalCost, lv + 1);
            // Example: level 0 gives a Ratio of 15, and level 5 gives 30.
            skillModel.Ratio = 15 + (lv * 3);
        }).AddTo(Disposables);

        var cachingDisposables = new CompositeDisposable();

        // This is subscribed after Level, so for an unbought skill the level-1 cost replaces the
        // cost the level subscription just set.
        skillModel.IsBuyCompleted.Subscribe(c =>
        {
            if (!c)
            {
                skillModel.Cost = CalculatorContainer.HeroSkillToNextOneLevelCost(skillModel.SkillType.Cost1, originalCost, 1);
            }
            else
            {
                var lv = skillModel.Level.Value;
                skillModel.Cost = CalculatorContainer.HeroSkillToNextOneLevelCost(skillModel.SkillType.Cost1, originalCost, lv + 1);
                // Only the first true is handled, because disposing the composite ends this
                // subscription.
                cachingDisposables.Dispose();
            }

            return;
        }).AddTo(cachingDisposables);


        return AbilitySkill.Create(new SkillDivineAssassin(skillModel));
    }
}
