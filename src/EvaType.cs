/*
 * Immutable description of an Eva built from one parsed JSON object: an id, an unlock condition
 * and an array of ability types. The condition and each ability type are deserialized through the
 * explicit type serializer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine; // TextAsset
using Constants = AldeVan.Models.Constants;

public class EvaType {
    /// <summary>
    /// ID.
    /// </summary>
    public string Id {get; private set;}

    /// <summary>
    /// 解放条件。
    /// </summary>
    public ICondition UnlockCondition {get; private set;}

    /// <summary>
    /// 装備しているスキル。
    /// </summary>
    public IEvaAbilityType[] AbilityTypes {get; private set;}

    public EvaType(IDictionary<string, object> source) {
        this.Id = source.GetString("id");
        // A missing unlock_condition means the Eva is always unlocked; the default is supplied
        // through a factory.
        this.UnlockCondition = source.DeserializeValueOrDefaultLazy<ConditionBase>("unlock_condition", () => ConditionAlwaysTrue.Default);
        // Each entry of ability_types must be a JSON object, or the Cast throws
        // InvalidCastException when the array is built.
        this.AbilityTypes = (from x in source.GetListOrDefault("ability_types").Cast<IDictionary<string, object>>()
                            select ExplicitTypeSerializer.Deserialize<EvaAbilityTypeBase>(Constants.Serializer, x)).ToArray<IEvaAbilityType>();
    }
}
