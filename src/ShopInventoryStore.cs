/*
 * Keeps the player's store items, saved under "items", with a saved capacity that defaults to 8.
 * It also turns a store item factory into a purchase priced in diamonds at the item type's cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using MyLibrary;

public class ShopInventoryStore : CollectionInventoryBase<ShopModelStore>, IAbilityOwner
{
    public ShopInventoryStore(IDictionary<string, object> source, ShopTypeStoreContainer shopTypeStoreContainer)
        : base(source, "items", shopTypeStoreContainer)
    {
        ShopTypeStoreContainer = shopTypeStoreContainer;

        Capacity = new ReactiveProperty<int>(8);
        ExplicitTypeSerializer.BindWithDefault<int>(Constants.Serializer, Capacity, source, "capacity");

        ObserveChanges(Capacity);
    }

    public ShopTypeStoreContainer ShopTypeStoreContainer { get; private set; }


    public IReactiveProperty<int> Capacity { get; private set; }

    public IEnumerable<IAbility> Abilities
    {
        get
        {
            // Every ShopModelStore yields no abilities, so this sequence is empty.
            return Items.SelectMany(x => x.Abilities);
        }
    }

    public bool IsFull()
    {
        // The inventory counts as full once the item count reaches capacity, for example 8 items
        // with a capacity of 8.
        return (ItemCount >= Capacity.Value);
    }

    public IBuyable<Diamond> AddAsBuyable(Func<ShopModelStore> item)
    {
        // The factory is called once here only to read its type's cost, which fixes the price at
        // this moment.
        var cost = new Diamond(item().ShopTypeStore.Cost);

        return Buyable.Create(cost, (wallet, dryRun) =>
        {
            // One callback handles both dry runs and real purchases, because dryRun goes straight
            // to Spend.
            if (wallet.Spend(cost, dryRun))
            {
                // ダイヤを所持しているならば購要求を満たす。
                return BuyingResult.Success();
            }
            return BuyingResult.Failure("NOT_ENOUGH_GOLD");
        });
    }

}
