using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// The condition of whatever has none: met from the start.
/// </summary>
public class ConditionAlwaysTrue : ConditionBase
{
    public static readonly ConditionAlwaysTrue Default = new ConditionAlwaysTrue();

    public ConditionAlwaysTrue() { }

    public ConditionAlwaysTrue(IDictionary<string, object> value, object context) { }

    /// <summary>
    /// Sends during Subscribe, so Condition.IsFulfilled sees it.
    /// </summary>
    public override IObservable<Unit> Fulfilled()
    {
        return Observable.Return(Unit.Default);
    }
}
