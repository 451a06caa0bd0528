/*
 * Holds the cards with a saved slot capacity and offers purchases that spend a wallet. The base
 * class loads the 'cards' list using the card type container. Capacity is bound to the 'capacity'
 * key with 18 as its default. Each buyable passes the dry-run flag to wallet.Spend and changes the
 * inventory only on a real purchase.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using ScottGarland;

public class CardInventory : CollectionInventoryBase<CardModel>, IAbilityOwner
{
    public CardTypeContainer CardTypeContainer { get; private set; }

    public IReactiveProperty<int> Capacity { get; private set; }

    public IEnumerable<IAbility> Abilities
    {
        // This is evaluated anew on each enumeration, so cards added later contribute their
        // abilities.
        get { return Items.SelectMany(x => x.Abilities); }
    }

    public CardInventory(IDictionary<string, object> source, CardTypeContainer cardTypeContainer) : base(source, "cards", cardTypeContainer)
    {
        CardTypeContainer = cardTypeContainer;
        Capacity = new ReactiveProperty<int>(18);
        Constants.Serializer.BindWithDefault(Capacity, source, "capacity");
        ObserveChanges(Capacity);
    }

    public bool IsFull()
    {
        // Example: with capacity 18, the 18th card makes the inventory full.
        return ItemCount >= Capacity.Value;
    }

    public IBuyable<Kakera> AddAsBuyable(System.Func<CardModel> item)
    {
        var cost = new Kakera(100);
        return Buyable.Create<Kakera>(cost, (wallet, dryRun) =>
        {
            if (wallet.Spend(cost, dryRun))
            {
                if (dryRun == false)
                {
                    // The factory runs only on a real purchase, so a dry run creates no card.
                    Add(item.Invoke());
                }

                return BuyingResult.Success();
            }

            return BuyingResult.Failure("NOT_ENOUGH_GOLD");
        });
    }

    public IBuyable<Diamond> AddCapacityAsBuyable()
    {
        var cost = new Diamond(500);
        return Buyable.Create<Diamond>(cost, (wallet, dryRun) =>
        {
            if (wallet.Spend(cost, dryRun))
            {
                if (dryRun == false)
                {
                    // Each purchase adds 8 slots, so 18 becomes 26.
                    Capacity.Value += 8;
                }

                return BuyingResult.Success();
            }

            return BuyingResult.Failure("NOT_ENOUGH_DIAMOND");
        });
    }
}
