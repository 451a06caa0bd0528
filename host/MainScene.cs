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
    }

    // A new object with the component, its fields set as the scene file holds them before Awake.
    static T Make<T>(string name, Action<T> set) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        var component = go.AddComponent<T>();
        set(component);
        go.SetActive(true);
        return component;
    }

    static TextAsset Data(string name)
    {
        return new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "Data", name + ".json")));
    }
}
