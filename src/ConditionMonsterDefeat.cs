/*
 * Reads a monster defeat threshold from monster_defeat_count. Fulfilled waits for loading, then
 * watches the defeat count statistic and emits one Unit the first time it is at or above that
 * threshold.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class ConditionMonsterDefeat : ConditionBase
{
    public ConditionMonsterDefeat(IDictionary<string, object> value, object context)
    {
        MonterDefeatCount = value.GetInt32("monster_defeat_count");
    }

    public int MonterDefeatCount { get; private set; }

    public override IObservable<Unit> Fulfilled()
    {
        return GameModel.Current.IsLoadedTrue().SelectMany(_ =>
            GameModel.Current.Statistics.MonsterDefeatCount.Where(x => x >= MonterDefeatCount).Take(1).AsUnitObservable());
    }

    public override string ToString()
    {
        return string.Format("Tap {0} times", MonterDefeatCount);
    }
}
