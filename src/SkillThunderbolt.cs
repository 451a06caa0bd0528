/*
 * Implements an instant strike skill: the ability type keeps the skill model's cost and Ratio tied
 * to its level, and Activate deals tap damage scaled by Ratio once, shows the number and a
 * two-stage light effect, then returns an empty timer.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class SkillThunderboldStrike : SkillAbilityTypeBase
{
    public SkillThunderboldStrike(IDictionary<string, object> source, object context)
    {
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override IAbility ToAbility(SkillModel skillModel)
    {
        var cost2 = skillModel.SkillType.Cost2;
        skillModel.Level.Subscribe(lv =>
        {
            skillModel.Cost = CalculatorContainer.HeroSkillToNextOneLevelCost(skillModel.SkillType.Cost1, cost2, lv + 1);
            // Ratio is 70 times level + 1: level 0 gives 70, level 3 gives 280.
            skillModel.Ratio = 70 * (lv + 1);
        }).AddTo(Disposables);

        var disposable = new CompositeDisposable();
        // Before purchase the cost is for level 1; once bought it uses level + 1 and this
        // subscription disposes itself, leaving the level subscription to update cost.
        skillModel.IsBuyCompleted.Subscribe(c =>
        {
            if (!c)
            {
                skillModel.Cost = CalculatorContainer.HeroSkillToNextOneLevelCost(skillModel.SkillType.Cost1, cost2, 1);
            }
            else
            {
                var level = skillModel.Level.Value;
                skillModel.Cost = CalculatorContainer.HeroSkillToNextOneLevelCost(skillModel.SkillType.Cost1, cost2, level + 1);
                disposable.Dispose();
            }
        }).AddTo(disposable);
        return AbilitySkill.Create(new SkillThunderbolt(skillModel));
    }
}

public class SkillThunderbolt : SkillBase
{
    private SkillModel skillModel;

    public SkillThunderbolt(SkillModel skillModel, float time = 0.0f)
    {
        this.skillModel = skillModel;
    }

    public SkillThunderbolt(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        // Damage comes from the current tap damage and Ratio at activation and is dealt to the
        // enemy in a single call.
        var atkDamage = BigIntegerExtensions.Multiply(GameModel.Current.TapDamageService.TapDamage.Value, skillModel.Ratio);
        GameModel.Current.MainBattleCamp.DealDamageToEnemy(atkDamage);
        var p = Vector3.zero;
        p.y += 200.0f;
        var text = EventCameraPresenter.Current.dialogViewContainer.CreateBattleTapDamageText(p);
        text.target.text = NumberDigitsController.GainShowNumbers(atkDamage);
        text.transform.localScale *= 1.4f;
        GameModel.Current.SkillEffectEventService.SkillThunderbolt.OnNext(Unit.Default);
        var fadeInOut = EventCameraPresenter.Current.dialogViewContainer.CreateSkillThunderboltLight();
        fadeInOut.waitTimer = 0.0f;
        fadeInOut.fadeSpeed = 10.0f;
        fadeInOut.color = new Color(0.05f, 0.8f, 1.00f, 1.0f);
        // The second fade is created only when the first one's callback runs; its own callback
        // then drops fadeSpeed from 2.5 to 0.5.
        fadeInOut.Refresh(delegate
        {
            var thunderboltLight = EventCameraPresenter.Current.dialogViewContainer.CreateFadeInOut();
            thunderboltLight.waitTimer = 0.0f;
            thunderboltLight.fadeSpeed = 2.5f;
            thunderboltLight.colorAlpha = 0.3f;
            thunderboltLight.Refresh(delegate
            {
                thunderboltLight.fadeSpeed = 0.5f;
            });
        });
        SoundContainer.Instance.GetEventEffect("skill_thunderbolt");
        // The effect is instant, so an empty timer is returned rather than one with a duration.
        return SkillTimer.Empty;
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Skill Thunderbolt";
    }

    public override string GetActivateDescription(bool ratio = false)
    {
        var format = Localization.Current.Get("SkillThunderbolt.activate.description");
        return string.Format(format, (int)skillModel.Ratio);
    }
}
