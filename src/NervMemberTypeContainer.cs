/*
 * Unity component that parses its JSON asset into NervMemberType objects in Awake. It then fills
 * each member's two costs from the table_baseCostByHeroID.csv row looked up by that member's
 * Number. Lookups by id are linear and return null when nothing matches.
 */
using System.Collections.Generic;
using System.Linq;
using MiniJSON;  // Json
using UnityEngine;
using ScottGarland;

public class NervMemberTypeContainer : MonoBehaviour {
    public TextAsset json;

    private NervMemberType[] all;
    void Awake() {
        this.all = ( 
            from x in (Json.Deserialize(this.json.text) as IList<object>).Cast<IDictionary<string, object>>()
            select new NervMemberType(x) into z

            select 
                SetBigintFormulaAnswer(z)
            ).ToArray<NervMemberType>();
    }
   
    public IEnumerable<NervMemberType> All { get { return this.all; } }

   
     NervMemberType SetBigintFormulaAnswer(NervMemberType y)
    {
        var nervMemberTypeNumber = y.Number;
        // Only entries 1 and 2 of the returned row are used; a row shorter than three entries
        // throws IndexOutOfRangeException.
        string[] getMemberCost = FormulaServices.LookUpToStringArray("table_baseCostByHeroID.csv", nervMemberTypeNumber);
        // Each cost is parsed from its string cell into a BigInteger, so values beyond the range
        // of long are kept.
        y.Cost1 = new BigInteger(getMemberCost[1]);
        y.Cost2 = new BigInteger(getMemberCost[2]);
        return y;
    }
    /// <summary>
    /// Get the specified id.
    /// </summary>
    /// <returns>The get.</returns>
    /// <param name="id">Identifier.</param>
    public NervMemberType Get(string id) {
        return (this.all.FirstOrDefault<NervMemberType>(x => x.Id == id));
    }
}
