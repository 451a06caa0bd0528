/*
 * Exercises the story catalogue, story downloads and the tutorial chain by starting the game from
 * hand-written saves and reading back the screen text, the files left in the data directory, and
 * the save. Start sets GAME_URL_MAP, which points downloads at a local served folder or leaves
 * them unreachable. Dispose clears that variable after every test, so no test inherits another's
 * server. Each test must call Start before any Game.Run. FrameLoop.Run then advances frames so
 * downloads, dialogs and saves can complete before the next assertion.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The story and tutorial jobs, with the story server's stand-in files (stubs/server, copied beside the tests).
public class StoryTests : IDisposable
{
    /// <summary>
    /// Done is the body of a save object without its outer braces. The other saves append fields to
    /// it after a comma, and Start wraps the result in braces.
    /// </summary>
    const string Done = Game.TutorialDone;
    // Stage 10 reached, the second story unlocked and its unlock dialog already seen.
    const string Unlocked = Done + ",\"statistics\":{\"stage_total_count\":10},\"story_inventory\":{\"storys\":[{\"id\":\"Story01_02\",\"show_unlock_dialog\":true}]}";

    /// <summary>
    /// The served folder sits beside the test binaries, under server/story-assets.
    /// </summary>
    static string Served { get { return Path.Combine(AppContext.BaseDirectory, "server", "story-assets"); } }
    static string Server { get { return ServerAt(Served); } }
    /// <summary>
    /// The map value pairs the download base address with a file URL for the given folder, joined
    /// by an equals sign.
    /// </summary>
    static string ServerAt(string folder) { return "https://downloads.example/story-assets=file://" + folder; }

    // Starts on that save (a fresh one when null) with the story server (or that server folder) reachable or not.
    static string Start(string save, bool online = true, string dir = null, string server = null)
    {
        // Offline runs set an empty map, so the downloads below cannot reach the served folder and
        // fail.
        Environment.SetEnvironmentVariable("GAME_URL_MAP", online ? ServerAt(server ?? Served) : "");
        // Passing an existing directory, as the restart test does, starts again on whatever the
        // earlier run saved there.
        dir = dir ?? Game.NewDataDirectory();
        // A null save writes no data.json, so the game starts as a first launch.
        if (save != null) File.WriteAllText(Path.Combine(dir, "data.json"), "{" + save + "}");
        return Game.Start(dir);
    }

    /// <summary>
    /// xUnit disposes the class instance after each test, which clears the map before the next test
    /// runs.
    /// </summary>
    public void Dispose() { Environment.SetEnvironmentVariable("GAME_URL_MAP", null); }

    static string Player() { return Game.Show("StoryPlayer(Clone)"); }

    // Taps through the story that is showing (the finger on its Click button) until it closes.
    static void PlayToTheEnd()
    {
        // Taps are capped at 20, each followed by four frames, so a story that never closes fails
        // the assertion below instead of looping forever.
        for (var i = 0; i < 20 && GameObject.Find("StoryPlayer(Clone)") != null; i++) { Game.Run("click Click"); FrameLoop.Run(4); }
        Assert.Null(GameObject.Find("StoryPlayer(Clone)"));
    }

    // The name of the picture or sound on that part of the story player.
    static string Part(string name)
    {
        var part = GameObject.Find("StoryPlayer(Clone)").transform.Find(name);
        // Sound parts report their AudioSource clip's name and every other part reports its Image
        // sprite's name. A missing part makes this throw.
        return part.GetComponent<AudioSource>() != null ? part.GetComponent<AudioSource>().clip.name : part.GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void TheStoryTabListsTheCatalogueAndReachingStageTenUnlocksTheSecondStoryWithItsDialog()
    {
        // The save stands one stage short of ten. The assertions after the tap expect the second
        // story's unlock dialog and a lock at stage 20, so stage ten is reached during that tap.
        Start(Done + ",\"statistics\":{\"stage_total_count\":9},\"main_battle\":{\"progress\":{\"round\":9,\"wave\":11,\"boss\":false}},"
            + "\"skill_inventory\":{\"skills\":[{\"id\":\"skill_00\",\"level\":100,\"isBuyCompleted\":true}]}");
        Game.Run("click Tab(Clone)#6");
        var list = Game.Show("storyScreen(Clone)");
        Assert.Contains("Title: \"Chapter 1\"", list);
        Assert.Contains("Title: \"Chapter 2\"", list);
        Assert.Contains("Lock/LockText: \"Unlocks at stage 10\"", list);

        Game.Run("tap 3");
        FrameLoop.Run(1);
        // The unlock dialog is shown on EventScreenCanvas rather than inside the story screen.
        Assert.Contains("StoryUnlockDialog(Clone)/Background/Description: \"A new story is unlocked.\"", Game.Show("EventScreenCanvas"));
        Assert.Contains("Lock/LockText: \"Unlocks at stage 20\"", Game.Show("storyScreen(Clone)"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void PastTheTutorialChoosingTheServedStoryDownloadsItsScriptAndBundlesAndKeepsThemWithTheirVersions()
    {
        var dir = Start(Unlocked);
        // Unlocked builds on Done, so no tutorial dialog interrupts the story.
        Assert.DoesNotContain("TutorialDialog", Game.Show());
        Game.Run("click Tab(Clone)#6");
        Game.Run("click StoryButton#2");
        // Six frames give the script and bundles time to download before the first line is
        // expected.
        FrameLoop.Run(6);
        Assert.Contains("Narration(Clone)/Frame/Text: \"The tide brings a stranger.\"", Player());
        // The script and four bundles must each be in the data directory and be recorded in
        // downloadedVersions.json with version 1.
        foreach (var name in new[] { "Story01_02.json", "story01_02_image.unity3d", "story01_02_bgm.unity3d", "story01_02_se.unity3d", "story01_02_voice.unity3d" })
        {
            Assert.True(File.Exists(Path.Combine(dir, name)), name);
            Assert.Contains("\"" + name + "\":\"1\"", File.ReadAllText(Path.Combine(dir, "downloadedVersions.json")));
        }
        Assert.Equal("bg_sea", Part("Background"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void APlayedStoryShowsItsLinesBalloonsPicturesAndSoundsTapByTapThenReturnsToTheListAsRead()
    {
        var dir = Start(Unlocked);
        Game.Run("click Tab(Clone)#6");
        Game.Run("click StoryButton#2");
        FrameLoop.Run(6);
        // Background music is already playing on the opening narration, before the first tap.
        Assert.Equal("bgm_sea", Part("Bgm"));
        Game.Run("click Click");
        FrameLoop.Run(3);
        var shown = Player();
        Assert.Contains("Normal(Clone)/Frame/Text: \"Is this the base?\"", shown);
        Assert.Contains("Normal(Clone)/Name: \"Mina\"", shown);
        Assert.Equal("mina_normal", Part("Left"));
        Assert.Equal("mina_1", Part("Voice"));
        // The Note object is the balloon effect shown with this line.
        Assert.NotNull(GameObject.Find("Note(Clone)"));
        Game.Run("click Click");
        FrameLoop.Run(3);
        Assert.Contains("Text: \"Who are you?\"", Player());
        Assert.Equal("se_wave", Part("Se"));
        PlayToTheEnd();
        Assert.Contains("storyScreen(Clone)/", Game.Show());
        // The save is read two frames after the list returns. The story's entry keeps its unlock
        // flag and gains is_completed true.
        FrameLoop.Run(2);
        Assert.Contains("{\"id\":\"Story01_02\",\"show_unlock_dialog\":true,\"is_completed\":true}", Game.SaveText(dir));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void SkipEndsTheStoryAndTapsAfterItShowNoMoreLines()
    {
        Start(Unlocked);
        Game.Run("click Tab(Clone)#6");
        Game.Run("click StoryButton#2");
        FrameLoop.Run(6);
        Game.Run("click Click");
        FrameLoop.Run(3);
        Game.Run("click Skip");
        // The Click comes straight after Skip, in the same frame, and must not advance to Ren's
        // line.
        Game.Run("click Click");
        Assert.DoesNotContain("Name: \"Ren\"", Player());
        FrameLoop.Run(2);
        Assert.Null(GameObject.Find("StoryPlayer(Clone)"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void AFirstStartPlaysTheBundledStoryThenTheFirstDialogThatBlocksTapsAndARestartResumesAfterIt()
    {
        // With no save, the first launch plays the bundled opening story, and the battle camera UI
        // stays hidden while it plays.
        var dir = Start(null);
        FrameLoop.Run(5);
        Assert.Contains("Narration(Clone)/Frame/Text: \"The city sleeps under the rain.\"", Player());
        Assert.DoesNotContain("UICameraPresenter/", Game.Show());
        Game.Run("click Click");
        FrameLoop.Run(4);
        Assert.Equal("ren_normal", Part("Left"));
        Assert.NotNull(GameObject.Find("Shock(Clone)"));
        Game.Run("click Click");
        FrameLoop.Run(4);
        Assert.Contains("Callout(Clone)/Name: \"Aki\"", Player());
        Assert.NotNull(GameObject.Find("Thinking(Clone)"));
        PlayToTheEnd();
        Assert.Contains("TutorialDialog(Clone)/Background/Description: \"Tap the enemy to attack!\"", Game.Show());
        // Taps made while the first dialog is open leave the enemy at 10 HP. Only the tap after Ok
        // lowers it.
        Game.Run("tap 2");
        Assert.Contains("EnemyHP: \"10\"", Game.Show("EnemyHpGauge"));
        Game.Run("click Ok");
        FrameLoop.Run(2);
        Game.Run("tap");
        Assert.DoesNotContain("EnemyHP: \"10\"", Game.Show("EnemyHpGauge"));
        // The story and the first dialog are saved as done, while the tap damage step is still
        // pending.
        Assert.Contains("\"story\":true,\"first_dialog\":true,\"tap_damage\":false", Game.SaveText(dir));

        // Restarting on the same directory reads those flags back, so neither the story nor the
        // dialog shows again.
        Start(null, true, dir);
        var shown = Game.Show();
        Assert.DoesNotContain("StoryPlayer(Clone)", shown);
        Assert.DoesNotContain("TutorialDialog(Clone)", shown);
        Assert.Contains("UICurrentBattleState(Clone)/", shown);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void SkippingTheFirstStoryAtOnceBringsTheFirstTutorialDialog()
    {
        Environment.SetEnvironmentVariable("GAME_URL_MAP", Server);
        // This test starts through Commands.Start, handing over a fresh data directory through
        // GAME_DATA_DIR, and skips before any tap.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Game.NewDataDirectory());
        Commands.Start();
        Game.Run("click Skip");
        FrameLoop.Run(2);
        Assert.Contains("TutorialDialog(Clone)/Background/Description: \"Tap the enemy to attack!\"", Game.Show());
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    /// <summary>
    /// Tab numbers are 1-based indices into the children of the UIStateSwitchingBox content.
    /// </summary>
    static Button Tab(int k) { return UnityEngine.Object.FindObjectOfType<UIStateSwitchingBox>().content.transform.GetChild(k - 1).GetComponent<Button>(); }

    // Each later step from a save that reached it: its dialog, the arrow on the one tab left usable,
    // the player's action on that tab's screen, then the dialog after it (if any) and its flag saved.
    [Theory]
    [InlineData("tap_damage megu", "\"gold\":\"10\"", "", 1, 1, "Raise your tap damage.", "Your taps hit harder now.", "\"tap_damage\":true")]
    [InlineData("megu", "\"gold\":\"100\"", "", 1, 2, "Hire a member.", "Members attack on their own.", "\"megu\":true")]
    [InlineData("mana", "\"kakera\":\"3\"", "", 1, 3, "Mana draws cards.", null, "\"mana\":true")]
    [InlineData("boss_failed_dialog boss_failed_add_diamond", "\"diamond\":\"10\"", ",\"main_battle\":{\"progress\":{\"round\":1,\"wave\":11}}",
        35, 4, "The boss escaped.", "Get stronger and try again.", "\"boss_failed_dialog\":true,\"boss_failed_add_diamond\":true|\"diamond\":\"60\"")]
    public void EachTutorialStepShowsItsDialogPointsAtItsTabAndSavesItsFlag(string unfinished, string money, string battle, float wait, int tab, string dialog, string after, string saved)
    {
        var save = Done;
        // Each listed flag is turned from true to false in the finished save. For example,
        // "tap_damage megu" reopens both steps, so the tap damage step, the earliest of the two,
        // is the one that shows.
        foreach (var flag in unfinished.Split(' ')) save = save.Replace("\"" + flag + "\":true", "\"" + flag + "\":false");
        var dir = Start(save + ",\"money_inventory\":{" + money + "}" + battle);
        // Most rows wait one frame, but the boss row waits 35 before its dialog is expected.
        FrameLoop.Run(wait);
        Assert.Contains("Description: \"" + dialog + "\"", Game.Show("TutorialDialog(Clone)"));
        Game.Run("click Ok");
        FrameLoop.Run(1);
        Assert.True(Tab(tab).interactable);
        // Tab 5 must stay locked in every row while the arrow marks the step's tab.
        Assert.False(Tab(5).interactable);
        Assert.NotNull(Tab(tab).GetComponentInChildren<TutorialArrow>());
        Game.Run("click Tab(Clone)#" + tab);
        FrameLoop.Run(1);
        // Button is the action control on the opened tab's screen.
        Game.Run("click Button");
        FrameLoop.Run(2);
        if (after != null) Assert.Contains("Description: \"" + after + "\"", Game.Show("TutorialDialog(Clone)"));
        // The saved column is split on '|' so that one row can check several fragments. In the
        // boss row that is both flags plus diamonds rising from 10 to 60.
        foreach (var part in saved.Split('|')) Assert.Contains(part, Game.SaveText(dir));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TheFifthStoryOfTheCatalogueEndsWithTheReviewPromptAndTheFourthDoesNot()
    {
        Start(Done + ",\"statistics\":{\"stage_total_count\":45},\"story_inventory\":{\"storys\":[{\"id\":\"Story01_04\",\"show_unlock_dialog\":true},"
            + "{\"id\":\"Story01_05\",\"show_unlock_dialog\":true}]}");
        var reviews = 0;
        // Only log lines exactly equal to "Review Show" are counted.
        Action<string> count = l => { if (l == "Review Show") reviews++; };
        Debug.Logged += count;
        try
        {
            Game.Run("click Tab(Clone)#6");
            Game.Run("click StoryButton#4");
            FrameLoop.Run(3);
            Assert.Contains("Text: \"No one sleeps tonight.\"", Player());
            PlayToTheEnd();
            Assert.Equal(0, reviews);
            Game.Run("click StoryButton#5");
            FrameLoop.Run(3);
            PlayToTheEnd();
            Assert.Equal(1, reviews);
        }
        finally { Debug.Logged -= count; }
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TheStoryMenuSceneListsEveryStoryPlaysTheOneClickedAndOffersARetryWhenItCannotBeFetched()
    {
        // Starting offline lets the menu list appear while the story download is made to fail.
        Start(Done, false);
        Game.Run("load StorySelect");
        FrameLoop.Run(1);
        var menu = Game.Show("StorySelector");
        // The menu lists the ids Story01_01 through Story01_05.
        for (var n = 1; n <= 5; n++) Assert.Contains("StoryMenuItem(Clone)/Text: \"Story01_0" + n + "\"", menu);
        Game.Run("click StoryMenuItem(Clone)#2");
        FrameLoop.Run(2);
        Assert.Contains("StoryDownloadFailedDialog(Clone)/Background/Title: \"Download failed\"", Game.Show("EventScreenCanvas"));
        // The map is restored before Ok, so the retry reaches the served folder.
        Environment.SetEnvironmentVariable("GAME_URL_MAP", Server);
        Game.Run("click Ok");
        FrameLoop.Run(6);
        Assert.Contains("Narration(Clone)/Frame/Text: \"The tide brings a stranger.\"", Player());
        // Playing a story from the menu closes the selector.
        Assert.Null(GameObject.Find("StorySelector"));

        // The third story opens on a new background with no speaker, then its first line.
        Game.Run("load StorySelect");
        FrameLoop.Run(1);
        Game.Run("click StoryMenuItem(Clone)#3");
        FrameLoop.Run(6);
        Assert.Equal("bg_sea", Part("Background"));
        var shown = Player();
        Assert.Contains("Narration(Clone)/Frame/Text: \"The harbour lights flicker on.\"", shown);
        // IndexOf equal to LastIndexOf means exactly one narration frame is in the dump, with no
        // leftover speaker line.
        Assert.Equal(shown.IndexOf("Narration(Clone)/Frame"), shown.LastIndexOf("Narration(Clone)/Frame"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ASecondLoadUsesTheLocalCopyAndDoesNotFetchARecordedVersionAgain()
    {
        var dir = Start(Unlocked);
        Game.Run("click Tab(Clone)#6");
        Game.Run("click StoryButton#2");
        FrameLoop.Run(3);
        Game.Run("click Skip");
        FrameLoop.Run(2);
        var script = Path.Combine(dir, "Story01_02.json");
        // The downloaded script is edited in place. If the second open showed the served text
        // instead, the file would have been fetched again.
        File.WriteAllText(script, File.ReadAllText(script).Replace("The tide brings a stranger.", "The local copy."));

        Game.Run("click StoryButton#2");
        FrameLoop.Run(6);
        Assert.Contains("Text: \"The local copy.\"", Player());
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void WithTheServerMissingTheFailedDialogCancelsOrRetriesAndARetryOnceOnlinePlaysTheStory()
    {
        Start(Unlocked, false);
        Game.Run("click Tab(Clone)#6");
        Game.Run("click StoryButton#2");
        FrameLoop.Run(2);
        Assert.Contains("StoryDownloadFailedDialog(Clone)/Background/Title: \"Download failed\"", Game.Show("EventScreenCanvas"));
        // A click block covers the screen while the failed dialog is open, and Cancel must remove
        // it.
        Assert.NotNull(GameObject.Find("click block"));
        Game.Run("click Cancel");
        FrameLoop.Run(1);
        Assert.DoesNotContain("StoryDownloadFailedDialog", Game.Show("EventScreenCanvas"));
        Assert.Null(GameObject.Find("click block"));

        // Still offline, this second attempt fails again. The map is set only before Ok, so the
        // retry is what succeeds.
        Game.Run("click StoryButton#2");
        FrameLoop.Run(2);
        Environment.SetEnvironmentVariable("GAME_URL_MAP", Server);
        Game.Run("click Ok");
        FrameLoop.Run(6);
        Assert.DoesNotContain("StoryDownloadFailedDialog", Game.Show("EventScreenCanvas"));
        Assert.Contains("Text: \"The tide brings a stranger.\"", Player());
        Assert.Null(GameObject.Find("click block"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void WhenTheNewestServedVersionLacksFilesTheOlderOneServesThemAndARetryPlaysTheStoryWithItsBundles()
    {
        // Version 2 is listed first but holds only what is copied into it; version 1 holds the bundles, and no version the script yet.
        var server = Game.NewDataDirectory();
        Directory.CreateDirectory(Path.Combine(server, "Android", "1", "Story"));
        Directory.CreateDirectory(Path.Combine(server, "Android", "2", "Story"));
        // versions.json lists version 2 before version 1. Only version 1 holds the four bundles,
        // and neither version holds the script yet.
        File.WriteAllText(Path.Combine(server, "Android", "versions.json"), "{\"versions\":[{\"version\":\"2\"},{\"version\":\"1\"}]}");
        foreach (var kind in new[] { "image", "bgm", "se", "voice" })
            File.Copy(Path.Combine(Served, "Android", "1", "Story", "story01_02_" + kind + ".unity3d"), Path.Combine(server, "Android", "1", "Story", "story01_02_" + kind + ".unity3d"));
        Start(Unlocked, true, null, server);
        Game.Run("click Tab(Clone)#6");
        Game.Run("click StoryButton#2");
        FrameLoop.Run(2);
        // With no script served in any version, the first attempt ends in the failed dialog.
        Assert.Contains("StoryDownloadFailedDialog(Clone)", Game.Show("EventScreenCanvas"));

        // The script is now served only in version 2, while the bundles stay in version 1. Both
        // must be picked up for the retry to play with its background.
        File.Copy(Path.Combine(Served, "Android", "1", "Story", "Story01_02.json"), Path.Combine(server, "Android", "2", "Story", "Story01_02.json"));
        Game.Run("click Ok");
        FrameLoop.Run(6);
        Assert.Contains("Text: \"The tide brings a stranger.\"", Player());
        Assert.Equal("bg_sea", Part("Background"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }
}
