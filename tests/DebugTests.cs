/*
 * Drives the debug overlay by clicking its IMGUI buttons by label, and reads what it drew from
 * Game.Show as gui label and gui button lines. The LightGame tests load that scene and check its
 * self-test, unlockable button, ranking and notifications, gathering log lines through
 * Debug.Logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The debug overlay (clicked through the host's IMGUI input), the debug button, the LightGame scene
// and the logger.
public class DebugTests
{
    // The Main interface hides the overlay when it has loaded; the debug button shows it.
    static void StartWithTheOverlay(string money = "\"gold\":\"0\",\"diamond\":\"10\",\"kakera\":\"0\"")
    {
        // The money text is the body of the money section, with 10 diamonds by default. Callers
        // add sections by closing it with }, and opening another key without its final brace,
        // which the save template supplies, as in the mission_gone_1 start below.
        Game.StartPastTheTutorial(money);
        Game.Run("click DebugButton");
        FrameLoop.Step();
    }

    // Clicks the overlay's buttons one after another, lets it draw once more and shows the screen.
    static string Click(params string[] labels)
    {
        // All labels are clicked first, then one frame step lets the overlay draw their result
        // before the screen is read.
        foreach (var label in labels) Game.Run("click " + label);
        FrameLoop.Step();
        return Game.Show();
    }

    static List<string> Logs(Action action)
    {
        var lines = new List<string>();
        Action<string> add = lines.Add;
        Debug.Logged += add;
        // The finally removes the collector even when an assertion inside action throws, so it
        // never keeps gathering lines after the call.
        try { action(); } finally { Debug.Logged -= add; }
        return lines;
    }

    [Fact]
    public void TheOverlayAddsGoldAndItsPauseButtonStopsAndRestartsTheAutoAttackTimers()
    {
        StartWithTheOverlay();
        Assert.Contains("gui label: Gold: 0", Game.Show());
        Assert.Contains("gui label: Gold: 100", Click("+100"));
        // Activating Lightning Bind directly gives exactly one auto attacker. Its
        // RemainingCooldown holds still for 0.5 s while paused, and the step inside the second
        // Click lets it fall again.
        GameModel.Current.SkillInventory.Items.First(s => s.SkillType.Id == "SkillLightningBind").ActivateSkillAsDryRunnable().Run();
        var attacker = GameModel.Current.AutoAttackerContainer.AutoAttackers.Single();
        Click("Pause/Resume");
        var remaining = attacker.RemainingCooldown;
        FrameLoop.Run(0.5f);
        Assert.Equal(remaining, attacker.RemainingCooldown);
        Click("Pause/Resume");
        Assert.True(attacker.RemainingCooldown < remaining);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TheDrawerTabsShowMembersAndHeroCardsMissionsStatsAndAbilities()
    {
        // With a saved mission that no box has any more.
        StartWithTheOverlay("\"gold\":\"100\",\"diamond\":\"0\",\"kakera\":\"0\"},\"achievement_inventory\":{\"achievements\":[{\"id\":\"mission_gone_1\"}]");
        Assert.Contains("gui label: Hero Lv.1", Game.Show());
        // The +1 (G50) button raises Aoi from level 1 to level 2.
        Assert.Contains("gui label: Aoi Lv.2", Click("+1 (G50)"));
        Assert.Contains("gui label: Cards: 0/18", Click("Cards"));
        Assert.Contains("Tap 10 times] (disabled)", Click("Menu"));
        Assert.Contains("gui label: Play time: 00:00:01", Click("Stats"));
        Assert.Contains("gui label: Skill Lightning Bind", Click("Activity", "Abilities"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void CompletableMissionsCountTheOnesMetAtLoadAndDropWhenCompleted()
    {
        // A tap count of 100 and one rebirth meet two missions at load. Completing one pays 5
        // diamonds (10 to 15) and drops the completable count to 1.
        StartWithTheOverlay("\"diamond\":\"10\"},\"statistics\":{\"tap_count\":100,\"rebirth_count\":1");
        Assert.Contains("gui label: Completable Achievements: 2", Game.Show());
        var shown = Click("Menu", "Complete");
        Assert.Contains("gui label: Completable Achievements: 1", shown);
        Assert.Contains("gui label: Diamond: 15", shown);
    }

    [Fact]
    public void TheRewardInboxCollectsAndTheLoggerPrintsEachRewardApplied()
    {
        StartWithTheOverlay();
        GameModel.Current.RewardInbox.Add(new RewardModel(new RewardGold(new Gold(500))));
        // Click with no labels only steps and shows, letting the overlay list the inbox entry.
        Assert.Contains("gui label: 500 Gold", Click());
        var logs = Logs(() => Assert.Contains("gui label: Gold: 500", Click("Collect")));
        // Exactly one line is logged during Collect: a time stamp to hundredths of a second, the
        // source tag and the reward.
        Assert.Matches(@"^\(\d\d:\d\d:\d\d\.\d\d\) @RewardBase : reward 500 Gold is applied$", Assert.Single(logs));
    }

    [Fact]
    public void TheDebugButtonHidesAndShowsTheOverlay()
    {
        Game.StartPastTheTutorial();
        Assert.DoesNotContain("gui button: Pause/Resume", Game.Show());
        Game.Run("click DebugButton");
        Assert.Contains("gui button: Pause/Resume", Game.Show());
        Game.Run("click DebugButton");
        Assert.DoesNotContain("gui button: Pause/Resume", Game.Show());
    }

    [Fact]
    public void TheMenusBattlefieldSwitchesToTheDailyQuestWithItsFixedTapDamageAndBack()
    {
        StartWithTheOverlay();
        Assert.Contains("gui label: Round 1, Wave 1/11", Click("Menu"));
        Click("Daily Quest");
        FrameLoop.Run(1.5f);
        // The daily enemy has 1000 HP and each tap takes 100. The bar shows ten marks at full HP
        // and nine at 900, one mark per tenth.
        Assert.Contains("gui label: Enemy HP: |||||||||| 1000/1000", Game.Show());
        Assert.Contains("gui label: Enemy HP: ||||||||| 900/1000", Click("Tap"));
        Assert.Contains("gui label: Round 1, Wave 1/11", Click("Main"));
        Assert.True(GameModel.Current.MainBattleCamp.IsActive.Value);
        // A switch away during the half second before the next enemy comes leaves it coming on the way back.
        while (GameModel.Current.Statistics.MonsterDefeatCount.Value == 0) Click("Tap");
        Click("Daily Quest", "Main");
        FrameLoop.Run(1.5f);
        Assert.Contains("gui label: Enemy HP: |||||||||| 10/10", Game.Show());
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    // The LightGame scene, opened as Application.LoadLevel opens it.
    static List<string> LoadLightGame()
    {
        Game.StartPastTheTutorial();
        // Only the scene load and its first step are logged, and these hold the self-test's
        // result.
        return Logs(() => { Game.Run("load LightGame"); FrameLoop.Step(); });
    }

    [Fact]
    public void TheLightGameSceneRunsTheAchievementsSelfTestAndShowsTheUnlockableButtonLockedUntilItsItemIsSet()
    {
        var logs = LoadLightGame();
        Assert.Contains("SUCCESS: All tests passed.", logs);
        Assert.DoesNotContain(logs, l => l.StartsWith("Error"));
        Assert.Contains("LockedButton(Clone)/Label: \"Locked\"", Game.Show("LightGameUnlockableButton"));
        // Setting someItem and loading the scene again turns the button to its unlocked form.
        PlayerPrefs.SetInt("someItem", 1);
        Game.Run("load LightGame");
        FrameLoop.Step();
        Assert.Contains("UnlockedButton(Clone)/Label: \"Unlocked\"", Game.Show("LightGameUnlockableButton"));
    }

    [Fact]
    public void TheRankingKeepsTheBestScoreOverARestart()
    {
        LoadLightGame();
        var ranking = UnityEngine.Object.FindObjectOfType<LightGameRankingDataManager>();
        ranking.SubmitScore(120);
        ranking.SubmitScore(80);
        // 120 stays the best, so 80 did not replace it and 100 is no record. After a reload 100 is
        // still no record, so the best score was kept.
        Assert.False(ranking.IsNewRecord(100));
        Game.Run("load LightGame");
        FrameLoop.Step();
        Assert.False(UnityEngine.Object.FindObjectOfType<LightGameRankingDataManager>().IsNewRecord(100));
    }

    [Fact]
    public void TheNotificationSchedulerSchedulesOnPauseAndCancelsOnResume()
    {
        LoadLightGame();
        var paused = Logs(() => Game.Run("pause"));
        // Pausing schedules a come-back notification an hour out, logged as 3,600 seconds.
        // Resuming cancels all notifications.
        Assert.Contains(paused, l => l.StartsWith("Notification scheduled: [Notification]\ndelayInSeconds: 3,600") && l.EndsWith("LocalizedMessage: Come back"));
        Assert.Contains("All notifications cancelled", Logs(() => Game.Run("resume")));
    }
}
