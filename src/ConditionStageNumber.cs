/*
 * Unlock condition read from the "stage" key that completes once the main battle camp's round
 * reaches that number.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class ConditionStageNumber : ConditionBase
{
    public int StageCondition { get; private set; }

    public ConditionStageNumber(IDictionary<string, object> value, object context)
    {
        StageCondition = value.GetInt32("stage");
    }

    public override IObservable<Unit> Fulfilled()
    {
        // After loading, each stage-total value switches to the camp's Round stream, and the first
        // round at or above StageCondition emits one Unit before Take(1) ends it.
        return GameModel.Current.IsLoadedTrue()
            .SelectMany(_ =>
            GameModel.Current.Statistics.StageTotalCount.AsObservable()
            .SelectMany(stage => GameModel.Current.MainBattleCamp.Progress.Round)
            .Where(stage_ => stage_ >= StageCondition)
            .Take(1).AsUnitObservable()
            );
    }

    public override string ToString()
    {
        var value = StageCondition;
        // The stage number fills the {0} slot of the localized unlock text.
        return string.Format(Localization.Current.Get("member.common.unlock"), value);
    }
}
