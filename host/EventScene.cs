// The start: the part of the Main scene that holds EventCameraPresenter and what it uses, and its prefabs:
// the dialog and skill-event containers it instantiates, the dialogs (Prefabs/Dialog/dialog_<id>), the
// rebirth overlay (Prefabs/SkillEvent/RebirthEventObj) and the skill cut-in with its pictures.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;

public static class EventScene
{
    // DialogBox dialogs built alike: icon, close button, title/description text boxes (+ a click button).
    static readonly (string id, Type type, int texts)[] Dialogs = {
        ("skill", typeof(SkillModelDialogBox), 2), ("card", typeof(CardModelDialogBox), 3),
        ("release", typeof(ReleaseDialogBox), 2), ("ad", typeof(AdRewardDialogBox), 1) };

    public static void RegisterAssets()
    {
        foreach (var d in Dialogs)
            Dialog(d.id, root =>
            {
                var box = (DialogBox)root.AddComponent(d.type);
                box.iCon = Add<Image>("Icon", root.transform);
                box.closeButton = Add<Button>("DialogClose", root.transform);
                box.textBox = Enumerable.Range(0, d.texts).Select(i => TextBox("TextBox" + i, root.transform)).ToArray();
                if (box is ReleaseDialogBox release) release.clickButton = Add<Button>("DialogOk", root.transform);
                if (box is AdRewardDialogBox ad) ad.clickButton = Add<Button>("DialogOk", root.transform);
            });
        Dialog("member", root =>
        {
            var list = root.AddComponent<MemberModelDialogListBox>();
            list.iCon = Add<Image>("Background", root.transform);
            list.closeButton = Add<Button>("DialogClose", root.transform);
            list.content = MainScene.Node("Content", root.transform);
            list.itemBoxPrefab = Add<MemberSkillItemBox>("SkillItem", list.content.transform);
            list.itemBoxPrefab.iCon = Add<Image>("Icon", list.itemBoxPrefab.transform);
            list.itemBoxPrefab.textBox = new[] { TextBox("TextBox0", list.itemBoxPrefab.transform), TextBox("TextBox1", list.itemBoxPrefab.transform) };
            var center = Add<MemberDialogCharacterCenter>("Character", root.transform);
            var t = center.transform;
            center.memberDialog = list;
            center.iCon = Add<Image>("MainImage", t);
            center.name = Add<Text>("Name", t);
            center.cvName = Add<Text>("CvName", t);
            center.dpsNumber = Add<Text>("Dps", t);
            center.lvNumber = Add<Text>("Level", t);
            center.ageNumber = Add<Text>("Age", t);
            center.heightNumber = Add<Text>("Height", t);
            center.BloodType = Add<Text>("BloodType", t);
            center.explain = Add<Text>("Explain", t);
        });
        Dialog("gacha_animation", root =>
        {
            var dialog = root.AddComponent<NormalDialog>();
            dialog.icon = Add<Image>("Icon", root.transform);
            dialog.name = Add<Text>("Name", root.transform);
            dialog.closeButton = Add<Button>("DialogClose", root.transform);
        });
        Dialog("gold_when", root =>
        {
            var dialog = root.AddComponent<GoldWhenResumeDialog>();
            dialog.goldText = Add<Text>("Gold", root.transform);
            dialog.clickButton = Add<Button>("DialogOk", root.transform);
        });
        // The confirmation dialog finds its parts by child name (OneButtonDialog, TwoButtonDialog).
        Dialog("input_back", root =>
        {
            root.AddComponent<InputBackDialog>();
            var background = MainScene.Node("Background", root.transform).transform;
            Add<Text>("Title", background);
            Add<Text>("Description", background);
            Add<Text>("OkLabel", Add<Button>("Ok", background).transform);
            Add<Text>("CancelLabel", Add<Button>("Cancel", background).transform);
        });
        // Full-screen overlays: the Image on the root is what FadeInOutBase colours.
        foreach (var id in new[] { "fadeInOut", "thunderbolt_light" })
            Dialog(id, root => { root.AddComponent<Image>(); root.AddComponent<FadeInOutBase>(); });
        Dialog("tap_damage", root => root.AddComponent<TextFadeInOutBase>().target = root.AddComponent<Text>());
        // The boss hints: no script (nothing in src removes them again).
        foreach (var id in new[] { "boss_battle_large", "boss_battle_mini" })
            Dialog(id, root => { });

        MainScene.Prefab("Prefabs/SkillEvent/RebirthEventObj", root =>
        {
            root.AddComponent<CanvasGroup>();
            root.AddComponent<RebirthControl>();
        });

        // The cut-in's pictures (prefabs with a SpriteRenderer), as its rows name them; its voices are
        // registered with the other sounds (UiScene).
        foreach (var row in Rows("Cutin"))
            foreach (var key in new[] { "char_1", "char_2", "char_3", "serif_1", "serif_2", "serif_3" })
            {
                var name = (string)row[key];
                MainScene.Prefab("TexturePrefabs/" + name, root => root.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name });
            }
    }

    public static void Build()
    {
        var root = MainScene.Node("Event Camera", null);
        root.SetActive(false);
        var presenter = root.AddComponent<EventCameraPresenter>();
        presenter.prefabs = new[]
        {
            Asset("DialogViewContainer", go =>
                go.AddComponent<DialogViewContainer>().priority = new[] { MainScene.Node("Priority0", go.transform) }),
            Asset("SkillEventContainer", go => go.AddComponent<SkillEventContainer>()),
        };
        Cutin(root.transform);
        root.SetActive(true);
    }

    // The skill cut-in (Views.Cutin): its parts are found by child name; its own "background" comes
    // before the panels' ones. Each panel (CutinType) has direct children background, char, serif.
    static void Cutin(Transform parent)
    {
        var cutin = MainScene.Node("Cutin", parent, typeof(CanvasGroup), typeof(Views.Cutin));
        typeof(Views.Cutin).GetField("json", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cutin.GetComponent<Views.Cutin>(), MainScene.Data("Cutin"));
        var root = MainScene.Node("Root", cutin.transform).transform;
        MainScene.Node("background", root, typeof(Image));
        MainScene.Node("foreground", root, typeof(Image), typeof(Button));
        foreach (var panel in new[] { "land", "sea", "sky" })
        {
            var t = MainScene.Node(panel, root, typeof(Views.CutinType)).transform;
            foreach (var part in new[] { "background", "char", "serif" }) MainScene.Node(part, t, typeof(Image));
        }
    }

    // A dialog prefab under Resources: Prefabs/Dialog/dialog_<id>.
    static void Dialog(string id, Action<GameObject> build) { MainScene.Prefab("Prefabs/Dialog/dialog_" + id, build); }

    // A prefab asset that is not under Resources (a field of a scene object references it).
    static GameObject Asset(string name, Action<GameObject> build)
    {
        var root = new GameObject(name, typeof(RectTransform));
        root.SetActive(false);
        build(root);
        return Resources.Prefab(root);
    }

    static T Add<T>(string name, Transform parent) where T : Component { return MainScene.Node(name, parent, typeof(T)).GetComponent<T>(); }

    // A TextItemBox with its Title and Description texts.
    static TextItemBox TextBox(string name, Transform parent)
    {
        var box = Add<TextItemBox>(name, parent);
        box.title = Add<Text>("Title", box.transform);
        box.description = Add<Text>("Description", box.transform);
        return box;
    }

    static List<Dictionary<string, object>> Rows(string data)
    {
        return ((List<object>)Json.Deserialize(MainScene.Data(data).text)).Cast<Dictionary<string, object>>().ToList();
    }
}
