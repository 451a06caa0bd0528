/*
 * Builds an item definition from a dictionary in the same way as MemberSkillType, but it reads
 * "unlock_condition" and "ability_types" and deserializes EvaAbilityTypeBase entries. A missing
 * condition falls back to ConditionAlwaysTrue.Default, and every list entry must be a dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

/// <summary>
/// Suit情報クラス
/// </summary>
public class ScreenItemType
{
    public string Id { get; private set; }
    public ICondition UnlockCondition { get; private set; }
    public IEvaAbilityType[] AbilityTypes { get; private set; }

    public ScreenItemType(IDictionary<string, object> source)
    {
        this.Id = source.GetString("id");
        this.UnlockCondition = source.DeserializeValueOrDefaultLazy<ConditionBase>("unlock_condition", () => ConditionAlwaysTrue.Default);
        this.AbilityTypes = source.GetListOrDefault("ability_types")
            .Cast<IDictionary<string, object>>()
            .Select(x => ExplicitTypeSerializer.Deserialize<EvaAbilityTypeBase>(Constants.Serializer, x))
            .ToArray();
    }
}
