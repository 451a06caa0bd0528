/*
 * Turns percent bonuses held in reactive properties into the cooldown and extra active time of six
 * skills. The constructor looks up each skill model by type id, captures its base CoolDown and
 * subscribes to its properties. A cooldown percent rewrites coolDownTimer from the base, and a
 * duration percent rewrites addActionTimer, which the skill classes add to their timer length on
 * Activate. Other code writes the public properties, and the models read the results.
 * SkillCoolDownTimerReset separately shifts the remaining time of running cooldowns.
 */
using System.Linq;
using ScottGarland;
using UniRx;

public class SkillCooldownService : DisposableBase
{
    private SkillInventory skillInventory;
    private IAbilityOwner abilityOwner;
    /// <summary>
    /// Cooldown properties hold a percent cut, e.g. 20 for 20 percent; Thunderbolt has no duration
    /// property.
    /// </summary>
    public ReactiveProperty<double> thunderboltCooldown = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> lightningBindCooldown = new ReactiveProperty<double>(0);
    /// <summary>
    /// Duration properties hold a percent of a fixed 30 seconds, which is added to the active time.
    /// </summary>
    public ReactiveProperty<double> lightningBindDuration = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> divineAssassinCooldown = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> divineAssassinDuration = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> laevateinnCooldown = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> laevateinnDuration = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> berserkChariotCooldown = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> berserkChariotDuration = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> felicelaStellaCooldown = new ReactiveProperty<double>(0);
    public ReactiveProperty<double> felicelaStellaDuration = new ReactiveProperty<double>(0);
    /// <summary>
    /// Kept in a field, unlike the other models, so GetFeliceLaStella can return it.
    /// </summary>
    private SkillModel skillModel_felicelastella;

    public SkillCooldownService(IAbilityOwner abilityOwner, SkillInventory skillInventory)
    {
        this.skillInventory = skillInventory;
        this.abilityOwner = abilityOwner;

        // Runs once, so the subscriptions last as long as this service's Disposables.
        SkillTimerReset();
    }

