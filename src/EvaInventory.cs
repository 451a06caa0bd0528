/*
 * Keeps the player's Evas under the "evas" key of a source dictionary through
 * CollectionInventoryBase, and exposes the abilities of every Eva it holds. It also sells a new
 * Eva for a fixed 100 Gold as a buyable, whose callback checks the Eva type's unlock condition
 * before any gold is spent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UniRx;
using UnityEngine;
using System.IO;
using System.Runtime.Versioning;

/// <summary>
/// 所持エヴァへの読み書きを行う。
/// </summary>
public class EvaInventory : CollectionInventoryBase<EvaModel>, IAbilityOwner
{
    /// <summary>
    /// エヴァ・タイプの格納先。
    /// </summary>
    public EvaTypeContainer EvaTypeContainer { get; private set; }

    /// <summary>
    /// エヴァ・データソースを指定して、インスタンスを初期化する。
    /// </summary>
    public EvaInventory(IDictionary<string, object> source, EvaTypeContainer evaTypeContainer) : base(source, "evas", evaTypeContainer)
    {
            this.EvaTypeContainer = evaTypeContainer;
    }

    /// <summary>
    /// エヴァ能力。
    /// </summary>
    public IEnumerable<IAbility> Abilities
    {
        get
        {
            // Flattens the abilities of all held Evas, and the result is recomputed each time it
            // is enumerated.
            return Items.SelectMany(x => x.Abilities);
        }
    }

    /// <summary>
    /// 指定のエヴァを追加するという買い物を得る。
    /// </summary>
    public IBuyable<Gold> AddAsBuyable(Func<EvaModel> item)
    {
        var cost = new Gold(100);
        return Buyable.Create(cost, (wallet, dryRun) =>
        {
            // The factory runs on every attempt, dry runs included, so each check builds a fresh
            // model.
            var eva = item();

            if (!Condition.IsFulfilled(eva.EvaType.UnlockCondition))
            {
                return BuyingResult.Failure("LOCKED", eva.EvaType.UnlockCondition);
            }

            // The dryRun flag is passed through to Spend, and Add is skipped on a dry run, so a
            // dry run only reports the outcome.
            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    Add(eva);
                }
                return BuyingResult.Success();
            }
            else
            {
                return BuyingResult.Failure("NOT_ENOUGH_GOLD");
            }
        });
    }
}
