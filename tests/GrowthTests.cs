/*
 * Drives the growth screens end to end. Each test writes a save with a chosen gold amount, stage
 * and extra sections through Game, then clicks tabs and buttons by their scene names. It then
 * checks model values such as levels, gold, damage and cooldowns against the text the screen
 * shows. Skills are fired from the bar with Activate, whose cut-in skip and one-second wait the
 * skill tests rely on before they measure anything. Most game-driving tests end by asserting that
 * the frame loop raised no exception.
 */
using System;
using System.Linq;
using ScottGarland;
using UnityEngine;
using Xunit;

// Growth: the tap attack and skill rows, the members, skill activation and cooldowns.
public class GrowthTests
{
    static GameModel M { get { return GameModel.Current; } }
    static BigInteger Gold { get { return M.MoneyInventory.GoldWallet.Value; } }

    /// <summary>
    /// Extra save text appended after the money section, so it starts with a comma; it keeps the
    /// tap attack at level 5 and marks the six other skills as bought, which the skill tests then
    /// press as SkillButton#1 to #6.
    /// </summary>
    const string AllSkills = ",\"skill_inventory\":{\"skills\":[{\"id\":\"skill_00\",\"level\":5,\"isBuyCompleted\":true},"
        + "{\"id\":\"SkillThunderbolt\",\"isBuyCompleted\":true},{\"id\":\"SkillLightningBind\",\"isBuyCompleted\":true},"
        + "{\"id\":\"SkillDivineAssassin\",\"isBuyCompleted\":true},{\"id\":\"SkillLaevateinn\",\"isBuyCompleted\":true},"
        + "{\"id\":\"SkillBerserkChariot\",\"isBuyCompleted\":true},{\"id\":\"SkillFelicelaStella\",\"isBuyCompleted\":true}]}";

    // A save past the tutorial with that gold at that stage (and wave), plus more of the save's keys.
    static string Start(string gold, int round, string more = "", int wave = 1)
    {
        // The gold string closes the money object itself, and the closing brace that
        // StartPastTheTutorial adds ends main_battle instead; for gold "4", round 1 and no more,
        // the section reads
        // "money_inventory":{"gold":"4"},"main_battle":{"progress":{"round":1,"wave":1}}, with no
        // diamond or kakera key in the money object.
        return Game.StartPastTheTutorial("\"gold\":\"" + gold + "\"}" + more + ",\"main_battle\":{\"progress\":{\"round\":" + round + ",\"wave\":" + wave + "}");
    }

    // The lines of the list row whose name is shown as that text, on the screen shown.
    static string Row(string screen, string name)
    {
        var shown = Game.Show(screen);
        // A row is found by its Name line and runs up to the next object's Name line, or to the
        // end of the text for the last one, so it holds everything shown from its own name to the
        // following name.
        var start = shown.IndexOf("Name: \"" + name + "\"");
        var end = shown.IndexOf("Name: \"", start + 1);
        return shown.Substring(start, (end < 0 ? shown.Length : end) - start);
    }

    /// <summary>
    /// First throws when no item has the id, so a wrong id fails the test at once instead of
    /// yielding null.
    /// </summary>
    static SkillModel Skill(string id) { return M.SkillInventory.Items.First(s => s.SkillType.Id == id); }
    static NervMemberModel Member(string id) { return M.NervMemberInventory.Items.First(s => s.NervMemberType.Id == id); }

