/*
 * Loads every enemy type from a JSON array in a text asset during Awake, records their count and
 * the current game model, and finds types by id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class EnemyTypeContainer : MonoBehaviour
{
    public TextAsset json;

    private EnemyType[] all;

    private GameModel model;

    private System.Collections.Generic.IDictionary<int, StageType> stageTypes;

    private int Len;

    void Awake()
    {
        all = ((IList) MiniJSON.Json.Deserialize(json.text)).Cast<IDictionary<string, object>>()
            .Select(x => new EnemyType(x)).ToArray();
        Len = all.Length;
        model = GameModel.Current;
    }

    public IEnumerable<EnemyType> All
    {
        get { return all; }
    }

    public EnemyType Get(string id)
    {
        // A linear search that returns the first entry with a matching id, or null when none
        // matches.
        return all.FirstOrDefault(x => x.Id == id);
    }
}
