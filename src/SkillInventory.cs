/*
 * Keeps the player's skills as a collection read from the "skills" entry of the save data. Any
 * skill type in the container with no saved item is added at level 1 during construction. It
 * exposes every item's abilities as one sequence, and it sells a skill for gold through
 * AddAsBuyable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class SkillInventory : CollectionInventoryBase<SkillModel>, IAbilityOwner
{
    public SkillInventory(IDictionary<string, object> source, SkillTypeContainer skillTypeContainer)
        : base(source, "skills", new SkillModel.DeserializationContext(skillTypeContainer))
    {
        SkillTypeContainer = skillTypeContainer;
        // Runs after the base constructor has loaded the saved items, so only the skill types
        // still missing get new models.
        AddUnownedSkills();
    }

    public SkillTypeContainer SkillTypeContainer { get; private set; }
    /// <summary>
    /// Flattens the abilities of all items in order, so each owned skill contributes its full
    /// ability list.
    /// </summary>
    public IEnumerable<IAbility> Abilities { get { return Items.SelectMany(x => x.Abilities); } }

    public IBuyable<Gold> AddAsBuyable(Func<SkillModel> item)
    {
        // The factory runs once here, and the captured model and the unlock property are reused on
        // every purchase attempt.
        var cachedItem = item();
        var cost = new Gold(cachedItem.SkillType.Cost1);
        var isUnlocked = cachedItem.SkillType.UnlockCondition.IsFulfilledAsReactiveProperty();
        return Buyable.Create<Gold>(cost, (wallet, dryRun) => {
            // The lock check comes before Spend, so a locked skill never touches the wallet, even
            // in a dry run.
            if (!isUnlocked.Value)
            {
                return BuyingResult.Failure("LOCKED", cachedItem.SkillType.UnlockCondition);
            }
            // dryRun is passed through to Spend, and the skill is completed only on a real
            // purchase.
            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    cachedItem.ForceComplete();
                }
                return BuyingResult.Success();
            }
            return BuyingResult.Failure("NOT_ENOUGH_GOLD");
        });
    }
    
    bool AddUnownedSkills()
    {
        var result = false;
        SkillTypeContainer.All.ForEach(skillType => {
            // Matching is by SkillType reference, which works because models and this loop take
            // their types from the same container.
            if (!Items.Any(item => item.SkillType == skillType))
            {
                Add(new SkillModel(skillType, 1));
                result = true;
            }
        });
        return result;
    }
}
