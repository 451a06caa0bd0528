using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void TheHudShowsTheLoadedMoneyStageWaveAndEnemy()
    {
        Game.StartPastTheTutorial("\"gold\":\"1234\",\"diamond\":\"7\",\"kakera\":\"3\"");
        var hud = Game.Show("UICurrentBattleState(Clone)");
        Assert.Contains("Gold: \"1.23K\"", hud);
        Assert.Contains("Diamonds: \"7\"", hud);
        Assert.Contains("Mana: \"3\"", hud);
        Assert.Contains("Wave: \"1 / 10\"", hud);
        Assert.Contains("Stage_1: \"1\"", hud);
        Assert.Contains("EnemyHP: \"10\"", hud);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Theory]
    [InlineData(1, "playerScreen")]
    [InlineData(2, "memberScreen")]
    [InlineData(3, "gachaScreen")]
    [InlineData(4, "shopScreen")]
    [InlineData(5, "achievementScreen")]
    [InlineData(6, "storyScreen")]
    public void EachTabOpensItsScreenInPlaceOfTheMainPanelAndASecondClickClosesIt(int tab, string screen)
    {
        Game.StartPastTheTutorial();
        Game.Run("click Tab(Clone)#" + tab);
        var shown = Game.Show();
        Assert.Contains(screen + "(Clone)/", shown);
        Assert.DoesNotContain("NormalScreen/", shown);
        Game.Run("click Tab(Clone)#" + tab);
        shown = Game.Show();
        Assert.DoesNotContain(screen + "(Clone)/", shown);
        Assert.Contains("NormalScreen/", shown);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }
}
