/*
 * Reads a card count threshold from the card_count key. Fulfilled waits for the game model to
 * load, then emits a single Unit once the card count statistic reaches that threshold, and
 * completes.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class ConditionCardCount : ConditionBase
{
    public ConditionCardCount(IDictionary<string, object> value, object context)
    {
        CardCount = value.GetInt32("card_count");
    }

    public int CardCount { get; private set; }

    public override IObservable<Unit> Fulfilled()
    {
        return GameModel.Current.IsLoadedTrue().SelectMany(_ =>
            GameModel.Current.Statistics.CardCount.Where(x => x >= CardCount).Take(1).AsUnitObservable());
    }

    public override string ToString()
    {
        return string.Format("Tap {0} times", CardCount);
    }
}
