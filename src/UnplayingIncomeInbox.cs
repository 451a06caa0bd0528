using System;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UniRx;

/// <summary>
/// Gold earned while the game is not played. At log-out the inbox notes the time and the damage per
/// second of the auto attackers then at work; collecting pays, once, the gold that damage earns on the
/// current main stage over the time since (the resume-gold formula, at most 72 hours).
/// </summary>
public class UnplayingIncomeInbox : ChangeObservableModelBase
{
    readonly MainBattleCamp mainBattleCamp;
    readonly AutoAttackerContainer autoAttackerContainer;
    readonly IReactiveProperty<DateTime?> logOutTime;
    readonly IReactiveProperty<BigInteger> damagePerSecond;

    public UnplayingIncomeInbox(IDictionary<string, object> source, MainBattleCamp mainBattleCamp, AutoAttackerContainer autoAttackerContainer)
    {
        this.mainBattleCamp = mainBattleCamp;
        this.autoAttackerContainer = autoAttackerContainer;
        logOutTime = Bind(source, "log_out_time", (DateTime?)null);
        damagePerSecond = Bind(source, "damage_per_second", new BigInteger(0));
    }

    public void OnLogOut()
    {
        damagePerSecond.Value = autoAttackerContainer.AutoAttackers
            .Aggregate(new BigInteger(0), (sum, x) => sum + x.AutoAttackAbility.Damage.Multiply(1.0 / x.AutoAttackAbility.Cooldown));
        logOutTime.Value = DateTime.UtcNow;
    }

    /// <summary>
    /// Fails with NO_INCOME when nothing has been earned; succeeds with the amount of gold.
    /// </summary>
    public IDryRunnable CollectAsDryRunnable()
    {
        return DryRunnable.Create(dryRun =>
        {
            var income = Income();
            if (income <= 0)
                return DryRunResult.Failure("NO_INCOME");
            if (!dryRun)
            {
                new RewardGold(new Gold(income)).Apply();
                logOutTime.Value = null;
            }
            return DryRunResult.Success(income);
        });
    }

    BigInteger Income()
    {
        if (logOutTime.Value == null)
            return 0;
        var round = mainBattleCamp.Progress.Round.Value;
        var monsterHp = CalculatorContainer.MonsterHp(round);
        var seconds = (long)(DateTime.UtcNow - logOutTime.Value.Value).TotalSeconds;
        return CalculatorContainer.GoldWhenResume(0, CalculatorContainer.StageBaseGold(monsterHp, round), monsterHp, seconds, damagePerSecond.Value);
    }
}
