/*
 * Parses the assigned JSON text asset, a top-level array of skill objects, into SkillType
 * instances in Awake. It then serves them as a list or by id, so All and Get depend on Awake
 * having run.
 */
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Linq;

public class SkillTypeContainer : MonoBehaviour
{
    public TextAsset json;
    //==============================================================================
    private SkillType[] all;
    //==============================================================================
    void Awake()
    {
            all = ((IList<object>)Json.Deserialize(json.text)).Cast<IDictionary<string, object>>().Select(x => new SkillType(x)).ToArray();
    }
    //==============================================================================
    public IEnumerable<SkillType> All { get { return all; } }
    //==============================================================================
    public SkillType Get(string id)
    {
        // Returns the first type whose id matches, or null when none does.
        return all.FirstOrDefault(x => x.Id == id);
    }
    //==============================================================================
}
