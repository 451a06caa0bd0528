/*
 * Builds the Laevateinn skill and ties the skill model's cost and Ratio to it. Each level sets a
 * Ratio and prices level + 1, while purchase state picks between the level-1 price and the
 * next-level price.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;


public class SkillLaevateinnTapDamage : SkillAbilityTypeBase
{
    public SkillLaevateinnTapDamage(IDictionary<string, object> source, object context)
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
            // Example: level 0 gives a Ratio of 50, and level 2 gives 110.
            skillModel.Ratio = 50 + (lv * 30);
        }).AddTo(Disposables);

        var cachingDisposables = new CompositeDisposable();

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
                // Disposing the composite after the first purchase leaves the Level subscription
                // as the only thing that updates the price.
                cachingDisposables.Dispose();
            }

            return;
        }).AddTo(cachingDisposables);

        return AbilitySkill.Create(new SkillLaevateinn(skillModel));
    }
}
