/*
 * Holds one button entry read from a parsed JSON object: its id, its prefab name and the icon
 * names for its off and on states, all set once in the constructor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonIDInfo : IIdInfo, IIconInfo, IPrefabString
{

    public ButtonIDInfo(IDictionary<string, object> source)
    {
        Id   = source.GetString("id");
        Prefab   = source.GetString("prefab");
        Icon_off = source.GetString("icon.off");
        Icon_on = source.GetString("icon.on");
    }

    public string Prefab { get; private set; }

    public string Id { get; private set; }
    public string Icon_off{ get; private set; }
    public string Icon_on { get; private set; }
    
}
