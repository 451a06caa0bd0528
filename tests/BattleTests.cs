/*
 * Plays the battle as a player would. Each test writes a save, either past the tutorial or with
 * chosen JSON sections. It then drives taps, clicks and spans of frame-loop time, and checks the
 * HUD text from Game.Show and counters in GameModel.Current. Time moves only when a test runs the
 * loop. The FrameLoop.Run spans are what let enemies respawn, coins land and countdowns end before
 * a check.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The battle jobs, each run from a save past the tutorial as a player would.
public class BattleTests
{
    static GameModel Model { get { return GameModel.Current; } }
    static MainBattleCamp Camp { get { return Model.MainBattleCamp; } }

    static string Hud() { return Game.Show("UICurrentBattleState(Clone)"); }

    // Taps until the current enemy dies (at most n taps).
    static void TapUntilKilled(int n = 100)
    {
        // Stops on the first change of the defeat count, so a 10-HP enemy at 1 damage per tap
        // takes ten taps. If n taps bring no kill, it returns quietly and the caller's checks fail
        // instead.
        var kills = Model.Statistics.MonsterDefeatCount.Value;
        for (var i = 0; i < n && Model.Statistics.MonsterDefeatCount.Value == kills; i++) Game.Run("tap");
    }

    // What the host's tap does, at the screen point of that object (the host taps only the centre).
    static void TapAt(Transform target)
    {
        // Enter comes before the tap and exit comes after one frame step. The tap button therefore
        // holds the target's screen point (its world position through the UI camera) while the tap
        // is handled.
        var button = GameObject.Find(Commands.TapTarget);
        var position = (Vector2)GameObject.Find("UI Camera").GetComponent<Camera>().WorldToScreenPoint(target.position);
        var data = new PointerEventData(EventSystem.current) { position = position };
        ExecuteEvents.Send<IPointerEnterHandler>(button, h => h.OnPointerEnter(data));
        Input.Tap(position);
        FrameLoop.Step();
        ExecuteEvents.Send<IPointerExitHandler>(button, h => h.OnPointerExit(data));
    }

    [Fact]
    public void ATapHitsTheEnemyShowsItsDamageAndCountsTheTap()
    {
        Game.StartPastTheTutorial();
        Assert.Contains("EnemyHP: \"10\"", Hud());
        Game.Run("tap");
        Assert.Contains("EnemyHP: \"9\"", Hud());
        Assert.Contains("dialog_tap_damage(Clone): \"1\"", Game.Show());
        Assert.Equal(1, Model.Statistics.TapCount.Value);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ACriticalHitMultipliesTheTapDamagePlaysItsSoundAndIsCounted()
    {
        Game.StartPastTheTutorial();
        // The loop stops at the first critical hit, so exactly one is counted and CurrentTapDamage
        // still holds that hit: ten times the base damage, 1 becoming 10.
        for (var i = 0; i < 300 && Model.Statistics.CriticalHitCount.Value == 0; i++) Game.Run("tap");
        Assert.Equal(1, Model.Statistics.CriticalHitCount.Value);
        Assert.Equal(Model.MainTapAttacker.TapDamage * 10, Model.CurrentAllDamageService.CurrentTapDamage.Value);
        Assert.Contains("dialog_tap_damage(Clone): \"10\"", Game.Show());
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.name.StartsWith("tap_critical"));
    }

    [Fact]
    public void AKillDropsCoinsThatATapPicksUpAtOnceAndTheNextEnemyComes()
    {
        Game.StartPastTheTutorial();
        TapUntilKilled();
        Assert.Equal(1, Model.Statistics.MonsterDefeatCount.Value);
        // After 1.1 s the coin lies on the field and the next 10-HP enemy is in place.
        FrameLoop.Run(1.1f);
        var coin = Object.FindObjectsOfType<CoinUI>().Single();
        Assert.Contains("EnemyHP: \"10\"", Hud());
        TapAt(coin.transform);
        FrameLoop.Run(0.6f);
        Assert.Contains("Gold: \"1\"", Hud());
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void EachKillAdvancesTheWaveAndBeatingTheBossOnWave11RaisesTheStage()
    {
        // One kill on wave 10 of round 5 brings the boss wave, whose HUD swaps the wave counter
        // for the countdown. Beating the 580-HP boss gives round 6, wave 1, an 89-HP enemy and
        // stage_2 scenery.
        Game.StartWith("\"skill_inventory\":{\"skills\":[{\"id\":\"skill_00\",\"level\":50,\"isBuyCompleted\":true}]},"
            + "\"main_battle\":{\"progress\":{\"round\":5,\"wave\":10,\"boss\":false}}");
        Assert.Contains("Wave: \"10 / 10\"", Hud());
        Assert.NotNull(GameObject.Find("stage_1(Clone)"));
        TapUntilKilled();
        FrameLoop.Run(1);
        var hud = Hud();
        Assert.DoesNotContain("Wave:", hud);
        Assert.Contains("BossTimeText", hud);
        Assert.Contains("EnemyHP: \"580\"", hud);
        TapUntilKilled();
        FrameLoop.Run(1.5f);
        hud = Hud();
        Assert.Contains("Stage_1: \"6\"", hud);
        Assert.Contains("Wave: \"1 / 10\"", hud);
        Assert.Contains("EnemyHP: \"89\"", hud);
        Assert.Equal(6, Model.Statistics.StageTotalCount.Value);
        Assert.Null(GameObject.Find("stage_1(Clone)"));
        Assert.NotNull(GameObject.Find("stage_2(Clone)"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TheBossLeavesWhenItsCountdownEndsAndTheLeaveButtonBringsItBack()
    {
        // The 30 s run lets the boss countdown end, which sets Leave and brings a 10-HP enemy.
        // While Leave holds, a kill keeps the wave at 11, and LeaveButton brings the 20-HP boss
        // back.
        Game.StartWith("\"main_battle\":{\"progress\":{\"round\":1,\"wave\":11,\"boss\":false}}");
        Assert.Contains("BossTimeText: \"29.", Hud());
        Assert.Contains("EnemyHP: \"20\"", Hud());
        FrameLoop.Run(30);
        Assert.True(Camp.Progress.Leave);
        Assert.DoesNotContain("BossTimeText", Hud());
        Assert.Contains("EnemyHP: \"10\"", Hud());
        TapUntilKilled();
        FrameLoop.Run(1);
        Assert.Equal(11, Camp.Progress.Wave.Value);
        Game.Run("click LeaveButton");
        FrameLoop.Run(1);
        Assert.False(Camp.Progress.Leave);
        Assert.Contains("BossTimeText: \"29.", Hud());
        Assert.Contains("EnemyHP: \"20\"", Hud());
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void OwnedMembersAttackTheEnemyOnTheirOwn()
    {
        Game.StartWith("\"nerv_member_inventory\":{\"nerv_members\":[{\"id\":\"member_01\",\"level\":1,\"is_completed\":true}]}");
        Assert.Contains("MemberDps: \"5\"", Game.Show());
        FrameLoop.Run(2.5f);
        Assert.Contains("EnemyHP: \"5\"", Hud());
        Assert.Equal(0, Model.Statistics.TapCount.Value);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TapDamageAboveTheEnemysHpLeavesItAtZeroAndKillsItOnce()
    {
        Game.StartWith("\"skill_inventory\":{\"skills\":[{\"id\":\"skill_00\",\"level\":50,\"isBuyCompleted\":true}]}");
        // One tap at level-50 skill_00 overkills the 10-HP enemy. HP shows 0 rather than a
        // negative number, and a further hit returns false and adds no second kill.
        Game.Run("tap");
        Assert.Contains("EnemyHP: \"0\"", Hud());
        Assert.False(Camp.DealDamageToEnemy(1));
        Assert.Equal(1, Model.Statistics.MonsterDefeatCount.Value);
        Assert.Equal(2, Camp.Progress.Wave.Value);
    }

    [Fact]
    public void ReachingStage60PaysTheRoundManaOnceEvenAfterARestart()
    {
        // Beating stage 59's boss in one hit reaches stage 60, whose mana arrives within 4 s. A
        // restart from the same save directory still shows 1 after 3 s, so the payment was saved
        // as made.
        var dir = Game.StartWith("\"main_battle\":{\"progress\":{\"round\":59,\"wave\":11,\"boss\":false}}");
        Assert.True(Camp.DealDamageToEnemy(Camp.EnemyHP.Value));
        FrameLoop.Run(4);
        Assert.Contains("Mana: \"1\"", Hud());
        Game.Start(dir);
        FrameLoop.Run(3);
        Assert.Contains("Mana: \"1\"", Hud());
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }
}
