/*
 * Represents one in-game shop item as a reference to its ShopTypeGame plus the dictionary saved
 * for it, which records the type's id. A new item receives its cost as a function, so Cost is
 * computed on every read. A loaded item finds its type again from the saved id.
 */
using System.Collections.Generic;
using System;
using UniRx;

[StaticCustomSerializable]
public class ShopModelGame : ChangeObservableModelBase, IAbilityOwner, ICustomSerializable
{
    public ShopModelGame(ShopTypeGame shopTypeGame, Func<int> cost)
    {
        Initialize(new Dictionary<string, object>(), shopTypeGame);
        // This uses the property set by Initialize just above, so the line must follow that call.
        source["id"] = ShopTypeGame.Id;
        this.cost = cost;
    }
    
    public ShopModelGame(IDictionary<string, object> value, ShopTypeGameContainer shopTypeGameContainer)
    {
        // If no type has the saved id, the container returns null and ShopTypeGame stays null.
        var shopTypeGame = shopTypeGameContainer.Get(value.GetString("id"));
        Initialize(value, shopTypeGame);
    }

    public ShopTypeGame ShopTypeGame { get; private set; }

    public IEnumerable<IAbility> Abilities
    {
        get
        {
            yield break;
        }
    }

    public object Serialize(object context)
    {
        // Returns the live dictionary, so the saved form is the same object this model writes
        // into.
        return source;
    }

    public override string ToString()
    {
        return ShopTypeGame.Id;
    }

    IDictionary<string, object> source;
    private Func<int> cost;

    public int Cost
    {
        get
        {
            return cost();
        }
    }

    private void Initialize(IDictionary<string, object> source, ShopTypeGame shopTypeGame)
    {
        this.source = source;
        this.ShopTypeGame = shopTypeGame;
    }
}
