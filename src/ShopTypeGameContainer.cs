/*
 * Loads every in-game shop item definition from a JSON array in a text asset during Awake, and
 * finds one by id, returning null when none matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ShopTypeGameContainer : MonoBehaviour
{
    public TextAsset json;

    private ShopTypeGame[] all;

    void Awake()
    {
        all = ((IList)MiniJSON.Json.Deserialize(json.text)).Cast<IDictionary<string, object>>()
            .Select(x => new ShopTypeGame(x)).ToArray();
    }

    public IEnumerable<ShopTypeGame> All
    {
        get { return all; }
    }

    public ShopTypeGame Get(string id)
    {
        return all.FirstOrDefault (x => x.Id == id);
    }
}
