/*
 * Reads one skill definition from a parsed JSON object: the ids, icons, costs, cooldown, action
 * time, level cap, unlock condition and ability types. The values are set once in the constructor
 * and only read afterwards. SkillModel treats a max_level of -1 as no cap and adds cooldown to
 * times as seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using System.Collections;

public class SkillType : IIdInfo
{
    //==============================================================================
    public SkillType(IDictionary<string, object> source)
    {
        Id = source.GetString("id");
        Icon = source.GetString("icon");
        MaskedIcon = source.GetString("maskedicon");
        CoolDown = source.GetInt32("cooldown");
        ActionTime = source.GetSingle("actiontime");
        Cost1 = source.GetBigInteger("cost1");
        Cost2 = source.GetBigInteger("cost2");
        MaxLevel = source.GetInt32("max_level");
        // When unlock_condition is absent, ConditionAlwaysTrue.Default is used, so such a skill
        // counts as unlocked.
        UnlockCondition = source.DeserializeValueOrDefaultLazy<ConditionBase>("unlock_condition", default(Type), () => ConditionAlwaysTrue.Default);
        // Each entry in ability_types must be an object, and it is deserialized to its concrete
        // SkillAbilityTypeBase through ExplicitTypeSerializer.
        AbilityTypes = source.GetListOrDefault("ability_types").Cast<IDictionary<string, object>>().Select(x => ExplicitTypeSerializer.Deserialize<SkillAbilityTypeBase>(Constants.Serializer, x)).ToArray();
    }
    //==============================================================================
    public string Id { get; private set; }
    public string Icon { get; private set; }
    public string MaskedIcon { get; private set; }
    public BigInteger Cost1 { get; private set; }
    public BigInteger Cost2 { get; private set; }
    public int CoolDown { get; private set; }
    public float ActionTime { get; private set; }
    public int MaxLevel { get; private set; }
    public ICondition UnlockCondition { get; private set; }
    public SkillAbilityTypeBase[] AbilityTypes { get; private set; }
}
