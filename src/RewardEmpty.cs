/*
 * Reward with no effect and an empty ToString; Default is a shared instance. Its constructors
 * ignore their arguments, so the dynamic serializer can rebuild it from any dictionary.
 */
using System.Collections.Generic;

public class RewardEmpty : RewardBase {

    public static readonly RewardEmpty Default = new RewardEmpty();

    public RewardEmpty() { }

    public RewardEmpty(IDictionary<string, object> source) { }

    public RewardEmpty(IDictionary<string, object> source, object context) { }

    protected override void OnApply() {
    }

    /// <summary>
    /// Writes only its own class name; the dynamic serializer then sets that same key again.
    /// </summary>
    public override object Serialize(object context) {
        return new Dictionary<string, object> {
            { "class", this.GetType().Name }
        };
    }

    public override string ToString() {
        return string.Empty;
    }
}
