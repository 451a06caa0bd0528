using UnityEngine;
using PathologicalGames;

/// <summary>
/// Scene singleton that hands out sound prefabs (an AudioSource at the root) by id, loaded from
/// Resources/Prefabs/Sound/&lt;kind&gt;/&lt;id&gt; and cached. Event sounds are played at once through
/// the "Se" pool, because their callers only ask for them.
/// </summary>
public class SoundContainer : PrefabContainerBase<SoundContainer>
{
    /// <summary>
    /// Plays a one-shot UI or event sound and returns the playing object (null when the id is unknown).
    /// </summary>
    public GameObject GetEventEffect(string id)
    {
        var prefab = Load("Event", id);
        if (prefab == null)
        {
            return null;
        }
        return PoolManager.Pools["Se"].Spawn(prefab.GetComponent<AudioSource>()).gameObject;
    }

    public GameObject GetBGM(string id)
    {
        return Load("Bgm", id);
    }

    public GameObject GetHitEffect(string id)
    {
        return Load("Hit", id);
    }

    public GameObject GetDeadEffect(string id)
    {
        return Load("Dead", id);
    }

    GameObject Load(string kind, string id)
    {
        return Load("Prefabs/Sound", kind, id);
    }
}
