/*
 * Reads a total gold threshold from gold_total_count as a 32-bit int and widens it to BigInteger.
 * After the game model loads, Fulfilled emits once when the gold total reaches it, then completes.
 */
using System;
using System.Collections.Generic;
using UniRx;
using ScottGarland;

public class ConditionGoldTotal : ConditionBase
{
    public ConditionGoldTotal(IDictionary<string, object> value, object context)
    {
        GoldTotalCount = value.GetInt32("gold_total_count");
    }

    public BigInteger GoldTotalCount { get; private set; }

    public override IObservable<Unit> Fulfilled()
    {
        return GameModel.Current.IsLoadedTrue().SelectMany(_ =>
            GameModel.Current.Statistics.GoldTotalCount.Where(x => x >= GoldTotalCount).Take(1).AsUnitObservable());
    }

    public override string ToString()
    {
        return string.Format("Tap {0} times", GoldTotalCount);
    }
}
