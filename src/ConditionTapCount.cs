/*
 * An unlock condition met once the saved tap count reaches tap_count from data. It is checked only
 * after the game model has loaded.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class ConditionTapCount : ConditionBase
{
    public ConditionTapCount(IDictionary<string, object> value, object context)
    {
        // The target is read once, here.
        TapCount = value.GetInt32("tap_count");
    }

    public int TapCount { get; private set; }

    public override IObservable<Unit> Fulfilled()
    {
        // Completes once, when the tap count first reaches the target.
        return GameModel.Current.IsLoadedTrue().SelectMany(_ =>
            GameModel.Current.Statistics.TapCount.Where(x => x >= TapCount).Take(1).AsUnitObservable());
    }

    public override string ToString()
    {
        return string.Format("Tap {0} times", TapCount);
    }
}
