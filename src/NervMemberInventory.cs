/*
 * Holds the member models stored under "nerv_members" in a save dictionary and sums up all their
 * abilities. After loading, it adds a level-1 model for every listed type that has none.
 * AddAsBuyable turns a model into a gold-priced purchase that is gated on the type's unlock
 * condition and marks the member bought on a real spend.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class NervMemberInventory : CollectionInventoryBase<NervMemberModel>, IAbilityOwner
{
    public NervMemberInventory(
        IDictionary<string, object> source,
        NervMemberTypeContainer nervMemberTypeContainer)
        : base(source, "nerv_members", new NervMemberModel.DeserializationContext(nervMemberTypeContainer))
    {
        NervMemberTypeContainer = nervMemberTypeContainer;
        // Types that already have a model in Items are skipped, so when the save lists every type,
        // nothing is added here.
        AddUnownedNervMembers();
    }

    public NervMemberTypeContainer NervMemberTypeContainer { get; private set; }

    public IEnumerable<IAbility> Abilities
    {
        get
        {
            return Items.SelectMany(x => x.Abilities);
        }
    }

    public IBuyable<Gold> AddAsBuyable(Func<NervMemberModel> item)
    {
        // The factory runs once: the closure below works on this one instance, and the price is
        // fixed at Cost as read now.
        var cachedItem = item();
        var cost = new Gold(cachedItem.Cost);

        var isUnlocked = cachedItem.NervMemberType.UnlockCondition.IsFulfilledAsReactiveProperty();
        return Buyable.Create(cost, (wallet, dryRun) =>
        {
            if (!isUnlocked.Value)
            {
                return BuyingResult.Failure("LOCKED", cachedItem.NervMemberType.UnlockCondition);
            }

            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    // A dry run only checks the lock and the wallet, so the member is marked
                    // bought only when gold is really spent.
                    cachedItem.ForceComplete();
                }



                return BuyingResult.Success();
            }

            return BuyingResult.Failure("NOT_ENOUGH_GOLD");
        });
    }

    private bool AddUnownedNervMembers()
    {
        bool result = false;

        NervMemberTypeContainer.All
            .ForEach(memberType =>
            {
                if (Items.Any(item => item.NervMemberType == memberType) == false)
                {
                    Add(new NervMemberModel(memberType, 1));
                    result = true;
                }
            });

        return result;
    }
}
