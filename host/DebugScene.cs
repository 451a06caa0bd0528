// The start: the part of the Main scene that holds the debug overlay and the framework components, and its prefabs.
using UnityEngine;
using UnityEngine.UI;

public static class DebugScene
{
    public static void RegisterAssets()
    {
    }

    public static void Build()
    {
        // The debug overlay: the drawer with the values its editor Reset gives, then the presenters
        // that fill it (after the drawer's Awake has made its panel). ObjectSetActive names it for
        // the debug button's toggle (and UICameraPresenter's, when it builds the interface later).
        MainScene.Make<DebugGuiDrawer>("DebugGui", d =>
        {
            d.title = string.Empty;
            d.guiHeight = 480;
            d.normalizedRect = new Rect(0, 0, 1, 1);
            d.padding = new RectOffset(0, 0, 0, 0);
            d.gameObject.AddComponent<MainGuiPresenter>().drawer = d;
            var drawer = d.gameObject.AddComponent<DrawerGuiPresenter>();
            drawer.drawer = d;
            drawer.gameModel = Object.FindObjectOfType<GameModel>();
            d.gameObject.AddComponent<ObjectSetActive>();
        });
        MainScene.Node("DebugButton", null, typeof(Image), typeof(Button), typeof(DebugGuiAddEvent)).SetActive(true);
        MainScene.Make<LoggerPresenter>("LoggerPresenter", l => { });
        // Counts the play time that the overlay's statistics show.
        MainScene.Make<PlayTimeCounterPresenter>("PlayTimeCounterPresenter", p => { });
    }
}
