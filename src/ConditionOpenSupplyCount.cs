/*
 * Reads an opened-supply threshold from the supply_count key. After the game model loads,
 * Fulfilled emits one Unit when the supply count statistic first reaches the threshold, then
 * completes.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class ConditionOpenSupplyCount : ConditionBase
{
    public ConditionOpenSupplyCount(IDictionary<string, object> value, object context)
    {
        OpenSupplyCount = value.GetInt32("supply_count");
    }

    public int OpenSupplyCount { get; private set; }

    public override IObservable<Unit> Fulfilled()
    {
        return GameModel.Current.IsLoadedTrue().SelectMany(_ =>
            GameModel.Current.Statistics.SupplyCount.Where(x => x >= OpenSupplyCount).Take(1).AsUnitObservable());
    }

    public override string ToString()
    {
        return string.Format("Tap {0} times", OpenSupplyCount);
    }
}
