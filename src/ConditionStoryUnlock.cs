/*
 * Unlock condition read from the "stage" key that completes once the statistics' total stage count
 * reaches that number.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class ConditionStoryUnlock : ConditionBase
{
    public int StageCondition { get; private set; }

    public ConditionStoryUnlock(IDictionary<string, object> value, object context)
    {
        StageCondition = value.GetInt32("stage");
    }

    public override IObservable<Unit> Fulfilled()
    {
        // After loading, each StageTotalCount value subscribes to StageCondition's source again,
        // and the first count at or above StageCondition (for example 5 when it is 5) emits one
        // Unit.
        return GameModel.Current.IsLoadedTrue()
            .SelectMany(_ =>
            GameModel.Current.Statistics.StageTotalCount.AsObservable()
            .SelectMany(stage => GameModel.Current.Statistics.StageTotalCount)
            .Where(stage_ => stage_ >= StageCondition)
            .Take(1).AsUnitObservable()
            );
    }

    public override string ToString()
    {
        var value = StageCondition;
        return string.Format(Localization.Current.Get("member.common.unlock"), value);
    }
}
