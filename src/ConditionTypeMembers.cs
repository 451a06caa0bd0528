/*
 * Unlock condition that needs three specific NERV members, identified by prefab name, to be
 * bought. Fulfilled chains three searches of the inventory stream. For each id it finds items with
 * that prefab, waits for IsBuyCompleted to become true, and takes the first such event. Only then
 * does it subscribe again for the next id. One Unit is emitted after the third member counts as
 * bought.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class ConditionTypeMembers : ConditionBase
{
    public string NervMemberId_1 { get; private set; }
    public string NervMemberId_2 { get; private set; }
    public string NervMemberId_3 { get; private set; }

    public ConditionTypeMembers(IDictionary<string, object> value, object context)
    {
        NervMemberId_1 = value.GetString("nerv_member_id_1");
        NervMemberId_2 = value.GetString("nerv_member_id_2");
        NervMemberId_3 = value.GetString("nerv_member_id_3");
    }

    public override IObservable<Unit> Fulfilled()
    {
        return GameModel.Current.IsLoadedTrue()
            .SelectMany(_ =>
            GameModel.Current.NervMemberInventory.AllItemsAsObservable()
            .Where(x => x.NervMemberType.Prefab == NervMemberId_1)
            .SelectMany(x => x.IsBuyCompleted)
            .Where(x => x)
            .Take(1)
            .SelectMany(GameModel.Current.NervMemberInventory.AllItemsAsObservable())
            .Where(x => x.NervMemberType.Prefab == NervMemberId_2)
            .SelectMany(x => x.IsBuyCompleted)
            .Where(x => x)
            .Take(1)
            .SelectMany(GameModel.Current.NervMemberInventory.AllItemsAsObservable())
            .Where(x => x.NervMemberType.Prefab == NervMemberId_3)
            .SelectMany(x => x.IsBuyCompleted)
            .Where(x => x)
            .Take(1)
            .AsUnitObservable()
            );
    }

    public override string ToString()
    {
        // The description names only the first member id.
        return string.Format("Own NERV member {0}", NervMemberId_1);
    }
}
