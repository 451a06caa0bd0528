/*
 * Unity component that parses its JSON text asset in Awake into one HeroType per entry of the
 * top-level list. Heroes are then looked up by id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class HeroTypeContainer : MonoBehaviour
{
    public TextAsset json;

    public IEnumerable<HeroType> All { get { return all; } }
    private HeroType[] all;

    private void Awake()
    {
        all = (
            from HeroJson in (IList<object>)MiniJSON.Json.Deserialize(json.text)
            select new HeroType((IDictionary<string,object>)HeroJson)
        ).ToArray();
    }

    public HeroType Get(string id)
    {
        // Returns the first match, or null when no hero has that id.
        return all.FirstOrDefault(x => x.Id == id);
    }
}
