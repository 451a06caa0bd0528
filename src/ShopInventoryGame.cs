/*
 * Keeps the player's in-game shop items, saved under "items", with a capacity that defaults to 8
 * and is saved under "capacity". It also turns a shop item factory into a purchase priced in
 * diamonds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using MyLibrary;

public class ShopInventoryGame : CollectionInventoryBase<ShopModelGame>, IAbilityOwner
{
    public ShopInventoryGame(IDictionary<string, object> source, ShopTypeGameContainer shopTypeGameContainer)
        : base(source, "items", shopTypeGameContainer)
    {
        ShopTypeGameContainer = shopTypeGameContainer;

        Capacity = new ReactiveProperty<int>(8);
        ExplicitTypeSerializer.BindWithDefault<int>(Constants.Serializer, Capacity, source, "capacity");

        ObserveChanges(Capacity);
    }

    public ShopTypeGameContainer ShopTypeGameContainer { get; private set; }


    public IReactiveProperty<int> Capacity { get; private set; }

    public IEnumerable<IAbility> Abilities
    {
        get
        {
            // Every ShopModelGame yields no abilities, so this sequence is empty.
            return Items.SelectMany(x => x.Abilities);
        }
    }

    public bool IsFull()
    {
        // The inventory counts as full once the item count reaches capacity, for example 8 items
        // with a capacity of 8.
        return (ItemCount >= Capacity.Value);
    }

    public IBuyable<Diamond> AddAsBuyable(Func<ShopModelGame> item)
    {
        // The factory is called once here only to read the cost, so the price is fixed at this
        // moment.
        var cost = new Diamond(item().Cost);

        return Buyable.Create(cost, (wallet, dryRun) =>
        {
            // The same callback serves both dry runs and real purchases, because dryRun is passed
            // straight to Spend.
            if (wallet.Spend(cost, dryRun))
            {
                // ダイヤを所持しているならば購要求を満たす。
                return BuyingResult.Success();
            }
            return BuyingResult.Failure("NOT_ENOUGH_GOLD");
        });
    }

}
