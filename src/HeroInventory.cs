/*
 * Holds the owned HeroModel items read from the "hero" section of the source data. All their
 * abilities are exposed as one flattened sequence. AddAsBuyable wraps adding a hero in a purchase
 * with a fixed cost of 100 gold.
 */
using System.Collections.Generic;
using System.Linq;
using ScottGarland;
using UniRx;

public class HeroInventory : CollectionInventoryBase<HeroModel>, IAbilityOwner
{
    public HeroTypeContainer HeroTypeContainer { get; private set; }
    public IEnumerable<IAbility> Abilities
    {
        get
        {
            return Items.SelectMany(x => x.Abilities);
        }
    }

    public HeroInventory(IDictionary<string, object> source, HeroTypeContainer heroTypeContainer) :
        base(source,"hero", heroTypeContainer)
    {
        HeroTypeContainer = heroTypeContainer;
    }

    public IBuyable<Gold> AddAsBuyable(System.Func<HeroModel> item)
    {
        var cost = new Gold(100);
        // dryRun is passed on to Spend, and the hero factory runs only for a real purchase whose
        // spend succeeded; a failed spend yields NOT_ENOUGH_GOLD.
        return Buyable.Create(cost, (wallet, dryRun) =>
        {
            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    Add(item());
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
