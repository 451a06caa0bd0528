/*
 * Tap-damage skill type with no data of its own. Its ability reads damage from the skill model,
 * and a Level subscription keeps that damage and the next level's cost up to date.
 */
using System.Collections.Generic;
using ScottGarland;
using System;
using UniRx;

public class SkillAbilityTypeTapDamage : SkillAbilityTypeBase
{
    public SkillAbilityTypeTapDamage(IDictionary<string, object> source, object context) {
    }

    public override IAbility ToAbility(SkillModel skillModel) {

        skillModel.Level.Subscribe(lv =>
        {
            skillModel.Damage = CalculatorContainer.NormalTpaDamage(lv);
            // At MaxLevel damage is still updated but Cost keeps its last value; for example, at
            // level 9 with a maximum of 10, the cost for level 10 is set.
            if (lv >= skillModel.SkillType.MaxLevel) {
                return;
            }
            skillModel.Cost = CalculatorContainer.HeroToNextOneLevelCost(skillModel.SkillType.Cost1, lv + 1);
        }).AddTo(Disposables);

        return AbilityTapDamage.Create(() => {
            return skillModel.Damage;
        },
        () => {
            return skillModel.Level.AsUnitObservable();
        });
    }

    public override object Serialize(object context) {
        // Nothing needs saving, so an empty dictionary is written.
        return new Dictionary<string, object>();
    }
}
