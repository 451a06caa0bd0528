/*
 * Unlock condition that is met once an owned member of one type reaches a level; both values come
 * from the "member_id" and "level" keys. Fulfilled waits until the game model reports loaded, then
 * watches every inventory member whose type Id matches. It emits a single Unit the first time a
 * level value is at least Level and completes after that.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 解放条件クラス
/// </summary>
public class ConditionOwnMemberLevel : ConditionBase
{
    public string NervMemberId { get; private set; }
    public int Level { get; private set; }

    public ConditionOwnMemberLevel(IDictionary<string, object> value, object context)
    {
        this.NervMemberId = value.GetString("member_id");
        this.Level = value.GetInt32("level");
    }

    //NervMemberIdと一致したMemberのレベルがLevelの値以上か
    public override IObservable<Unit> Fulfilled()
    {
        var gameModel = GameModel.Current;

        return gameModel.IsLoadedTrue()
            .SelectMany(__ =>
             gameModel.NervMemberInventory
            .AllItemsAsObservable()
            .Where(x => x.NervMemberType.Id == this.NervMemberId)
            .SelectMany(y => y.Level)
            .Where(l => l >= this.Level)
            .Take(1)
            .AsUnitObservable());
    }

    public override string ToString()
    {
        return "Own NERV member " + this.NervMemberId;
    }

    public override int GetLevel()
    {
        return Level;
    }
}
