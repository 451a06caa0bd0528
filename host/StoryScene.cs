// The start: the part of the Main scene that holds the tutorial's story and the story screens' objects, and its prefabs:
// the version records, the StoryLoader with its five Downloaders, the catalogue (DownloadJson), the
// Tutorial with its references; the story player, its text and character balloons, the
// download-failed, unlock and tutorial dialogs, and the story art (blank, named).
using System;
using System.IO;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public static class StoryScene
{
    // The art the bundled first story names: Resources Story/Image/<name> (a SpriteRenderer prefab)
    // and Story/<Bgm|Se|Voice>/<name>.
    static readonly string[] Images = { "bg_city", "ren_normal", "ren_smile", "aki_normal", "mio_normal" };
    static readonly string[] Clips = { "Bgm/bgm_story", "Se/se_alarm", "Voice/ren_1", "Voice/aki_1" };
    // The pictures in the served story's image bundle: a bundle's GameObject is the prefab under Bundles/<name>.
    static readonly string[] BundleImages = { "bg_sea", "mina_normal", "ren_normal" };

    static TutorialDialog tutorialDialog;

    public static void RegisterAssets()
    {
        foreach (var name in Images) Picture("Story/Image/" + name);
        foreach (var name in BundleImages) Picture("Bundles/" + name);
        foreach (var clip in Clips) Resources.Register("Story/" + clip, new AudioClip { name = Path.GetFileName(clip) });
        MainScene.Prefab("Prefabs/Story/Se/se_story_balloon", r => r.AddComponent<AudioSource>().clip = new AudioClip { name = "se_story_balloon" });
        MainScene.Prefab("Prefabs/Story/StoryPlayer", BuildPlayer);
        MainScene.Prefab("Prefabs/Story/TextBalloon/Narration", r => Balloon<StoryNarrationBalloon>(r));
        MainScene.Prefab("Prefabs/Story/TextBalloon/Callout", r => Balloon<StoryCalloutBalloon>(r));
        MainScene.Prefab("Prefabs/Story/TextBalloon/Normal", r =>
        {
            Balloon<StoryNormalBalloon>(r);
            foreach (var side in new[] { "Left", "Center", "Right" }) MainScene.Node(side, r.transform, typeof(Image));
        });
        foreach (var name in new[] { "Heart", "Note", "Shock", "Shy", "Sweat" })
            MainScene.Prefab("Prefabs/Story/CharBalloon/" + name, r =>
            {
                r.AddComponent<Image>();
                var balloon = r.AddComponent<StoryBalloon>();
                balloon.type = StoryBalloon.StoryCharBalloonEffectType.Scale;
                balloon.fromScale = Vector3.one * 0.8f;
                balloon.toScale = Vector3.one;
                balloon.curve = AnimationCurve.Linear(0, 0, 1, 1);
                balloon.loopType = LoopType.Yoyo;
            });
        MainScene.Prefab("Prefabs/Story/CharBalloon/Thinking", r =>
        {
            r.AddComponent<StoryBalloonThinking>();
            foreach (var dot in new[] { "1", "2", "3" }) MainScene.Node(dot, r.transform, typeof(Image));
        });
        // StoryDownloadFailedDialog closes its CommonDialog itself; the unlock dialog is shown, closed
        // and destroyed by its own flags (no code does it).
        MainScene.Prefab("Prefabs/Dialog/StoryDownloadFailedDialog", r =>
        {
            Dialog(r, typeof(CommonDialog), true, false, false, false);
            r.AddComponent<StoryDownloadFailedDialog>();
        });
        MainScene.Prefab("Prefabs/Dialog/StoryUnlockDialog", r => Dialog(r, typeof(StoryUnlockDialog), true, true, true, true));
        // The tutorial's dialog (a prefab the Tutorial references): the tutorial goes on when it has
        // closed, so it closes and destroys itself on Ok.
        var dialog = MainScene.Node("TutorialDialog", null);
        dialog.SetActive(false);
        Dialog(dialog, typeof(TutorialDialog), false, false, true, true);
        tutorialDialog = Resources.Prefab(dialog).GetComponent<TutorialDialog>();
    }

    // Built before the UI: the story screen finds the loader and the catalogue by tag when it awakes.
    public static void Build()
    {
        var (loader, catalogue) = BuildLoader();

        // Found by tag when BattleCameraPresenter awakes.
        MainScene.Make<Tutorial>("Tutorial", tutorial =>
        {
            tutorial.gameObject.tag = "Tutorial";
            tutorial.storyLoader = loader;
            tutorial.downloadJson = catalogue;
            tutorial.storyPlayerPrefab = Resources.Load<Story.StoryPlayer>("Prefabs/Story/StoryPlayer");
            tutorial.downloadFailedDialogPrefab = Resources.Load<StoryDownloadFailedDialog>("Prefabs/Dialog/StoryDownloadFailedDialog");
            tutorial.dialogPrefab = tutorialDialog;
        });
    }

    // The version records, the StoryLoader with its five Downloaders and the catalogue (DownloadJson),
    // found by tag; the Main and StorySelect scenes hold them.
    public static (StoryLoader, DownloadJson) BuildLoader()
    {
        // Found by tag in the Downloaders' Awake.
        MainScene.Make<RemoteVersionJson>("RemoteVersionJson", v => v.gameObject.tag = "RemoteVersionJson");
        MainScene.Make<LocalVersionJson>("LocalVersionJson", v => v.gameObject.tag = "LocalVersionJson");
        var loader = MainScene.Make<StoryLoader>("StoryLoader", l =>
        {
            l.gameObject.tag = "StoryLoader";
            foreach (var name in new[] { "json", "image", "bgm", "se", "voice" }) MainScene.Node(name, l.transform, typeof(Downloader));
        });
        var catalogue = MainScene.Make<DownloadJson>("DownloadJson", d =>
        {
            d.gameObject.tag = "DownloadJson";
            d.gameObject.AddComponent<Downloader>();
        });
        return (loader, catalogue);
    }

    // The player: its parts are found by child name when it awakes; the fades need a sprite to run.
    static void BuildPlayer(GameObject r)
    {
        var t = r.transform;
        var player = r.AddComponent<Story.StoryPlayer>();
        r.AddComponent<StoryEffect>();
        SetField(player, "mixer", new AudioMixer { name = "StoryMixer" });
        MainScene.Node("Background", t, typeof(Image));
        Sprite(MainScene.Node("BackgroundFade", t, typeof(Image)));
        foreach (var side in new[] { "Left", "Center", "Right" }) MainScene.Node(side, t, typeof(Image), typeof(StoryCharEffect));
        MainScene.Node("DummyText", t, typeof(Text));
        MainScene.Node("Click", t, typeof(Image), typeof(Button));
        var scroll = MainScene.Node("Scroll", t, typeof(Image), typeof(Button), typeof(ScrollRect));
        scroll.GetComponent<ScrollRect>().content = (RectTransform)MainScene.Node("Contents", scroll.transform).transform;
        MainScene.Node("Skip", t, typeof(Image), typeof(Button));
        Sprite(MainScene.Node("Fade", t, typeof(Image)));
        foreach (var source in new[] { "Bgm", "Se", "Voice" }) MainScene.Node(source, t, typeof(AudioSource));
    }

    // A text balloon: the body text (the first Text) in its frame, then the callout's name, voice
    // button and party icons, and the next-arrow.
    static void Balloon<T>(GameObject r) where T : StoryNarrationBalloon
    {
        var t = r.transform;
        var frame = MainScene.Node("Frame", t);
        var body = MainScene.Node("Text", frame.transform, typeof(Text), typeof(ContentSizeFitter));
        if (typeof(T) != typeof(StoryNarrationBalloon))
        {
            MainScene.Node("Name", t, typeof(Text));
            MainScene.Node("VoiceButton", t, typeof(Image), typeof(Button));
            foreach (var party in new[] { "Land", "Sea", "Sky", "Mob" }) MainScene.Node(party, t, typeof(Image));
        }
        MainScene.Node("NextArrow", t, typeof(Image), typeof(StoryBalloonArrow));
        var balloon = r.AddComponent<T>();
        SetField(balloon, "textTransform", body.transform);
        SetField(balloon, "frameTransform", frame.transform);
        SetField(balloon, "element", r.AddComponent<LayoutElement>());
    }

    // A dialog: its component with its flags, and the children it finds by name (OneButtonDialog,
    // TwoButtonDialog): Background with Title, Description, Ok (OkLabel) and, for two buttons, Cancel (CancelLabel).
    static void Dialog(GameObject r, Type type, bool cancel, bool autoShow, bool autoClose, bool autoDestroy)
    {
        var dialog = r.AddComponent(type);
        SetField(dialog, "autoShow", autoShow);
        SetField(dialog, "autoClose", autoClose);
        SetField(dialog, "autoDestroy", autoDestroy);
        var background = MainScene.Node("Background", r.transform, typeof(Image)).transform;
        MainScene.Node("Title", background, typeof(Text));
        MainScene.Node("Description", background, typeof(Text));
        MainScene.Node("OkLabel", MainScene.Node("Ok", background, typeof(Image), typeof(Button)).transform, typeof(Text));
        if (cancel) MainScene.Node("CancelLabel", MainScene.Node("Cancel", background, typeof(Image), typeof(Button)).transform, typeof(Text));
    }

    static void Picture(string path)
    {
        MainScene.Prefab(path, r => r.AddComponent<SpriteRenderer>().sprite = new Sprite { name = Path.GetFileName(path) });
    }

    static void Sprite(GameObject go) { go.GetComponent<Image>().sprite = new Sprite { name = go.name }; }

    static void SetField(object target, string name, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null) { field.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }
}
