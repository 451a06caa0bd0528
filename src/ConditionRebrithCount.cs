/*
 * Reads a rebirth threshold from rebirth_count. Fulfilled waits until the game model is loaded,
 * then emits once and completes when the rebirth count statistic is at least that value.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class ConditionRebrithCount : ConditionBase
{
    public ConditionRebrithCount(IDictionary<string, object> value, object context)
    {
        RebrithCount = value.GetInt32("rebirth_count");
    }

    public int RebrithCount { get; private set; }

    public override IObservable<Unit> Fulfilled()
    {
        return GameModel.Current.IsLoadedTrue().SelectMany(_ =>
            GameModel.Current.Statistics.RebirthCount.Where(x => x >= RebrithCount).Take(1).AsUnitObservable());
    }

    public override string ToString()
    {
        return string.Format("Tap {0} times", RebrithCount);
    }
}
