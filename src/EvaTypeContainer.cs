/*
 * Unity component that parses its JSON text asset in Awake into one EvaType per object in the
 * top-level array, and serves lookups by id.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;  // Json
using UnityEngine;
using Constants = AldeVan.Models.Constants;

public class EvaTypeContainer : MonoBehaviour {

    public TextAsset json;

    private EvaType[] all;

    void Awake() {
        this.all = (from x in (Json.Deserialize(this.json.text) as IList<object>).Cast<IDictionary<string, object>>()
                    select new EvaType(x)).ToArray<EvaType>();
    }

    public IEnumerable<EvaType> All { get { return this.all; } }

    public EvaType Get(string id) {
        // Linear search that returns null for an unknown id and the first match if ids repeat.
        return (this.all.FirstOrDefault<EvaType>(x => x.Id == id));
    }
}
