/*
 * Drives the game through the Game helper and checks the text it reports for what is on screen.
 * One test starts from a save holding money values and reads the battle HUD. The other clicks the
 * first tab twice to swap the main panel for the player screen and back. Both finish by requiring
 * that no frame raised an exception.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TheHudShowsTheLoadedMoneyStageWaveAndEnemy()
    {
        Game.StartPastTheTutorial("\"gold\":\"1234\",\"diamond\":\"7\",\"kakera\":\"3\"");
        var hud = Game.Show("UICurrentBattleState(Clone)");
        // The 1234 gold from the save is shown shortened, as 1.23K.
        Assert.Contains("Gold: \"1.23K\"", hud);
        Assert.Contains("Diamonds: \"7\"", hud);
        Assert.Contains("Mana: \"3\"", hud);
        Assert.Contains("Wave: \"1 / 10\"", hud);
        Assert.Contains("Stage_1: \"1\"", hud);
        Assert.Contains("EnemyHP: \"10\"", hud);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ATabOpensItsScreenInPlaceOfTheMainPanelAndASecondClickClosesIt()
    {
        Game.StartPastTheTutorial();
        Game.Run("click Tab(Clone)#1");
        var shown = Game.Show();
        Assert.Contains("playerScreen(Clone)/", shown);
        Assert.DoesNotContain("NormalScreen/", shown);
        Game.Run("click Tab(Clone)#1");
        shown = Game.Show();
        Assert.DoesNotContain("playerScreen(Clone)/", shown);
        Assert.Contains("NormalScreen/", shown);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }
}
