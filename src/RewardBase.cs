/*
 * Rewards are declared through IReward, which is marked for fixed-type serialization, and
 * RewardBase, which is marked for dynamic serialization so the concrete subclass name is stored.
 * Apply runs the subclass effect first and then logs a lazily formatted debug message.
 */
using UniRx.Diagnostics;

[StaticCustomSerializable]
public interface IReward : ICustomSerializable {
    void Apply();
}

[DynamicCustomSerializable]
public abstract class RewardBase : IReward {

    private static readonly Logger logger = new Logger("RewardBase");

    public void Apply() {
        this.OnApply();
        RewardBase.logger.Debug(LogMessage.CreateLazy("reward {0} is applied", this));
    }

    protected abstract void OnApply();

    public abstract object Serialize(object context);
}
