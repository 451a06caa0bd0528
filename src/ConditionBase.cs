using System;
using UniRx;

/// <summary>
/// Base of the unlock and mission conditions read from data: "class" names the subclass, whose
/// (IDictionary&lt;string, object&gt;, object) constructor reads the rest. Conditions are never written.
/// </summary>
[DynamicCustomSerializable]
public abstract class ConditionBase : ICondition
{
    /// <summary>
    /// Sends once when the condition is met (at once, if it already is).
    /// </summary>
    public abstract IObservable<Unit> Fulfilled();

    /// <summary>
    /// The level the condition asks for, where it asks for one.
    /// </summary>
    public virtual int GetLevel()
    {
        return 0;
    }
}
