/*
 * Wraps one RewardBase in a serializable model under "inner_reward". RewardInbox keeps these
 * models in the "rewards" collection of a save and applies a reward only when its model is
 * removed.
 */
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// 報酬
/// </summary>
[StaticCustomSerializable]
public class RewardModel : ChangeObservableModelBase, ICustomSerializable
{
    private RewardBase innerReward;
    
    public RewardModel(RewardBase innerReward)
    {
        this.innerReward = innerReward;
    }

    public RewardModel(IDictionary<string, object> value, object context)
    {
        // The lambda supplies RewardEmpty.Default as the fallback reward.
        innerReward = value.DeserializeValueOrDefaultLazy<RewardBase>(
            "inner_reward", null, () => RewardEmpty.Default);
    }

    public object Serialize(object context)
    {
        return new Dictionary<string, object>()
        {
            {"inner_reward", Constants.Serializer.Serialize(innerReward, context) },
        };
    }

    public RewardBase ToReward()
    {
        return innerReward;
    }

}

public class RewardInbox : CollectionInventoryBase<RewardModel>
{
    public RewardInbox(IDictionary<string, object> source)
        : base(source, "rewards", null)
    {
    }

    protected override bool CanRemove { get { return true; } }

    public bool Collect(RewardModel item)
    {
        // Removal comes first, so a model that is not in the inbox, or one collected twice,
        // applies nothing.
        if (Remove(item))
        {
            item.ToReward().Apply();

            return true;
        }

        return false;
    }
}
