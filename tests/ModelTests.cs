/*
 * Checks persistence and data reading in the model. Saves reach data.json within a couple of
 * frames, a restart restores them, and a damaged save falls back to its backup. Conditions and
 * abilities are built from dictionaries by the serializer.
 */
using System.Collections.Generic;
using System.IO;
using AldeVan.Models;
using ScottGarland;
using UniRx;
using UnityEngine;
using Xunit;

public class ModelTests
{
    static GameModel Model { get { return GameModel.Current; } }

    [Fact]
    public void AFirstStartWritesTheDefaultsAndASecondStartRestoresAChange()
    {
        var dir = Game.Start();
        Assert.True(Model.IsLoaded.Value);
        Assert.Contains("\"diamond\":\"10\"", Game.SaveText(dir));

        Model.MoneyInventory.GoldWallet.Add(123);
        FrameLoop.Run(2);
        // The change is written within two frames; the check reads the file directly.
        Assert.Contains("\"gold\":\"123\"", Game.SaveText(dir));

        Game.Start(dir);
        Assert.Equal(new BigInteger(123), Model.MoneyInventory.GoldWallet.Value);
    }

    [Fact]
    public void AnUnreadableSaveFallsBackToTheBackup()
    {
        var dir = Game.Start();
        Model.MoneyInventory.GoldWallet.Add(5);
        FrameLoop.Run(2);
        Model.MoneyInventory.GoldWallet.Add(5);
        FrameLoop.Run(2);
        // Gold was saved at 5 and then at 10; with data.json broken, the restart reads the backup,
        // which holds the save before the last one, so gold is 5.
        File.WriteAllText(Path.Combine(dir, "data.json"), "{ broken");

        Game.Start(dir);
        Assert.Equal(new BigInteger(5), Model.MoneyInventory.GoldWallet.Value);
    }

    [Fact]
    public void InboxItemsAreSavedWithTheirClassAndCollectedOnce()
    {
        var dir = Game.Start();
        Model.RewardInbox.Add(new RewardModel(new RewardDiamonds(new Diamond(5))));
        FrameLoop.Run(2);
        Assert.Contains("\"class\":\"RewardDiamonds\"", Game.SaveText(dir));

        Game.Start(dir);
        var item = Assert.Single(Model.RewardInbox.Items);
        // Collect succeeds only once for the same item; its 5 diamonds plus the default 10 give
        // the 15 read after the next restart, when the inbox is empty.
        Assert.True(Model.RewardInbox.Collect(item));
        Assert.False(Model.RewardInbox.Collect(item));
        FrameLoop.Run(2);

        Game.Start(dir);
        Assert.Empty(Model.RewardInbox.Items);
        Assert.Equal(new BigInteger(15), Model.MoneyInventory.DiamondWallet.Value);
    }

    [Fact]
    public void AConditionReadFromDataFiresWhenItsCountIsReached()
    {
        Game.Start();
        // The count is a long, the type whole numbers have in deserialized JSON.
        var data = new Dictionary<string, object> { { "class", "ConditionMonsterDefeat" }, { "monster_defeat_count", 2L } };
        var condition = (ConditionBase)Constants.Serializer.Deserialize(data, null, typeof(ConditionBase));
        var fired = 0;
        condition.Fulfilled().Subscribe(_ => fired++);
        Model.Statistics.MonsterDefeatCount.Value = 1;
        Assert.Equal(0, fired);
        Model.Statistics.MonsterDefeatCount.Value = 2;
        // The subscription fires once when the count reaches 2 and not again at 3.
        Model.Statistics.MonsterDefeatCount.Value = 3;
        Assert.Equal(1, fired);
    }

    [Fact]
    public void AWholeNumberReadFromDataWhereAFractionMayStandIsTakenAsItIs()
    {
        Game.Start();
        // The ratio is written as a whole number, which MiniJSON reads as a long; the serializer
        // must still fill the float Ratio with 2.
        var data = (IDictionary<string, object>)MiniJSON.Json.Deserialize("{\"class\":\"AbilityTapDamageAdditionByAllDamage\",\"ratio\":2}");
        var ability = (AbilityTapDamageAdditionByAllDamage)Constants.Serializer.Deserialize(data, null, typeof(MemberAbilityTypeBase));
        Assert.Equal(2f, ability.Ratio);
    }
}
