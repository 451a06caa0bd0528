/*
 * Represents one Eva as a serializable model backed by a dictionary. The type comes from the "id"
 * entry, the level is a reactive property bound to "level", and the abilities are built once from
 * the type's ability types. Both constructors go through Initialize, and Serialize returns that
 * same dictionary. The level can be raised through a 100 Gold buyable.
 */
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UniRx;
using UnityEngine;

/// <summary>
/// 出現中のエヴァへの読み書きを行う。
/// </summary>
[StaticCustomSerializable]
public class EvaModel : ChangeObservableModelBase, IAbilityOwner, ICustomSerializable
{
    /// <summary>
    /// The same dictionary that Level is bound to, and Serialize returns it unchanged.
    /// </summary>
    IDictionary<string, object> source;

    /// <summary>
    /// エヴァタイプ。
    /// </summary>
    public EvaType EvaType { get; private set; }

    /// <summary>
    /// レベル。
    /// </summary>
    public IReactiveProperty<int> Level { get; private set; }

    IAbility[] abilities;
    /// <summary>
    /// エヴァ能力。
    /// </summary>
    public IEnumerable<IAbility> Abilities { get { return abilities; } }

    /// <summary>
    /// エヴァ・データソースを指定して、インスタンスを初期化する。
    /// </summary>
    public EvaModel(EvaType evaType, int level)
    {
        // 直接構築する場合は、ソースを生成してシリアライズ可能にしておく。
        Initialize(new Dictionary<string, object>(), evaType, level);
        // Written after Initialize because EvaType is set there. The dictionary constructor later
        // looks the type up by this id.
        source["id"] = EvaType.Id;
    }

    /// <summary>
    /// エヴァ・データソースを指定して、インスタンスを初期化する。
    /// </summary>
    public EvaModel(IDictionary<string, object> value, EvaTypeContainer evaTypeContainer)
    {
        var evaType = evaTypeContainer.Get(value.GetString("id"));

        // 1 is passed as the starting level, and the "level" entry is bound to it afterwards in
        // Initialize.
        Initialize(value, evaType, 1);
    }

    /// <summary>
    /// このエヴァをレベルアップさせるという買い物を得る。
    /// </summary>
    public IBuyable<Gold> LevelUpAsBuyable()
    {
        var cost = new Gold(100);
        return Buyable.Create(cost, (wallet, dryRun) =>
        {
            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    // Each successful purchase that is not a dry run raises the level by exactly
                    // one, and the cost stays 100 at every level.
                    ++Level.Value;
                }
                return BuyingResult.Success();
            }
            else
            {
                return BuyingResult.Failure("NOT_ENOUGH_GOLD");
            }
        });
    }

    public object Serialize(object context)
    {
        return source;
    }

    /// <summary>
    /// Abilities are built here with this model as their owner, and the array is not rebuilt when
    /// Level changes.
    /// </summary>
    private void Initialize(IDictionary<string, object> source, EvaType evaType, int level)
    {
        this.source = source;

        this.EvaType = evaType;

        Level = new ReactiveProperty<int>(level);
        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, Level, source, "level", null);
        this.ObserveChanges(Level);

        // 能力を計算しておく。
        abilities = EvaType.AbilityTypes
            .Select(x => x.ToAbility(this))
            .ToArray();
    }
}
