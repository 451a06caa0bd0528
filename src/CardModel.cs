/*
 * Holds one card's saved level and the abilities it grants. Both constructors go through
 * Initialize, which binds Level to the 'level' key and builds the ability list once. Initialize
 * also sets the MaxLevel flag from the card type's cap, where -1 means no cap. LevelUpAsBuyable
 * spends Kakera to raise the level and sets the flag once the cap is reached.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using ScottGarland;

[StaticCustomSerializable]
public class CardModel : ChangeObservableModelBase, IAbilityOwner, ICustomSerializable
{
    public CardType CardType { get; private set; }
    public double Ratio { get; set; }
    public double AllDamageRatio { get; set; }
    public BigInteger Cost { get; set; }
    public IReactiveProperty<int> Level { get; private set; }

    public IReactiveProperty<bool> MaxLevel { get; private set; }
    IDictionary<string, object> source;
    IAbility[] abilities;

    public IEnumerable<IAbility> Abilities
    {
        get { return this.abilities; }
    }

    public bool IsShow { get; set; }

    public CardModel(CardType cardType, int level)
    {
        Initialize(new Dictionary<string, object>(), cardType, level);
        // The id is written after Initialize because CardType is assigned there.
        source["id"] = CardType.Id;
    }

    public CardModel(IDictionary<string, object> value, CardTypeContainer cardTypeContainer)
    {
        var cardType = cardTypeContainer.Get(value.GetString("id"));
        // 1 is only the default handed to the level binding in Initialize.
        Initialize(value, cardType, 1);
    }

    public IBuyable<Kakera> LevelUpAsBuyable()
    {

        // Cost is read when the buyable is created, so reassigning Cost later does not change this
        // buyable's price.
        var cost = new Kakera(this.Cost);

        return Buyable.Create<Kakera>(cost, (wallet, dryRun) =>
        {
            // The cap is checked before spending, so a capped card never costs anything. Example:
            // with cap 5 and level 4, one purchase reaches 5 and sets MaxLevel, and the next fails
            // with LEVEL_MAX.
            if (MaxLevel.Value == true)
            {
                return BuyingResult.Failure("LEVEL_MAX");
            }

            if (wallet.Spend(cost, dryRun))
            {
                if (dryRun == false)
                {
                    Level.Value += 1;
                    if (this.CardType.MaxLevel != -1 && this.CardType.MaxLevel <= Level.Value)
                        MaxLevel.Value = true;
                }

                return BuyingResult.Success();
            }

            return BuyingResult.Failure("NOT_ENOUGH_KAKERA");
        });
    }

    public object Serialize(object context)
    {
        return source;
    }

    public override string ToString()
    {
        return CardType.Id;
    }

    void Initialize(IDictionary<string, object> source, CardType cardType, int level)
    {
        this.source = source;
        CardType = cardType;
        MaxLevel = new ReactiveProperty<bool>(false);
        Level = new ReactiveProperty<int>(level);
        Constants.Serializer.BindWithDefault(Level, source, "level");
        ObserveChanges(Level);
        // This check runs after the binding, so a loaded level at or above the cap marks the card
        // capped straight away.
        if (this.CardType.MaxLevel != -1 && this.CardType.MaxLevel <= Level.Value)
            MaxLevel.Value = true;

        this.abilities = CardType.AbilityTypes.Select(x => x.ToAbility(this)).ToArray();
        IsShow = false;
    }
}
