/*
 * Builds the Berserk Chariot skill and keeps the skill model's cost and Ratio in step with its
 * level and purchase state. Until the skill is bought the cost shown is the level-1 cost; after
 * that it is the next level's cost.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;


public class SkillBerserkChariotInceaseDamage : SkillAbilityTypeBase
{
    public SkillBerserkChariotInceaseDamage(IDictionary<string, object> source, object context)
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
            // Example: level 0 gives a Ratio of 60, and level 2 gives 180.
            skillModel.Ratio = 60 * (lv + 1);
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
                // Only the first true is handled. If the skill is already bought at subscribe
                // time, the composite is disposed before AddTo runs, and UniRx then disposes the
                // added subscription at once.
                cachingDisposables.Dispose();
            }

            return;
        }).AddTo(cachingDisposables);


        return AbilitySkill.Create(new SkillBerserkChariot(skillModel));
    }
}
