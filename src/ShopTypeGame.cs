/*
 * Holds one in-game shop item definition read from a JSON object: its id, its icon name and its
 * integer cost, all set once in the constructor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopTypeGame : IIdInfo
{
    

    public ShopTypeGame(IDictionary<string, object> source)
    {
        Id = source.GetString("id");
        Icon = source.GetString("icon");
        Cost = source.GetInt32("cost");
    }
    
    public string Id { get; private set; }
    
    public string Icon { get; private set; }
    
    public int Cost { get; private set; }
}
