/*
 * Implements a timed skill that, while active, registers an auto-attacker dealing a fixed damage
 * figure taken from the player's tap damage. SkillLightningBindAutoAttack.ToAbility wires level
 * and purchase subscriptions that keep cost and Ratio current, then returns the skill. Activation
 * raises a SkillLightningBind flag that the returned timer's callback clears.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class SkillLightningBind : SkillBase
{
    private SkillModel skillModel;

    private float time = 30.0f;

    public SkillLightningBind(SkillModel skillModel, float time)
    {
        this.skillModel = skillModel;
        this.time = time;
    }

    public SkillLightningBind(SkillModel skillModel)
    {
        this.skillModel = skillModel;
        this.time = skillModel.SkillType.ActionTime;
    }

    public SkillLightningBind(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var instance = GameModel.Current;
        // Damage is computed once here, so later tap-damage or level changes leave an activation
        // already running unchanged.
        var atkDamage = BigIntegerExtensions.Multiply(instance.TapDamageService.TapDamage.Value, skillModel.Ratio);
        // Each hit shows the fixed damage in floating text 300 units above the origin at 1.2
        // scale; the second delegate returns 1.0 and the change stream never fires.
        var iAbility = AbilityAutoAttack.Create("auto_attack",
            () =>
            {
                var p = Vector3.zero;
                p.y += 300.0f;
                var text = EventCameraPresenter.Current.dialogViewContainer.CreateBattleTapDamageText(p);
                text.target.text = NumberDigitsController.GainShowNumbers(atkDamage);
                text.transform.localScale *= 1.2f;
                return atkDamage;
            }, () => 1.0f, () => { return Observable.Never<Unit>(); });
        var autoAttackers = new[] { new AutoAttacker(iAbility, instance.MainBattleCamp, instance.PauseController) };
        instance.AutoAttackerContainer.Add(autoAttackers);
        instance.SkillEffectEventService.SkillLightningBind.Value = true;
        // Runs for the base time plus addActionTimer; the callback undoes the registration and the
        // flag, passing the same array instance that was added.
        return new SkillTimer(time + AddActionTimer, delegate
        {
            autoAttackers[0].Dispose();
            instance.AutoAttackerContainer.Remove(autoAttackers);
            instance.SkillEffectEventService.SkillLightningBind.Value = false;
        });
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Skill Lightning Bind";
    }

    public override string GetActivateDescription(bool ratio = false)
    {
        var format = Localization.Current.Get("SkillLightningBind.activate.description");
        return string.Format(format, (int)skillModel.Ratio);
    }

    private float AddActionTimer
    {
        get { return (float)skillModel.addActionTimer; }
    }
}

public class SkillLightningBindAutoAttack : SkillAbilityTypeBase
{
    public SkillLightningBindAutoAttack(IDictionary<string, object> source, object context)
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
            // Ratio grows by 3 per level from 4: level 0 gives 4, level 2 gives 10.
            skillModel.Ratio = 4d + (lv * 3);
        }).AddTo(Disposables);

        var disposable = new CompositeDisposable();
        // Before purchase the cost is the level-1 price; once bought it uses level + 1 and this
        // subscription disposes itself. If the first notification is already true, AddTo then
        // disposes it on the already-disposed composite.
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
        return AbilitySkill.Create(new SkillLightningBind(skillModel));
    }
}
