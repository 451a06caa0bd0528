/*
 * Runs the economy as a player would. Each test writes a save past the tutorial with chosen money
 * and sections, then opens the gacha, shop or mission screen by its tab clone (#3, #4, #5). It
 * clicks buttons by name and index, and checks BigInteger wallets, statistics and screen text.
 * Where the saved file matters, a second or more of frame loop runs before data.json is read
 * through Game.SaveText. Rebirth and the quit-and-return flow also restart the game and check what
 * carried over.
 */
using System;
using System.IO;
using System.Linq;
using ScottGarland;
using UnityEngine;
using Xunit;

// The economy and meta jobs: card gacha, shop, missions, rebirth, gold while away, back key.
public class EconomyTests
{
    static GameModel Model { get { return GameModel.Current; } }

    // A save past the tutorial with that money and, when given, more sections ("key":{...}).
    static string Start(string money, string sections = null)
    {
        // With sections, the money object is closed with }, and the sections lose their last
        // character, their closing brace, which the save template supplies. For example, money
        // "kakera":"100" and sections "x":{...} give "kakera":"100"},"x":{... with the final brace
        // left to the template.
        return Game.StartPastTheTutorial(sections == null ? money : money + "}," + sections.Substring(0, sections.Length - 1));
    }

    /// <summary>
    /// One owned member_01 at level 10. It attacks on its own and, in the quit test, earns gold
    /// while the game is away.
    /// </summary>
    const string Member = "\"nerv_member_inventory\":{\"nerv_members\":[{\"id\":\"member_01\",\"level\":10,\"is_completed\":true}]}";

