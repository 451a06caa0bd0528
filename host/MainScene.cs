// The start: builds in code the objects of the "Main" scene with the components and references a
// scene file would hold, and registers the prefabs and assets the game loads.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class MainScene
{
    // The type containers under ModelTypeContainer; each reads Data/<its class name>.json.
    static readonly Type[] ModelTypes = {
        typeof(EnemyTypeContainer), typeof(SkillTypeContainer), typeof(NervMemberTypeContainer), typeof(HeroTypeContainer),
        typeof(CardTypeContainer), typeof(ShopTypeGameContainer), typeof(ShopTypeStoreContainer), typeof(AchievementTypeContainer),
        typeof(StoryTypeContainer), typeof(CardPool), typeof(StageTypeContainer), typeof(DialogButtonTypes) };

    // The prefabs, sprite sets and other assets that Resources.Load finds, made once per start.
    public static void RegisterAssets()
    {
        UiScene.RegisterAssets();
        BattleScene.RegisterAssets();
        EventScene.RegisterAssets();
        StoryScene.RegisterAssets();
        AdScene.RegisterAssets();
        DebugScene.RegisterAssets();
    }

    public static void Build()
    {
        // Scene order is Awake order: the texts first (card abilities read them while their
        // container awakes), then the type containers, then the model that loads the save.
        Make<Localization>("Localization", l => { l.jsons = new[] { Data("Localization") }; l.defaultLanguage = "en"; });
        Make<ModelTypeContainer>("ModelTypeContainer", c => c.modelTypes = ModelTypes.Select(type =>
        {
            var go = new GameObject(type.Name);
            go.transform.SetParent(c.transform, false);
            // StageTypeContainer reads its stages from StreamingAssets: no json.
            type.GetField("json").SetValue(go.AddComponent(type), type == typeof(StageTypeContainer) ? null : Data(type.Name));
            return go;
        }).ToArray());
        Make<GameModel>("GameModel", m =>
        {
            m.defaultMoneyInventoryJson = Data("DefaultMoneyInventory");
            m.defaultNervMemberInventoryJson = Data("DefaultNervMemberInventory");
            m.defaultHeroInventoryJson = Data("DefaultHeroInventory");
            m.defaultSkillInventoryJson = Data("DefaultSkillInventory");
            m.gameObject.AddComponent<Autosave>();
        });
        // GameModel has loaded in its Awake: each presenter builds its part at once, so what it looks
        // up comes first: the UI needs the event presenter and the story objects (the tutorial too),
        // and hides the debug overlay, which looks up the ad objects.
        EventScene.Build();
        StoryScene.Build();
        AdScene.Build();
        DebugScene.Build();
        UiScene.Build();
        BattleScene.Build();
    }

    // An object with a RectTransform under the parent (a root when null), then the components,
    // which awake at once when the parent is active.
    public static GameObject Node(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    // A prefab registered under its Resources path, built inactive so that nothing in it awakes.
    public static GameObject Prefab(string path, Action<GameObject> build)
    {
        var root = new GameObject(Path.GetFileName(path), typeof(RectTransform));
        root.SetActive(false);
        build(root);
        Resources.Register(path, root);
        return root;
    }

    // A new object with the component, its fields set as the scene file holds them before Awake.
    public static T Make<T>(string name, Action<T> set) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var component = go.AddComponent<T>();
        set(component);
        go.SetActive(true);
        return component;
    }

    public static TextAsset Data(string name)
    {
        return new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "Data", name + ".json")));
    }
}
