/*
 * Loads every store item definition from a JSON array in a text asset during Awake. Get scans them
 * in order and returns the first with the given id, or null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ShopTypeStoreContainer : MonoBehaviour
{
    public TextAsset json;

    private ShopTypeStore[] all;

    void Awake()
    {
        all = ((IList)MiniJSON.Json.Deserialize(json.text)).Cast<IDictionary<string, object>>()
            .Select(x => new ShopTypeStore(x)).ToArray();
    }

    public IEnumerable<ShopTypeStore> All
    {
        get { return all; }
    }

    public ShopTypeStore Get(string id)
    {
        return all.FirstOrDefault (x => x.Id == id);
    }
}