    private void SkillTimerReset()
    {
        // Each model's base CoolDown is captured once, so every new percent applies to the base
        // and cuts never compound.
        var skillModel_thunderbolt = skillInventory.Items.FirstOrDefault(x => x.SkillType.Id == "SkillThunderbolt");
        var cooldown_thunderbolt = skillModel_thunderbolt.SkillType.CoolDown;

        thunderboltCooldown.Subscribe(cooldown =>
        {

            // Zero is skipped, including the 0 each property emits on subscribe, and coolDownTimer
            // keeps its last value.
            if (cooldown == 0)
                return;
            else
            {
                var cooldownShortRatio = cooldown * 0.01;
                // Example: a base of 100 and a cooldown of 20 give 100 × (1 − 0.2) = 80.
                skillModel_thunderbolt.coolDownTimer = cooldown_thunderbolt * (1 - cooldownShortRatio);
            }
        }).AddTo(Disposables);

        var skillModel_lightningBind = skillInventory.Items.FirstOrDefault(x => x.SkillType.Id == "SkillLightningBind");
        var cooldown_lightningBind = skillModel_lightningBind.SkillType.CoolDown;

        lightningBindCooldown.Subscribe(cooldown =>
        {
            if (cooldown == 0)
                return;
            else
            {
                var cooldownShortRatio = cooldown * 0.01;
                skillModel_lightningBind.coolDownTimer = cooldown_lightningBind * (1 - cooldownShortRatio);
            }
        }).AddTo(Disposables);

        lightningBindDuration.Subscribe(duration =>
        {
            if (duration == 0)
                return;
            else
            {
                var durationExtendRatio = duration * 0.01;
                // Example: a duration of 50 gives 30 × 0.5 = 15 extra seconds, which
                // AddActionTimer reads on the next activation.
                skillModel_lightningBind.addActionTimer = 30 * durationExtendRatio;
            }
        }).AddTo(Disposables);

        var skillModel_divineAssassin = skillInventory.Items.FirstOrDefault(x => x.SkillType.Id == "SkillDivineAssassin");
        var cooldown_divineAssassin = skillModel_divineAssassin.SkillType.CoolDown;

        divineAssassinCooldown.Subscribe(cooldown =>
        {
            if (cooldown == 0)
                return;
            else
            {
                var cooldownShortRatio = cooldown * 0.01;
                skillModel_divineAssassin.coolDownTimer = cooldown_divineAssassin * (1 - cooldownShortRatio);
            }
        }).AddTo(Disposables);

        divineAssassinDuration.Subscribe(duration =>
        {
            if (duration == 0)
                return;
            else
            {
                var durationExtendRatio = duration * 0.01;
                skillModel_divineAssassin.addActionTimer = 30 * durationExtendRatio;
            }
        }).AddTo(Disposables);

        var skillModel_laevateinn = skillInventory.Items.FirstOrDefault(x => x.SkillType.Id == "SkillLaevateinn");
        var cooldown_laevateinn = skillModel_laevateinn.SkillType.CoolDown;

        laevateinnCooldown.Subscribe(cooldown =>
        {
            if (cooldown == 0)
                return;
            else
            {
                var cooldownShortRatio = cooldown * 0.01;
                skillModel_laevateinn.coolDownTimer = cooldown_laevateinn * (1 - cooldownShortRatio);
            }
        }).AddTo(Disposables);

        laevateinnDuration.Subscribe(duration =>
        {
            if (duration == 0)
                return;
            else
            {
                var durationExtendRatio = duration * 0.01;
                skillModel_laevateinn.addActionTimer = 30 * durationExtendRatio;
            }
        }).AddTo(Disposables);


        var skillModel_berserkchariot = skillInventory.Items.FirstOrDefault(x => x.SkillType.Id == "SkillBerserkChariot");
        var cooldown_berserkchariot = skillModel_berserkchariot.SkillType.CoolDown;


        berserkChariotCooldown.Subscribe(cooldown =>
        {
            if (cooldown == 0)
                return;
            else
            {
                var cooldownShortRatio = cooldown * 0.01;
                skillModel_berserkchariot.coolDownTimer = cooldown_berserkchariot * (1 - cooldownShortRatio);
            }
        }).AddTo(Disposables);

        berserkChariotDuration.Subscribe(duration =>
        {
            if (duration == 0)
                return;
            else
            {
                var durationExtendRatio = duration * 0.01;
                skillModel_berserkchariot.addActionTimer = 30 * durationExtendRatio;
            }
        }).AddTo(Disposables);

        // Stored in the field rather than a local, so GetFeliceLaStella can skip the search.
        skillModel_felicelastella = skillInventory.Items.FirstOrDefault(x => x.SkillType.Id == "SkillFelicelaStella");
        var cooldown_felicelastella = skillModel_felicelastella.SkillType.CoolDown;

        felicelaStellaCooldown.Subscribe(cooldown =>
        {
            if (cooldown == 0)
                return;
            else
            {
                var cooldownShortRatio = cooldown * 0.01;
                skillModel_felicelastella.coolDownTimer = cooldown_felicelastella * (1 - cooldownShortRatio);
            }
        }).AddTo(Disposables);

        felicelaStellaDuration.Subscribe(duration =>
        {
            if (duration == 0)
                return;
            else
            {
                var durationExtendRatio = duration * 0.01;
                skillModel_felicelastella.addActionTimer = 30 * durationExtendRatio;
            }
        }).AddTo(Disposables);
    }

    /// <summary>
    /// Returns the cached model, and searches the inventory again only while the cache is null.
    /// </summary>
    public SkillModel GetFeliceLaStella()
    {
        if (skillModel_felicelastella != null)
            return skillModel_felicelastella;

        return skillModel_felicelastella = skillInventory.Items.FirstOrDefault(x => x.SkillType.Id == "SkillFelicelaStella");
    }

    /// <summary>
    /// Moves each running cooldown of a bought skill forward by cooldTime, e.g. 40 seconds left and
    /// a cooldTime of 10 set ResetTimeRemaining to 30. Skills that are not bought or have no cool
    /// timer are skipped.
    /// </summary>
    public void SkillCoolDownTimerReset(float cooldTime)
    {
        skillInventory.Items.ForEach(x =>
        {
            if (x.IsBuyCompleted.Value && x.CoolTimerContReactive != null)
            {
                var resumeCoolTime = x.CoolTimerContReactive.TimeRemaining - cooldTime;
                x.CoolTimerContReactive.ResetTimeRemaining = resumeCoolTime;
            }
        });
    }
}
