/*
 * Builds a skill definition from a dictionary. It reads id and icon strings and an unlock
 * condition that falls back to ConditionAlwaysTrue.Default when "condition" is missing. Ability
 * types are deserialized one by one from the "ability_type" list as MemberAbilityTypeBase
 * subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

/// <summary>
/// Skill情報クラス
/// </summary>
public class MemberSkillType : IIdInfo
{
    public string Id { get; private set; }
    public string Icon { get; private set; }
    public ConditionBase UnlockCondition { get; private set; }
    public IMemberAbilityType[] AbilityTypes { get; private set; }

    public MemberSkillType(IDictionary<string, object> source)
    {
        this.Id = source.GetString("id");
        this.Icon = source.GetString("icon");
        this.UnlockCondition = source.DeserializeValueOrDefaultLazy<ConditionBase>("condition", () => ConditionAlwaysTrue.Default);
        // Cast throws if any list entry is not a dictionary.
        this.AbilityTypes = source.GetListOrDefault("ability_type")
            .Cast<IDictionary<string, object>>()
            .Select(x => ExplicitTypeSerializer.Deserialize<MemberAbilityTypeBase>(Constants.Serializer, x))
            .ToArray();
    }
}
