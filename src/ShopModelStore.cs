/*
 * Represents one store item as a reference to its ShopTypeStore plus the dictionary saved for it,
 * which records the type's id. A new item is built from its type, and a loaded item finds its type
 * again from the saved id.
 */
using System.Collections.Generic;
using UniRx;

[StaticCustomSerializable]
public class ShopModelStore : ChangeObservableModelBase, IAbilityOwner, ICustomSerializable
{
    public ShopModelStore(ShopTypeStore shopTypeStore)
    {
        Initialize(new Dictionary<string, object>(), shopTypeStore);
        // This reads the property set by Initialize, so it must come after that call.
        source["id"] = ShopTypeStore.Id;
    }
    
    public ShopModelStore(IDictionary<string, object> value, ShopTypeStoreContainer shopTypeStoreContainer)
    {
        var shopTypeStore = shopTypeStoreContainer.Get(value.GetString("id"));
        Initialize(value, shopTypeStore);
    }

    public ShopTypeStore ShopTypeStore { get; private set; }

    public IEnumerable<IAbility> Abilities
    {
        get
        {
            yield break;
        }
    }

    public object Serialize(object context)
    {
        // Returns the live dictionary itself rather than a new one.
        return source;
    }

    public override string ToString()
    {
        return ShopTypeStore.Id;
    }

    IDictionary<string, object> source;

    private void Initialize(IDictionary<string, object> source, ShopTypeStore shopTypeStore)
    {
        this.source = source;
        this.ShopTypeStore = shopTypeStore;
    }
}
