/*
 * Builds the Felicela Stella skill and keeps the skill model's cost and Ratio in step with its
 * level and purchase state. The cost shown is the level-1 cost until the skill is bought, and the
 * next level's cost after that.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;


public class SkillFelicelaStellaTapGold : SkillAbilityTypeBase
{
    public SkillFelicelaStellaTapGold(IDictionary<string, object> source, object context)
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
            // Example: level 0 gives a Ratio of 12, and level 3 gives 30.
            skillModel.Ratio = 6 * (lv + 2);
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
                // After the first purchase this subscription is removed, and later level-ups are
                // priced by the Level subscription alone.
                cachingDisposables.Dispose();
            }

            return;
        }).AddTo(cachingDisposables);


        return AbilitySkill.Create(new SkillFelicelaStella(skillModel));
    }
}
