/*
 * Reads one achievement definition from a parsed JSON dictionary: string ids and a count, plus a
 * condition and a reward deserialized from nested entries.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using ScottGarland;

public class AchievementType
{
	public AchievementType (IDictionary<string, object> source)
	{
		Id = source.GetString ("id");
		GoogleId = source.GetString ("google_id");
		ConditionCount = source.GetString ("condition_count");

		
		// The lambda supplies ConditionAlwaysTrue.Default as the fallback condition, and the one
		// below supplies RewardEmpty.Default as the fallback reward.
		Condition = source.DeserializeValueOrDefaultLazy<ConditionBase>("condition", null, () => {
			return ConditionAlwaysTrue.Default;
		});

		Reward = source.DeserializeValueOrDefaultLazy<RewardBase>("reward", null, () => {
			return RewardEmpty.Default;
		});
	}
		
	public string Id { get; private set; }
	
	public string GoogleId { get; private set; }
	
	public string ConditionCount { get; private set; }

	public ICondition Condition { get; private set; }
	
	public IReward Reward { get; private set; }
}
