/*
 * Builds a story definition from a dictionary: an id, a stage number and an unlock condition, for
 * which the given factory supplies ConditionAlwaysTrue.Default as a fallback.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class StoryType : IIdInfo
{
	public StoryType (IDictionary<string, object> source)
	{
		Id = source.GetString ("id");
		Stage = source.GetInt32 ("stage");
		UnlockCondition = source.DeserializeValueOrDefaultLazy<ConditionBase> ("unlock_condition", default(ConditionBase),
			() => ConditionAlwaysTrue.Default
		);
	}

	public string Id { get; private set; }

	public int Stage { get; private set; }
	
	public ICondition UnlockCondition { get; private set; }
}
