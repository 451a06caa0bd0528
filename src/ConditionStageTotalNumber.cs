/*
 * Reads a total stage threshold from stage_total_count. Once the game model is loaded, Fulfilled
 * emits a single Unit when the stage total statistic first reaches the value, then completes.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class ConditionStageTotalNumber : ConditionBase
{
    public ConditionStageTotalNumber(IDictionary<string, object> value, object context)
    {
        StageCount = value.GetInt32("stage_total_count");
    }

    public int StageCount { get; private set; }

    public override IObservable<Unit> Fulfilled()
    {
        return GameModel.Current.IsLoadedTrue().SelectMany(_ =>
            GameModel.Current.Statistics.StageTotalCount.Where(x => x >= StageCount).Take(1).AsUnitObservable());
    }

    public override string ToString()
    {
        return string.Format("Tap {0} times", StageCount);
    }
}
