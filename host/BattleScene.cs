// The start: the part of the Main scene that holds BattleCameraPresenter and what it uses, and its prefabs.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiniJSON;
using PathologicalGames;
using UnityEngine;

public static class BattleScene
{
    // The enemy ids (EnemyType.Id): the "Enemy" pool spawns its prefabs by these names.
    static IEnumerable<string> EnemyIds()
    {
        return ((List<object>)Json.Deserialize(MainScene.Data("EnemyTypeContainer").text)).Select(e => (string)((IDictionary<string, object>)e)["id"]);
    }

    static IEnumerable<Dictionary<string, object>> MemberTypes()
    {
        return ((List<object>)Json.Deserialize(MainScene.Data("NervMemberTypeContainer").text)).Cast<Dictionary<string, object>>();
    }

    // The background numbers of the stage table (column StageBase): Prefabs/StageBase/stage_<n>.
    static IEnumerable<string> StageBaseNumbers()
    {
        return File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "table_stage.csv")).Skip(1)
            .Where(l => l.Contains(',')).Select(l => l.Split(',')[1]).Distinct();
    }

    public static void RegisterAssets()
    {
        MainScene.Prefab("Prefabs/BattleScreen/StageBase", r => r.AddComponent<StageBaseImage>());
        foreach (var n in StageBaseNumbers()) MainScene.Prefab("Prefabs/StageBase/stage_" + n, r => { });
        MainScene.Prefab("Prefabs/BattleScreen/GoldWhenResume", r => r.AddComponent<GoldWhenResume>());
        MainScene.Prefab("Prefabs/BattleScreen/RebirthRewardMana", r => r.AddComponent<RebirthRewardMana>());
        MainScene.Prefab("Prefabs/BattleScreen/RewardManaBox", r => r.AddComponent<RewardManaBox>());
        MainScene.Prefab("Prefabs/Camp/EnemyCamp", r => r.AddComponent<EnemyCampUI>());
        MainScene.Prefab("Prefabs/Camp/MemBerCamp", r =>
        {
            var camp = r.AddComponent<MemberCampContainer>();
            camp.targetPoint = MainScene.Node("targetPoint", r.transform);
            // Positions of the members: prefab assets named by member id, copied under the camp.
            camp.memberPos = MemberTypes().Select(m => Resources.Prefab(Inactive((string)m["id"]))).ToArray();
        });
        foreach (var id in EnemyIds()) MainScene.Prefab("Prefabs/Enemy/" + id, Animated);
        // The members (their attack effects come with EffectContainer's, in the UI part).
        foreach (var m in MemberTypes()) MainScene.Prefab("Prefabs/BoneAnimation/" + (string)m["prefab"], Animated);
    }

    public static void Build()
    {
        foreach (var name in new[] { "Enemy", "AttackDead" })
            MainScene.Make<SpawnPool>(name, pool =>
            {
                if (name == "Enemy")
                    foreach (var id in EnemyIds()) pool.prefabs[id] = Resources.Load<GameObject>("Prefabs/Enemy/" + id).transform;
            });
        MainScene.Make<BattleCameraPresenter>("Battle Camera", p =>
        {
            p.uiCameraPresenter = UnityEngine.Object.FindObjectOfType<UICameraPresenter>();
            p.gameObject.AddComponent<MainTapAttackerPresenter>();
        });
    }

    // An enemy or member: a SmoothMoves bone animation with AnimationBase and its anchors.
    static void Animated(GameObject root)
    {
        root.AddComponent<SmoothMoves.BoneAnimation>();
        var animation = root.AddComponent<AnimationBase>();
        animation.center = MainScene.Node("center", root.transform).transform;
        animation.top = MainScene.Node("top", root.transform).transform;
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        return go;
    }
}
