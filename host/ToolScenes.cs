// The start: the game's small scenes beside Main, built in code with the fields and tags a scene
// file would give them, opened with `load <scene>` as Application.LoadLevel opens them:
// StorySelect (the story menu that plays any listed story), AppList (the more-apps test screen) and
// LightGame (the framework's self-test, unlockable button, ranking and notification scheduler).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class ToolScenes
{
    public static void Register()
    {
        SceneManager.Register("StorySelect", StorySelect);
        SceneManager.Register("AppList", AppList);
        SceneManager.Register("LightGame", LightGame);
        MainScene.Prefab("Prefabs/Story/StoryMenuItem", r =>
        {
            r.AddComponent<Image>();
            r.AddComponent<Button>();
            MainScene.Node("Text", r.transform, typeof(Text));
            r.AddComponent<StoryMenuItem>();
        });
    }

    static void StorySelect()
    {
        StoryScene.BuildLoader();
        MainScene.Make<PathologicalGames.SpawnPool>("Se", p => { });
        MainScene.Node("EventScreenCanvas", null, typeof(Canvas));
        // The story player hides the ad banner while it plays.
        if (GameObject.FindWithTag("Banner") == null) MainScene.Node("Banner", null).tag = "Banner";
        var player = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Story/StoryPlayer"));
        player.tag = "StoryPlayer";
        player.SetActive(true);
        MainScene.Make<StorySelector>("StorySelector", s => MainScene.Node("Contents", s.transform));
    }

    static void AppList()
    {
        var appList = MainScene.Make<AppList>("AppList", a => AdScene.Set(a, "key", "tapbattle"));
        MainScene.Make<AppListTestGUI>("AppListTestGUI", t => AdScene.Set(t, "appList", appList));
    }

    static void LightGame()
    {
        MainScene.Make<LightGameUnlockableItemController>("LightGameUnlockableItemController", c => { });
        MainScene.Make<LightGameUnlockableButton>("LightGameUnlockableButton", b =>
        {
            AdScene.Set(b, "lockedButton", Button("Locked"));
            AdScene.Set(b, "unlockedButton", Button("Unlocked"));
        });
        MainScene.Make<LightGameRankingDataManager>("LightGameRankingDataManager", r => { });
        MainScene.Make<LightGameNotificationScheduler>("LightGameNotificationScheduler", s =>
        {
            var type = typeof(LightGameNotificationScheduler).GetNestedType("Notification", System.Reflection.BindingFlags.NonPublic);
            var notifications = Array.CreateInstance(type, 1);
            notifications.SetValue(Activator.CreateInstance(type, 3600, "Come back", false, false), 0);
            AdScene.Set(s, "sendNotificationsInDebugBuilds", true);
            AdScene.Set(s, "optimizeTimes", false);
            AdScene.Set(s, "simpleNotifications", notifications);
        });
        MainScene.Make<LightGameAchievementsTest>("LightGameAchievementsTest", t => { });
    }

    // A button prefab (blank art) whose label says which it is.
    static GameObject Button(string label)
    {
        var button = MainScene.Node(label + "Button", null, typeof(Image), typeof(Button));
        button.SetActive(false);
        MainScene.Node("Label", button.transform, typeof(Text)).GetComponent<Text>().text = label;
        return Resources.Prefab(button);
    }
}
