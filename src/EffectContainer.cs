using UnityEngine;

/// <summary>
/// Scene singleton that hands out effect prefabs (a ParticleSystem at the root, or the member's
/// attack object) by id, loaded from Resources/Prefabs/Effect/&lt;kind&gt;/&lt;name&gt; and cached.
/// </summary>
public class EffectContainer : PrefabContainerBase<EffectContainer>
{
    /// <summary>
    /// An empty id gives the plain tap effect.
    /// </summary>
    public GameObject GetTapEffect(string id)
    {
        return Load("TapEffect", "Effect_Tap" + id);
    }

    public GameObject GetHitEffect(string id)
    {
        return Load("HitEffect", id);
    }

    public GameObject GetSkillEventEffect(string id)
    {
        return Load("SkillEventEffect", id);
    }

    /// <summary>
    /// The member's projectile, named after its prefab plus "_atk" (MemberAttackBattleBase reads the
    /// id back from that name).
    /// </summary>
    public GameObject GetMemberAtkEffect(string prefabName)
    {
        return Load("MemberAtkEffect", prefabName + "_atk");
    }

    /// <summary>
    /// The burst where a member's projectile hits (spawned through the "AttackDead" pool).
    /// </summary>
    public GameObject GetDeadEffect(string id)
    {
        return Load("AttackDeadEffect", id);
    }

    GameObject Load(string kind, string id)
    {
        return Load("Prefabs/Effect", kind, id);
    }
}