    [Fact]
    public void TheTapAttackRowLevelsByOneTenAndAHundredForTheCostsItShowsAndTheHeroFollows()
    {
        Start("1000000", 1);
        var tap = Skill("skill_00");
        Game.Run("click Tab(Clone)#1");
        // Each pair is the button clicked and the level expected afterwards: five single clicks
        // take level 1 to 6, LevelUp10 adds ten (16) and LevelUp100 a hundred (116).
        foreach (var (click, level) in new[] { ("Button", 2), ("Button", 3), ("Button", 4), ("Button", 5), ("Button", 6), ("LevelUp10", 16), ("LevelUp100", 116) })
        {
            var gold = Gold;
            // The single-level price comes from the model, and the multi-level prices from each
            // button's own BigIntCost, so every button is checked against the price it holds
            // itself.
            var cost = click == "Button" ? tap.Cost : GameObject.Find(click).GetComponent<ButtonSecondLevelUp>().BigIntCost.Value;
            Assert.Contains("Cost: \"" + NumberDigitsController.GainShowNumbers(cost) + "\"", Game.Show(click));
            Game.Run("click " + click);
            // Gold must fall by exactly the price read before the click, and the hero's level must
            // follow the tap attack's level step for step.
            Assert.Equal(gold - cost, Gold);
            Assert.Equal(level, tap.Level.Value);
            Assert.Equal(level, M.HeroInventory.Items.First().Level.Value);
        }
        Assert.Contains("TapDamage: \"" + NumberDigitsController.GainShowNumbers(M.MainTapAttacker.TapDamage) + "\"", Game.Show("playerScreen(Clone)"));
        // The earlier check compares formatted text only; this one confirms that the 116 levels
        // raised the value itself.
        Assert.True(M.MainTapAttacker.TapDamage > 1000);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void WithoutTheGoldTheButtonsAreDisabledAndAClickBuysNothing()
    {
        // Four gold is below every price on these screens, so each purchase below is expected to
        // fail and leave gold at 4.
        Start("4", 1);
        Game.Run("click Tab(Clone)#1");
        Assert.Contains("Button [click] (disabled)", Row("playerScreen(Clone)", "Tap attack"));
        // The clicks on disabled buttons are repeated, and the level, the member purchase and the
        // gold are checked only after all of them.
        for (var i = 0; i < 5; i++) Game.Run("click Button");
        Assert.Contains("LevelUp10 [click] (disabled)", Game.Show("SkillItem(Clone)"));
        Game.Run("click LevelUp10");
        Game.Run("click Tab(Clone)#2");
        Assert.Contains("Button [click] (disabled)", Row("memberScreen(Clone)", "Aoi"));
        Game.Run("click Button");
        Assert.Equal(1, Skill("skill_00").Level.Value);
        Assert.False(Member("member_01").IsBuyCompleted.Value);
        Assert.Equal(new BigInteger(4), Gold);
        // Buying through the model directly gives the same refusal, with NOT_ENOUGH_GOLD as its
        // reason.
        Assert.Equal("NOT_ENOUGH_GOLD", Skill("skill_00").LevelUpAsBuyable().Buy(M.MoneyInventory.GoldWallet, true).FailureReason);
        // Gold that comes in (here the debug overlay's) enables the ten-level button at its unchanged cost.
        Game.Run("click Tab(Clone)#1");
        Game.Run("click DebugButton");
        FrameLoop.Step();
        Game.Run("click +100");
        var shown = Game.Show("SkillItem(Clone)");
        // Both checks are needed: the label must still be there, and it must no longer be marked
        // disabled.
        Assert.Contains("LevelUp10 [click]", shown);
        Assert.DoesNotContain("LevelUp10 [click] (disabled)", shown);
    }

    [Fact]
    public void ASkillRowShowsItsUnlockUntilItsStageThenIsBoughtAndLevelledAndRebirthComesFree()
    {
        // Stage 2's boss, and a tap that beats it.
        Start("100000", 2, ",\"skill_inventory\":{\"skills\":[{\"id\":\"skill_00\",\"level\":100,\"isBuyCompleted\":true}]}", 11);
        // Before any skill besides the tap attack is bought, the skill bar shows no skill button.
        Assert.DoesNotContain("SkillButton", Game.Show("SkillBar"));
        Game.Run("click Tab(Clone)#1");
        // At stage 2 Thunderbolt, which needs stage 3, shows Locked, names its stage in the Dps
        // field and has its button disabled.
        var row = Row("playerScreen(Clone)", "Thunderbolt");
        Assert.Contains("Description: \"Locked\"", row);
        Assert.Contains("Dps: \"Stage 3\"", row);
        Assert.Contains("Button [click] (disabled)", row);
        Game.Run("click Tab(Clone)#1");
        // One tap at level 100 is expected to beat the wave-11 boss, and a second of waiting moves
        // the battle to round 3, which marks the tab NEW!.
        Game.Run("tap");
        Game.Run("wait 1");
        Assert.Equal(3, M.MainBattleCamp.Progress.Round.Value);
        Assert.Contains("New: \"NEW!\"", Game.Show("Tab(Clone)"));

        Game.Run("click Tab(Clone)#1");
        Assert.Contains("Description: \"Unlock\"", Row("playerScreen(Clone)", "Thunderbolt"));
        // At stage 3 the second row's button unlocks Thunderbolt for 100 gold; its next price
        // shows as 1.00K, so the following click levels it to 2 and leaves 100000 − 1100.
        Game.Run("click Button#2");
        Assert.Equal(new BigInteger(100000 - 100), Gold);
        Assert.True(Skill("SkillThunderbolt").IsBuyCompleted.Value);
        Assert.Contains("Cost: \"1.00K\"", Row("playerScreen(Clone)", "Thunderbolt"));
        Game.Run("click Button#2");
        Assert.Equal(2, Skill("SkillThunderbolt").Level.Value);
        Assert.Equal(new BigInteger(100000 - 100 - 1000), Gold);
        Game.Run("click Tab(Clone)#1");
        Assert.Contains("SkillButton [click]", Game.Show("SkillBar"));

        // On a new start at stage 50 with no gold, skill_07 is expected to be already bought, and
        // the Rebirth row is expected enabled with no stage requirement shown.
        Start("0", 50);
        Assert.True(Skill("skill_07").IsBuyCompleted.Value);
        Game.Run("click Tab(Clone)#1");
        row = Row("playerScreen(Clone)", "Rebirth");
        Assert.DoesNotContain("(disabled)", row);
        Assert.DoesNotContain("Stage 50", row);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TheNextMemberIsRevealedHiredAndLevelledAndItsSkillUnlocksAtItsLevel()
    {
        // At stage 2 with plenty of gold, Mio's row names member_02 as its requirement and Kai is
        // not listed yet.
        Start("1000000", 2);
        Game.Run("click Tab(Clone)#2");
        Assert.Contains("Dps: \"Own NERV member member_02\"", Row("memberScreen(Clone)", "Mio"));
        Assert.DoesNotContain("Kai", Game.Show("memberScreen(Clone)"));
        // The second row's button hires member_02 at level 1; five more clicks make 6 and
        // LevelUp10 makes 16.
        Game.Run("click Button#2");
        var ren = Member("member_02");
        Assert.True(ren.IsBuyCompleted.Value);
        for (var i = 0; i < 5; i++) Game.Run("click Button#2");
        Game.Run("click LevelUp10");
        Assert.Equal(16, ren.Level.Value);
        // At level 16 the member ability total is expected to be 10.0.
        Assert.Equal(10.0, M.AbilityLogicService.memberAbilityAllDamage.Value);
        Assert.Contains("MemberDps: \"" + NumberDigitsController.GainShowNumbers(ren.Damage) + "\"", Game.Show("memberScreen(Clone)"));
        // Once member_02 is owned, Mio's row becomes a hire offer and Kai appears with chara_01 as
        // its requirement.
        Assert.Contains("Button/LevelUpLabel: \"+80 DPS\nHire\"", Row("memberScreen(Clone)", "Mio"));
        Assert.Contains("Own NERV member chara_01", Row("memberScreen(Clone)", "Kai"));

        // At level 16 the member dialog is expected to list the Lv.25 entry but not the Lv.10 one.
        Game.Run("click Body#2");
        var dialog = Game.Show("dialog_member(Clone)");
        Assert.Contains("Level: \"16\"", dialog);
        Assert.DoesNotContain("Lv.10", dialog);
        Assert.Contains("Lv.25", dialog);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void AnUncappedSkillJumpsToTheLevelAskedForAtTheCostGiven()
    {
        Start("1000", 1);
        // The skill type is built straight from JSON with max_level -1, so no level cap stops the
        // jump; LevelUpAsBuyableToNum(11, 100) goes from level 1 to 11 for the flat 100 given,
        // leaving 1000 − 100 = 900 gold.
        var type = new SkillType((System.Collections.Generic.IDictionary<string, object>)MiniJSON.Json.Deserialize(
            "{\"id\":\"uncapped\",\"icon\":\"skill_00\",\"maskedicon\":\"skill_00_mask\",\"cooldown\":0,\"actiontime\":0.0,\"cost1\":5,\"cost2\":1,\"max_level\":-1}"));
        var skill = new SkillModel(type, 1);
        Assert.True(skill.LevelUpAsBuyableToNum(11, 100).Buy(M.MoneyInventory.GoldWallet, false).IsSuccessful);
        Assert.Equal(11, skill.Level.Value);
        Assert.Equal(new BigInteger(900), Gold);
    }

    [Fact]
    public void AMemberLevelSpanThatCrossesFiveHundredCostsCost1UpToItAndCost2Past()
    {
        // Five single clicks take the member from 490 to 495, so LevelUp10 spans 496 to 505; Cost1
        // prices the levels up to 500 and Cost2 those from 501, and the button's price must equal
        // the two sums added.
        Start("1000000000000000000000", 1, ",\"nerv_member_inventory\":{\"nerv_members\":[{\"id\":\"member_01\",\"level\":490,\"is_completed\":true}]}");
        var aoi = Member("member_01");
        Game.Run("click Tab(Clone)#2");
        for (var i = 0; i < 5; i++) Game.Run("click Button");
        var cost1 = aoi.NervMemberType.Cost1;
        var cost2 = aoi.NervMemberType.Cost2;
        var ten = CalculatorContainer.MemberToLevelCost(cost1, 496, 500) + CalculatorContainer.MemberToLevelCost(cost2, 501, 505);
        Assert.Equal(ten, GameObject.Find("LevelUp10").GetComponent<ButtonSecondLevelUp>().BigIntCost.Value);
        var gold = Gold;
        Game.Run("click LevelUp10");
        Assert.Equal(505, aoi.Level.Value);
        Assert.Equal(gold - ten, Gold);
        // After the jump, the single-level price for 506 is computed with Cost2.
        Assert.Equal(CalculatorContainer.MemberToNextOneLevelCost(cost2, 506), aoi.Cost);
    }

    // Presses the skill's button on the bar, skips its cut-in with a tap, and lets it fade out.
    static void Activate(int bar)
    {
        // The cut-in's Root must be active right after the press; the foreground click skips it,
        // and the one-second wait lets it close before the caller measures.
        Game.Run("click SkillButton#" + bar);
        Assert.True(GameObject.Find("Cutin").transform.Find("Root").gameObject.activeSelf);
        Game.Run("click foreground");
        Game.Run("wait 1");
    }

    [Fact]
    public void ThunderboltStrikesAtOnceLightningBindOverItsDurationAndABusySkillCannotBeActivated()
    {
        Start("0", 15, AllSkills);
        var hp = M.MainBattleCamp.EnemyHP.Value;
        Activate(1);
        // Thunderbolt takes 140 times the tap damage from the enemy at once, with no waiting.
        Assert.Equal(hp - M.MainTapAttacker.TapDamage * 140, M.MainBattleCamp.EnemyHP.Value);
        Assert.Contains("Timer: \"Cooldown", Game.Show("SkillItem(Clone)"));

        Activate(2);
        hp = M.MainBattleCamp.EnemyHP.Value;
        // Lightning Bind hits for seven tap damages per second: over five seconds of waiting, HP
        // falls by TapDamage × 7 × 5.
        Game.Run("wait 5");
        Assert.Equal(hp - M.MainTapAttacker.TapDamage * 7 * 5, M.MainBattleCamp.EnemyHP.Value);
        // While the bind runs, its own dry-run activation fails with ACTIVE, and clicking either
        // bar button opens no cut-in, because Thunderbolt is still in COOLDOWN.
        Assert.Equal("ACTIVE", Skill("SkillLightningBind").ActivateSkillAsDryRunnable().Run(true).FailureReason);
        Game.Run("click SkillButton#2");
        Game.Run("click SkillButton#1");
        Assert.False(GameObject.Find("Cutin").transform.Find("Root").gameObject.activeSelf);
        Assert.Equal("COOLDOWN", Skill("SkillThunderbolt").ActivateSkillAsDryRunnable().Run(true).FailureReason);

        // After 30 more seconds the bind has ended, so two further seconds leave HP unchanged;
        // after another 30 seconds Thunderbolt can activate again.
        Game.Run("wait 30");
        hp = M.MainBattleCamp.EnemyHP.Value;
        Game.Run("wait 2");
        Assert.Equal(hp, M.MainBattleCamp.EnemyHP.Value);
        Game.Run("wait 30");
        Assert.True(Skill("SkillThunderbolt").SkillCanActive.Value);
        // The cut-ins were skipped before their dim ended: no panel played after they closed.
        Assert.Equal(0f, GameObject.Find("Cutin").transform.Find("Root/land/background").localScale.y);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Theory]
    [InlineData(3, "SkillDivineAssassin")]
    [InlineData(4, "SkillLaevateinn")]
    [InlineData(5, "SkillBerserkChariot")]
    [InlineData(6, "SkillFelicelaStella")]
    public void ABoostSkillTakesEffectForItsDurationThenCoolsDown(int bar, string id)
    {
        // member_01 is hired so that there is member damage for the Berserk Chariot boost to
        // raise.
        Start("0", 15, AllSkills + ",\"nerv_member_inventory\":{\"nerv_members\":[{\"id\":\"member_01\",\"level\":1,\"is_completed\":true}]}");
        // Measures each skill's boost: crit chance, tap damage or member damage per second, and
        // for FelicelaStella the gold that three taps and five seconds bring in; all are converted
        // to double for comparison.
        Func<double> effect = () =>
        {
            if (id == "SkillDivineAssassin") return SkillIncreaseCriticalChance.GetSkillCriticalChance(M);
            if (id == "SkillLaevateinn") return double.Parse(M.MainTapAttacker.TapDamage.ToString());
            if (id == "SkillBerserkChariot") return double.Parse(M.CurrentAllDamageService.MemberSecondAllDamage.Value.ToString());
            var gold = Gold;
            Game.Run("tap 3");
            Game.Run("wait 5");
            return double.Parse((Gold - gold).ToString());
        };
        // The bar child at the same index as the SkillButton number holds the timer text read
        // below.
        var timer = GameObject.Find("SkillBar").transform.GetChild(bar).GetComponent<UISkillItem>().timerText;
        var before = effect();
        Activate(bar);
        var during = effect();
        Assert.True(during > before, id + ": " + before + " -> " + during);
        Assert.StartsWith("Active", timer.text);
        Game.Run("wait 30");
        // Thirty seconds later the measure must return exactly to its value before activation, so
        // the boost is fully removed when it ends.
        Assert.Equal(before, effect());
        Assert.StartsWith("Cooldown", timer.text);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void BerserkChariotLevelledWhileActiveTakesBackWhatItAdded()
    {
        Start("1000000000000", 15, AllSkills);
        var before = M.AbilityLogicService.memberAbilityAllDamage.Value;
        Activate(5);
        Game.Run("click Tab(Clone)#1");
        // Berserk Chariot is raised from level 1 to 2 through the sixth row's button while it is
        // active.
        Game.Run("click Button#6");
        Assert.Equal(2, Skill("SkillBerserkChariot").Level.Value);
        Game.Run("click Tab(Clone)#1");
        Game.Run("wait 31");
        // After it ends, the total must equal its value before activation, so ending the skill
        // removes the amount added at activation, not a level-2 amount.
        Assert.Equal(before, M.AbilityLogicService.memberAbilityAllDamage.Value);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ACooldownIsRestoredOnTheNextStartAndTheSkillRefreshClearsIt()
    {
        var dir = Start("0", 15, AllSkills);
        Activate(1);
        Game.Run("quit");

        // The cooldown started before quitting is kept in the save: the next start in the same
        // folder finds Thunderbolt unable to activate, with COOLDOWN and a timer shown.
        Game.Start(dir);
        var thunderbolt = Skill("SkillThunderbolt");
        Assert.False(thunderbolt.SkillCanActive.Value);
        Assert.Equal("COOLDOWN", thunderbolt.ActivateSkillAsDryRunnable().Run(true).FailureReason);
        Assert.Contains("Timer: \"Cooldown", Game.Show("SkillItem(Clone)"));

        // A refresh followed by one second of frames clears the cooldown, so the skill can
        // activate and its row shows no timer.
        M.SkillsRefresh.SkillsReFreshStart();
        Game.Run("wait 1");
        Assert.True(thunderbolt.SkillCanActive.Value);
        Assert.DoesNotContain("Timer", Game.Show("SkillItem(Clone)"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }
}
