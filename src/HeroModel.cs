/*
 * Hero with a type and a reactive level, both kept in one backing dictionary that Serialize
 * returns. Both constructors go through Initialize. Initialize binds Level to the dictionary's
 * "level" entry and reports level changes through ObserveChanges. It also builds the auto-attack
 * ability, whose first value is the current level and whose second is fixed at 1. The ability is
 * refreshed whenever Level emits.
 */
using System.Collections.Generic;
using UniRx;
using ScottGarland;

[StaticCustomSerializable]
public class HeroModel : ChangeObservableModelBase, IAbilityOwner, ICustomSerializable
{
    private IDictionary<string, object> source;
    public HeroType HeroType { get; private set; }
    public IReactiveProperty<int> Level { get; private set; }

    private IAbilityAutoAttack autoAttackAbiilty;
    public IAbilityAutoAttack AutoAttackAbility
    {
        get { return autoAttackAbiilty; }
    }

    public IEnumerable<IAbility> Abilities
    {
        get
        {
            yield return autoAttackAbiilty;
        }
    }

    public HeroModel(HeroType heroType, int level)
    {
        Initialize(new Dictionary<string, object>(), heroType, level);
        // The id is written after Initialize because Initialize is what assigns the new dictionary
        // to source.
        source["id"] = HeroType.Id;
    }

    public HeroModel(IDictionary<string, object> value, HeroTypeContainer heroTypeContainer)
    {
        var heroType = heroTypeContainer.Get(value.GetString("id"));
        // Level 1 is only the starting value; the "level" binding in Initialize works on the
        // loaded dictionary.
        Initialize(value, heroType, 1);
    }

    public void LevelUp(int levelup = 1)
    {
        Level.Value += levelup;
    }

    public void ModelReset()
    {
        // Setting the reactive property notifies subscribers, the change observer and the binding
        // alike.
        Level.Value = 1;
    }

    public IBuyable<Gold> LevelUpAsBuyable()
    {
        // The level-up price is zero gold, yet Spend still runs so dry runs and real purchases
        // follow the same path; a dry run leaves Level unchanged.
        var cost = new Gold(0);
        return Buyable.Create(cost, (wallet, dryRun) =>
        {
            if (wallet.Spend(cost, dryRun))
            {
                if (!dryRun)
                {
                    Level.Value += 1;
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
        // Returns the same dictionary that Initialize stored, not a copy.
        return source;
    }

    public override string ToString()
    {
        return HeroType.Id;
    }

    private void Initialize(IDictionary<string, object> source, HeroType heroType, int level)
    {
        this.source = source;
        HeroType = heroType;
        Level = new ReactiveProperty<int>(level);

        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, Level, source, "level");

        this.ObserveChanges(Level);

        autoAttackAbiilty = AbilityAutoAttack.Create(this, () =>
        {
            return Level.Value;
        },
        () =>
        {
            return 1;
        },
        () =>
        {
            return Level.AsUnitObservable();
        });
    }
}