    [Fact]
    public void ADrawSpendsTheShownManaAddsACardRowAndItsDialogAndTheCardLevelsUpForMana()
    {
        var dir = Start("\"kakera\":\"100\"");
        Game.Run("click Tab(Clone)#3");
        Assert.Contains("GachaBox/Button/Cost: \"1\"", Game.Show("gachaScreen(Clone)"));
        // One mana buys a draw, taking the wallet from 100 to 99. The drawn card is the only one
        // owned and is listed at level 1.
        Game.Run("click Button");

        var card = Assert.Single(Model.CardInventory.Items);
        Assert.Equal(new BigInteger(99), Model.MoneyInventory.KakeraWallet.Value);
        Assert.Contains("dialog_gacha_animation(Clone)/Name: \"" + card.CardType.GetName() + "\"", Game.Show());
        Assert.Contains("CardItem(Clone)/Level: \"LV.1\"", Game.Show("gachaScreen(Clone)"));
        Assert.Contains("AllDamage: \"+10.00%\"", Game.Show("gachaScreen(Clone)"));
        Assert.Equal(1, Model.Statistics.CardCount.Value);

        // The level-up charges CardToNextOneLevelManaCost for level 2, worked out from that card's
        // own two cost values.
        Game.Run("click LevelUpButton");
        Assert.Equal(2, card.Level.Value);
        Assert.Equal(new BigInteger(99) - CalculatorContainer.CardToNextOneLevelManaCost(2, card.CardType.Cost1, card.CardType.Cost2), Model.MoneyInventory.KakeraWallet.Value);
        Game.Run("click Button");
        Assert.Contains("dialog_card(Clone)/TextBox1/Title: \"2\"", Game.Show());
        // Two seconds on the loop pass before the saved card count is read from data.json.
        FrameLoop.Run(2);
        Assert.Contains("\"card_count\":1", Game.SaveText(dir));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void EachCardRowIsPricedByItsOwnCardAfterALevelUp()
    {
        Start("\"kakera\":\"100\"", "\"card_inventory\":{\"cards\":[{\"id\":\"card_01\",\"level\":1},{\"id\":\"card_02\",\"level\":1}]}");
        Game.Run("click Tab(Clone)#3");
        Game.Run("click LevelUpButton");
        // Both clicks hit the first row's LevelUpButton, so card_01 rises from level 1 to 3.
        Game.Run("click LevelUpButton");
        // card_01 (cost1 1.0) pays 2, then 5 for its third level (card_02's price would be 9).
        Assert.Equal(new BigInteger(100 - 2 - 5), Model.MoneyInventory.KakeraWallet.Value);
    }

    [Fact]
    public void OwnedCardsApplyToTheServicesTheyName()
    {
        Start("\"kakera\":\"0\"", "\"card_inventory\":{\"cards\":[{\"id\":\"card_01\",\"level\":2},{\"id\":\"card_02\",\"level\":2},"
            + "{\"id\":\"card_04\",\"level\":2},{\"id\":\"card_07\",\"level\":2},{\"id\":\"card_08\",\"level\":2}]}");
        // The five level-2 cards each feed one service. The all-damage multiplier comes to 0.75
        // within three decimals and the thunderbolt cooldown to 10; the other three need only be
        // above zero.
        Assert.Equal(0.75, Model.GetCardAllDamageMultiplier(), 3);
        Assert.True(Model.GetCardTapDamageMultiplier() > 0);
        Assert.True(Model.GetCardCriticalChance() > 0);
        Assert.True(Model.GetCardMonsterGoldRatioMultiplier() > 0);
        Assert.True(Model.GetCardBattleTimeMultiplier() > 0);
        Assert.Equal(10, Model.SkillCooldownService.thunderboltCooldown.Value);
    }

    [Fact]
    public void WithoutEnoughManaTheDrawAndTheLevelUpAreRefusedAndNothingIsSpent()
    {
        Start("\"kakera\":\"0\"", "\"card_inventory\":{\"cards\":[{\"id\":\"card_01\",\"level\":1}]}");
        Game.Run("click Tab(Clone)#3");
        var screen = Game.Show("gachaScreen(Clone)");
        Assert.Contains("GachaBox/Description: \"Not enough mana\"", screen);
        Assert.Contains("GachaBox/Button [click] (disabled)", screen);
        Assert.Contains("LevelUpButton [click] (disabled)", screen);
        // The clicks that follow change nothing: one card at level 1 stays and the wallet stays at
        // 0. Buying a draw directly fails with NOT_ENOUGH_KAKERA.
        Game.Run("click Button#2");
        Game.Run("click LevelUpButton");
        Assert.Single(Model.CardInventory.Items);
        Assert.Equal(1, Model.CardInventory.Items.Single().Level.Value);
        Assert.Equal("NOT_ENOUGH_KAKERA", Model.CardGacha.DrawCardAsBuyable(3).Buy(Model.MoneyInventory.KakeraWallet).FailureReason);
        Assert.Equal(new BigInteger(0), Model.MoneyInventory.KakeraWallet.Value);
    }

    [Fact]
    public void TheGoldenShowerPaysGoldForDiamondsAndTheRefreshClearsEveryCooldown()
    {
        Start("\"diamond\":\"200\"", "\"main_battle\":{\"progress\":{\"round\":3,\"wave\":1,\"boss\":false}},"
            + "\"skill_inventory\":{\"skills\":[{\"id\":\"skill_00\",\"level\":1,\"isBuyCompleted\":true},{\"id\":\"SkillThunderbolt\",\"level\":1,\"isBuyCompleted\":true}]}");
        var thunderbolt = Model.SkillInventory.Items.First(s => s.SkillType.Id == "SkillThunderbolt");
        // SkillButton and a click on the foreground, each followed by a second on the loop, leave
        // the thunderbolt unable to activate before the shop opens.
        Game.Run("click SkillButton");
        FrameLoop.Run(1);
        Game.Run("click foreground");
        FrameLoop.Run(1);
        Assert.False(thunderbolt.SkillCanActive.Value);

        Game.Run("click Tab(Clone)#4");
        // The first shop button, the golden shower, costs 50 diamonds (200 to 150) for 5000 gold,
        // which also counts toward total gold. Button#2 costs 100 more (150 to 50), and after a
        // second the thunderbolt can activate again.
        Game.Run("click Button");
        Assert.Equal(new BigInteger(150), Model.MoneyInventory.DiamondWallet.Value);
        Assert.Equal(new BigInteger(5000), Model.MoneyInventory.GoldWallet.Value);
        Game.Run("click Button#2");
        FrameLoop.Run(1);
        Assert.Equal(new BigInteger(50), Model.MoneyInventory.DiamondWallet.Value);
        Assert.True(thunderbolt.SkillCanActive.Value);
        Assert.Equal(new BigInteger(5000), Model.Statistics.GoldTotalCount.Value);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void WithoutEnoughDiamondsOrBeforeTheBossFailedDialogTheShopRefuses()
    {
        Start("\"diamond\":\"60\"");
        Game.Run("click Tab(Clone)#4");
        Assert.Contains("ShopItem(Clone)/Button [click] (disabled)", Game.Show("shopScreen(Clone)"));
        Game.Run("click Button#2");
        Assert.Equal(new BigInteger(60), Model.MoneyInventory.DiamondWallet.Value);

        // With 60 diamonds the 100-diamond refresh takes nothing. With bossFailedDialog false and
        // 160 diamonds the refresh still takes nothing, while the 50-diamond golden shower goes
        // through: 160 minus 50 gives 110.
        Model.TutorialInventory.bossFailedDialog.Value = false;
        Model.MoneyInventory.DiamondWallet.Add(100);
        Game.Run("click Button#2");
        Game.Run("click Button");
        Assert.Equal(new BigInteger(110), Model.MoneyInventory.DiamondWallet.Value);
    }

    [Fact]
    public void AFulfilledMissionPaysItsDiamondsOnceAndIsSavedCompleted()
    {
        // The save also holds a mission that no box has any more.
        var dir = Start("\"diamond\":\"10\"", "\"statistics\":{\"rebirth_count\":1},\"achievement_inventory\":{\"achievements\":[{\"id\":\"mission_gone_1\"}]}");
        Game.Run("click Tab(Clone)#5");
        var screen = Game.Show("achievementScreen(Clone)");
        // The list shows the defeat, stage, rebirth, card and supply missions with progress such
        // as 0 / 10 and 1 / 1. The rebirth mission is met, so its dry run reports success.
        foreach (var row in new[] { "Defeat 10 monsters\"", "Description: \"0 / 10\"", "Clear 5 stages\"", "Rebirth 1 times\"", "Description: \"1 / 1\"",
            "Collect 1 cards\"", "Open 1 supplies\"" })
            Assert.Contains(row, screen);
        var rebirth = Model.AchievementInventory.Items.First(a => a.AchievementType?.Id == "mission_reincarnation_1");
        Assert.True(rebirth.CompleteAsDryRunnable().Run(true).IsSuccessful);

        // Button#4 completes it for 5 diamonds (10 to 15), and the row moves to the next tier of
        // five rebirths. Completing it again fails with COMPLETED and pays nothing.
        Game.Run("click Button#4");
        Assert.True(rebirth.IsCompleted.Value);
        Assert.Equal(new BigInteger(15), Model.MoneyInventory.DiamondWallet.Value);
        Assert.Contains("Rebirth 5 times\"", Game.Show("achievementScreen(Clone)"));
        Assert.Equal("COMPLETED", rebirth.CompleteAsDryRunnable().Run(false).FailureReason);
        Assert.Equal(new BigInteger(15), Model.MoneyInventory.DiamondWallet.Value);
        FrameLoop.Run(2);
        // After 2 s the save holds the completed mission and keeps the gone one as not completed.
        // The two entries write their keys in different orders, as matched here.
        Assert.Contains("{\"is_completed\":true,\"id\":\"mission_reincarnation_1\"}", Game.SaveText(dir));
        Assert.Contains("{\"id\":\"mission_gone_1\",\"is_completed\":false}", Game.SaveText(dir));
    }

    [Fact]
    public void TheTapMissionIsRefusedBelowItsTapsAndPaysOnceWhenTheyAreReached()
    {
        Start("\"diamond\":\"10\"", "\"statistics\":{\"tap_count\":98}");
        Game.Run("click Tab(Clone)#5");
        // At 98 of 100 taps the mission button pays nothing. Two taps reach 100; the first click
        // then pays 5 diamonds, and the second, now on the 1000-tap tier, pays nothing, leaving
        // 15.
        Assert.Contains("Description: \"98 / 100\"", Game.Show("achievementScreen(Clone)"));
        Game.Run("click Button");
        Assert.Equal(new BigInteger(10), Model.MoneyInventory.DiamondWallet.Value);
        Game.Run("click Tab(Clone)#5");
        Game.Run("tap 2");
        Game.Run("click Tab(Clone)#5");
        Game.Run("click Button");
        Game.Run("click Button");
        Assert.Equal(new BigInteger(15), Model.MoneyInventory.DiamondWallet.Value);
        Assert.Contains("Tap 1000 times\"", Game.Show("achievementScreen(Clone)"));
    }

    // Card 1 (tap damage +5 %) as the one card left to draw, and Aoi one level short of her tap skill.
    [Fact]
    public void ADrawnTapCardAndAnUnlockedMemberTapSkillRaiseTheTapDamageAtOnce()
    {
        // Range(2, 17) gives card_02 to card_18, so card_01 is the one card of 18 left to draw.
        // Its 5 % turns 268 into 281 (268 × 1.05 = 281.4, shown as 281), and raising Aoi to level
        // 25 brings her tap skill and 308.
        var cards = string.Join(",", Enumerable.Range(2, 17).Select(i => "{\"id\":\"card_" + i.ToString("00") + "\",\"level\":1}"));
        Start("\"gold\":\"100000\",\"kakera\":\"5000\"", "\"skill_inventory\":{\"skills\":[{\"id\":\"skill_00\",\"level\":40,\"isBuyCompleted\":true}]},"
            + "\"nerv_member_inventory\":{\"nerv_members\":[{\"id\":\"member_01\",\"level\":24,\"is_completed\":true}]},\"card_inventory\":{\"cards\":[" + cards + "]}");
        Assert.Contains("TapDps: \"268\"", Game.Show("TapDps"));
        Game.Run("click Tab(Clone)#3");
        Game.Run("click Button#18");
        Game.Run("click Tab(Clone)#3");
        Assert.Contains("TapDps: \"281\"", Game.Show("TapDps"));
        Game.Run("click Tab(Clone)#2");
        Game.Run("click Button");
        Game.Run("click Tab(Clone)#2");
        Assert.Contains("TapDps: \"308\"", Game.Show("TapDps"));
        Assert.Equal(new BigInteger(308), Model.MainTapAttacker.TapDamage);
    }

    [Fact]
    public void RebirthResetsProgressKeepsDiamondsAndCardsPaysManaAndCountsIt()
    {
        var dir = Start("\"gold\":\"1000\",\"diamond\":\"10\",\"kakera\":\"0\"", "\"main_battle\":{\"progress\":{\"round\":50,\"wave\":1,\"boss\":false}},"
            + "\"card_inventory\":{\"cards\":[{\"id\":\"card_01\",\"level\":3}]}");
        FrameLoop.Run(4); // the round-50 mana box pays 1
        // The pending rebirth mana is read before the rebirth, so the new wallet can be checked as
        // the round-50 payment of 1 plus this amount.
        var mana = Model.RebirthRewardService.GetRebirthRewardManaCount;
        Game.Run("click Tab(Clone)#1");
        Game.Run("click Button#8");
        // Below stage 75 the stage pays no mana.
        Assert.Contains("dialog_release(Clone)/TextBox1/Description: \"Stage 0\n", Game.Show());
        var before = Model;
        // DialogOk starts the rebirth, and 12 s let it fade out. After that a new model stands at
        // round 1 with no gold, while diamonds, the level-3 card, the 50 stages counted and the
        // rebirth count carry over.
        Game.Run("click DialogOk");
        Assert.NotNull(RebirthControl.Current);
        FrameLoop.Run(12);

        Assert.NotSame(before, Model);
        Assert.True(RebirthControl.Current == null); // faded out and destroyed
        Assert.Equal(1, Model.MainBattleCamp.Progress.Round.Value);
        Assert.Equal(new BigInteger(0), Model.MoneyInventory.GoldWallet.Value);
        Assert.Equal(new BigInteger(10), Model.MoneyInventory.DiamondWallet.Value);
        Assert.Equal(new BigInteger(1 + mana), Model.MoneyInventory.KakeraWallet.Value);
        Assert.Equal(3, Model.CardInventory.Items.Single().Level.Value);
        Assert.Equal(1, Model.Statistics.RebirthCount.Value);
        Assert.Equal(50, Model.Statistics.StageTotalCount.Value);
        Assert.Contains("\"rebirth_count\":1", Game.SaveText(dir));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ARebirthBegunWhileAMemberWaitsToAttackEndsItsAttacks()
    {
        // Member brings a member whose attack timer is still running when the rebirth starts.
        Start("\"gold\":\"1000\"", "\"main_battle\":{\"progress\":{\"round\":50,\"wave\":1,\"boss\":false}}," + Member);
        Game.Run("click Tab(Clone)#1");
        Game.Run("click Button#8");
        Game.Run("click DialogOk");
        FrameLoop.Run(12);
        Assert.Equal(1, Model.Statistics.RebirthCount.Value);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TheRoundManaAndAPendingRebirthManaInARowSlideTheManaCounterInAndBackOut()
    {
        Start("\"kakera\":\"0\"", "\"main_battle\":{\"progress\":{\"round\":50,\"wave\":1,\"boss\":false}},\"statistics\":{\"mana_count\":2}");
        FrameLoop.Run(2.5f); // the round-50 mana box pays at once, the rebirth mana two seconds later
        var icon = GameObject.Find("ManaImage").transform;
        // The mana counter sits slid in at x -310 while payments arrive and back out at -800 once
        // both are in: 1 for the round plus 2 pending gives 3.
        Assert.Equal(-310f, icon.localPosition.x);
        FrameLoop.Run(8);
        Assert.Equal(new BigInteger(3), Model.MoneyInventory.KakeraWallet.Value);
        Assert.Equal(-800f, icon.localPosition.x);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TheBackKeyAsksToQuitOkQuitsWithTheLeaveTimeSavedAndTheNextStartPaysTheGoldEarnedWhileAway()
    {
        var dir = Start("\"gold\":\"0\"", Member);
        // Cancel closes the quit dialog within a second without quitting. Ok sets
        // Application.isQuitting and saves come_back_time, a DateTime.ToBinary value that must lie
        // within a minute of now.
        Game.Run("back");
        Assert.Contains("dialog_input_back(Clone)/Background/Description: \"Quit the game?\"", Game.Show());
        Game.Run("click Cancel");
        FrameLoop.Run(1);
        Assert.DoesNotContain("dialog_input_back", Game.Show());
        Assert.False(Application.isQuitting);
        Game.Run("back");
        Game.Run("click Ok");
        FrameLoop.Run(1);
        Assert.True(Application.isQuitting);
        var save = Game.SaveText(dir);
        var left = System.Text.RegularExpressions.Regex.Match(save, "\"come_back_time\":(-?\\d+)").Groups[1].Value;
        Assert.InRange((DateTime.UtcNow - DateTime.FromBinary(long.Parse(left))).TotalSeconds, 0, 60);
        // An hour passes before the next start.
        File.WriteAllText(Path.Combine(dir, "data.json"), save.Replace(left, DateTime.UtcNow.AddHours(-1).ToBinary().ToString()));

        Game.Start(dir);
        FrameLoop.Run(1);
        // More than 100 gold has accrued. The dialog shows it through GainShowNumbers, and
        // DialogOk moves it into the wallet and zeroes the resume count.
        var gold = Model.Statistics.GoldWhenResumeCount.Value;
        Assert.True(gold > 100);
        Assert.Contains("dialog_gold_when(Clone)/Gold: \"" + NumberDigitsController.GainShowNumbers(gold) + "\"", Game.Show());
        Game.Run("click DialogOk");
        Assert.Equal(gold, Model.MoneyInventory.GoldWallet.Value);
        Assert.Equal(new BigInteger(0), Model.Statistics.GoldWhenResumeCount.Value);
        Assert.DoesNotContain("dialog_gold_when", Game.Show());

        // An amount left unclaimed, with no leave time, is offered again on the next start.
        Start("\"gold\":\"0\"", "\"statistics\":{\"gold_when_resume_count\":\"500\"}," + Member);
        Assert.Contains("dialog_gold_when(Clone)/Gold: \"500\"", Game.Show());
    }
}
