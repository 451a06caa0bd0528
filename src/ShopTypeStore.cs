/*
 * Holds one store item definition read from a JSON object: its id, the separate store_id entry,
 * its icon name and its integer cost, all fixed after construction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShopTypeStore : IIdInfo
{
    public ShopTypeStore(IDictionary<string, object> source)
    {
        Id = source.GetString("id");
        StoreId = source.GetString("store_id");
        Icon = source.GetString("icon");
        Cost = source.GetInt32("cost");
    }
    
    public string Id { get; private set; }
    
    public string StoreId { get; private set; }
    
    public string Icon { get; private set; }
    
    public int Cost { get; private set; }
}
