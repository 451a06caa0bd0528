/*
 * Runs the platform features from a game start and checks them through the log lines they write.
 * The constructor collects every Debug line into log, and Count searches it. Dispose undoes the
 * environment variables and test answers that tests set, since that process-wide state would
 * otherwise carry into later starts. Server serves the ad-switch answers from files, and
 * StartWithAMemberAwayAnHour makes a save whose return opens the resume-gold dialog. Most tests
 * end by asserting that no exception escaped the frame loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ScottGarland;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// Ads, supplies, store, review, sharing, Google Play, notifications, analytics and more apps, run
// from the start through the SDK stand-ins.
public class PlatformTests : IDisposable
{
    /// <summary>
    /// Holds the lines logged during this test only; xUnit makes a new instance for each test.
    /// </summary>
    readonly List<string> log = new List<string>();

    public PlatformTests()
    {
        // The handler is removed in Dispose, or later tests' lines would also land in this list.
        Debug.Logged += log.Add;
        // As in a new process: no Google interstitial slot is kept from an earlier start.
        ((System.Collections.IDictionary)typeof(Miveno.GoogleAds.GoogleAdsControllerInterstitial)
            .GetField("interstitialViews", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    public void Dispose()
    {
        Debug.Logged -= log.Add;
        // Clearing these keeps one test's server map, language or forced answers out of the next
        // test's start.
        Environment.SetEnvironmentVariable("GAME_URL_MAP", null);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
        AndroidRateUsPopUp.TestAnswer = AndroidDialogResult.REMIND;
        Advertisement.TestResult = ShowResult.Finished;
    }

    /// <summary>
    /// Counts lines that contain the text anywhere, so a short text also counts longer lines that
    /// include it.
    /// </summary>
    int Count(string text) { return log.Count(l => l.Contains(text)); }

    static GameModel Model { get { return GameModel.Current; } }

    // The ad-switch server gives every network this share and the icon switch this flag.
    static void Server(string language, int share, int icon = 1)
    {
        var dir = Game.NewDataDirectory();
        // The share goes to rapc.php and the icon flag to wadctrl.php in a fresh folder;
        // GAME_URL_MAP points the ad-controller address at that folder's file URI, so these files
        // answer the game's requests.
        File.WriteAllText(Path.Combine(dir, "rapc.php"), share.ToString());
        File.WriteAllText(Path.Combine(dir, "wadctrl.php"), icon.ToString());
        Environment.SetEnvironmentVariable("GAME_URL_MAP", "http://adcontroller.example=" + new Uri(dir).AbsoluteUri);
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", language);
    }

    // A save past the tutorial with a hired member, left an hour ago (so the resume-gold dialog opens).
    static void StartWithAMemberAwayAnHour()
    {
        // come_back_time is stored as DateTime.ToBinary of the UTC time one hour ago.
        Game.StartWith("\"nerv_member_inventory\":{\"nerv_members\":[{\"id\":\"member_01\",\"level\":1,\"is_completed\":true}]},"
            + "\"statistics\":{\"come_back_time\":" + DateTime.UtcNow.AddHours(-1).ToBinary() + "}");
    }

    [Theory]
    [InlineData("English", 100, "chartboost")]
    [InlineData("English", 0, "google")]
    [InlineData("Japanese", 100, "nend")]
    [InlineData("Japanese", 0, "imobile")]
    public void ATabChangeShowsAnInterstitialOfTheNetworkThatLanguageAndShareGive(string language, int share, string network)
    {
        // The language picks a pair of networks and the share picks one of the pair: English gives
        // chartboost at 100 and google at 0, Japanese gives nend at 100 and imobile at 0; within
        // three frames exactly one interstitial is chosen, shown and finished.
        Server(language, share);
        Game.StartPastTheTutorial();
        Game.Run("click Tab(Clone)#2");
        FrameLoop.Run(3);
        Assert.Equal(1, Count("@@@ PercentageAdInterstitial " + network));
        Assert.Equal(1, Count("@@@ AutoDestroyInterstitial DidShow"));
        Assert.Equal(1, Count("@@@ AutoDestroyInterstitial Finished"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ASecondNendInterstitialOfTheLoadedSpotShowsOnceAndOnlyToItsOwnControl()
    {
        Server("Japanese", 100);
        Game.StartPastTheTutorial();
        Game.Run("click Tab(Clone)#2");
        FrameLoop.Run(3);
        // Coming back lets the next tab change show another at once, its spot being loaded.
        Game.Run("pause");
        Game.Run("resume");
        Game.Run("click Tab(Clone)#3");
        FrameLoop.Run(3);
        // Over the two tab changes, the Show lines and the control's AdShown lines must match in
        // count, three each, while two interstitials finish.
        Assert.Equal(3, Count("NendAdInterstitial Show "));
        Assert.Equal(3, Count("NendAdInterstitialControl AdShown"));
        Assert.Equal(2, Count("@@@ AutoDestroyInterstitial Finished"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void NoInterstitialInTheTutorialRightAfterAPurchaseOrWithinTwoMinutesOfTheLast()
    {
        Game.StartPastTheTutorial();
        // With the megu tutorial step not done, a tab change is refused for the tutorial.
        Model.TutorialInventory.megu.Value = false;
        Game.Run("click Tab(Clone)#4");
        Assert.Equal(1, Count("@@@ Interstitial Now Tutorial"));
        Model.TutorialInventory.megu.Value = true;
        // Button#3 on the fourth tab buys diamond_100, and the next tab change is refused while
        // that purchase is showing.
        Game.Run("click Button#3");
        Assert.Equal(1, Count("AndroidInAppPurchaseManager purchase diamond_100"));
        Game.Run("click Tab(Clone)#2");
        Assert.Equal(1, Count("because InAppPurchase showing(2)"));
        // A later change shows an interstitial, and the one right after it is refused for the time
        // span since the last.
        Game.Run("click Tab(Clone)#3");
        FrameLoop.Run(3);
        Assert.Equal(1, Count("@@@ AutoDestroyInterstitial Finished"));
        Game.Run("click Tab(Clone)#2");
        Assert.Equal(1, Count("@@@ Interstitial TimeSpan"));
        Assert.Equal(1, Count("@@@ Interstitial AutoDestroyInterstitial"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ComingBackShowsAnInterstitialOnceTheResumeGoldDialogIsClosed()
    {
        StartWithAMemberAwayAnHour();
        // The start's own OnApplicationPause(false) is the one skipped.
        Assert.Equal(1, Count("@@@ OnApplicationPause First Skip"));
        // On the return, the open resume-gold dialog holds back the interstitial; it is shown only
        // after DialogOk and three frames.
        Game.Run("pause");
        Game.Run("resume");
        Assert.Equal(1, Count("@@@ OnApplicationPause Found GoldWhenResumeDialog"));
        Game.Run("click DialogOk");
        FrameLoop.Run(3);
        Assert.Equal(1, Count("@@@ AutoDestroyInterstitial Finished"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ATappedCrateOffersARewardThatAWatchedVideoPays()
    {
        Game.StartPastTheTutorial();
        // Ninety-one frames are what a crate needs to appear, as the next test also counts.
        FrameLoop.Run(91);
        Game.Run("click CrateButton");
        Assert.Contains("Description: \"Watch a video", Game.Show("dialog_ad(Clone)"));
        Game.Run("click DialogOk");
        FrameLoop.Run(5);
        Assert.Equal(1, Count("VideoAd OnCompleted"));
        // The finished video pays the reward, counted as one supply.
        Assert.Equal(1, Model.Statistics.SupplyCount.Value);
        // After a video the next coming back shows no interstitial.
        Game.Run("pause");
        Game.Run("resume");
        // The pause handler logs ShowVideoAd for this return.
        Assert.Equal(1, Count("@@@ OnApplicationPause ShowVideoAd"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void ACrateLeftAloneGoesAwayAndAVideoNotWatchedToItsEndPaysNothing()
    {
        Game.StartPastTheTutorial();
        // The crate is there after 91 frames, gone 45 frames later, and back after 45 more, when
        // it is clicked.
        FrameLoop.Run(91);
        Assert.Contains("CrateButton", Game.Show("SuppliesSpawnController(Clone)"));
        FrameLoop.Run(45);
        Assert.DoesNotContain("CrateButton", Game.Show("SuppliesSpawnController(Clone)"));
        FrameLoop.Run(45);
        Game.Run("click CrateButton");
        // The video result is set to skipped before OK is clicked, so the ad reports failure and
        // SupplyCount stays 0.
        Advertisement.TestResult = ShowResult.Skipped;
        Game.Run("click DialogOk");
        FrameLoop.Run(5);
        Assert.Equal(1, Count("VideoAd OnFailed"));
        Assert.Equal(0, Model.Statistics.SupplyCount.Value);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Theory]
    [InlineData("English", 0, 1, "GoogleMobileAds BannerView.Show google-banner", "@@@ IconManager Android")]
    [InlineData("Japanese", 100, 1, "NendAdBanner Show", "@@@ IconManager Android")]
    [InlineData("Japanese", 0, 0, "IMobile show imobile-icon ICON", "IconManager: RemoteAdVisibleChecker status false")]
    public void TheBannerAndTheIconFollowLanguageAndRemoteSwitches(string language, int share, int icon, string banner, string iconLine)
    {
        // Each case expects exactly one banner line and one icon line; icon flag 0 makes the
        // remote check turn the icon off.
        Server(language, share, icon);
        Game.StartPastTheTutorial();
        Assert.Equal(1, Count(banner));
        Assert.Equal(1, Count(iconLine));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void AStorePurchaseGrantsAndSavesDiamondsOnlyWhenPaid()
    {
        var dir = Game.StartPastTheTutorial();
        Game.Run("click Tab(Clone)#4");
        // The default purchase answer is a cancel, so the first click leaves diamonds at the
        // save's 10.
        Game.Run("click Button#3");
        Assert.Equal(1, Count("Failed product: 1 User canceled."));
        Assert.Equal(new BigInteger(10), Model.MoneyInventory.DiamondWallet.Value);
        // Paid: the answer Google Play gives a completed purchase.
        AndroidInAppPurchaseManager.Answer = sku => new BillingResult(0, "Purchase successful.", new GooglePurchaseTemplate { SKU = sku, state = GooglePurchaseState.PURCHASED });
        // With a PURCHASED answer the click adds 100 diamonds, and data.json already holds the new
        // total with no frames run in between.
        Game.Run("click Button#3");
        Assert.Equal(new BigInteger(110), Model.MoneyInventory.DiamondWallet.Value);
        Assert.Contains("\"diamond\":\"110\"", Game.SaveText(dir));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void TheReviewIsAskedUntilRatedAndPaysFiftyDiamondsForTheRatingAlone()
    {
        Game.StartPastTheTutorial();
        var review = GameObject.FindWithTag("Review").GetComponent<Review>();
        // The first Show is answered with the default REMIND and the second with RATED, while the
        // third only logs that the review was already shown; so the popup appears twice and the
        // rated flag ends up in PlayerPrefs.
        review.Show();
        FrameLoop.Run(1);
        AndroidRateUsPopUp.TestAnswer = AndroidDialogResult.RATED;
        review.Show();
        FrameLoop.Run(1);
        review.Show();
        FrameLoop.Run(8);
        Assert.Equal(2, Count("AndroidRateUsPopUp Review: Enjoying the game?"));
        Assert.Equal(1, Count("Review Already Show"));
        Assert.Equal(1, PlayerPrefs.GetInt("ReviewRatedKey"));
        // Each showing sends false and the rating sends true: one payment.
        Assert.Equal(new BigInteger(60), Model.MoneyInventory.DiamondWallet.Value);
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void EachShareButtonPostsAndTellsItsCallerTheResult()
    {
        Game.StartPastTheTutorial();
        var results = new List<string>();
        // Each share button in the scene gets handlers that record its name and outcome in click
        // order; Facebook and Twitter are expected to fail, and Line to post by opening a line.me
        // address with the message percent-encoded.
        foreach (var button in UnityEngine.Object.FindObjectsOfType<SNSButton>())
        {
            button.OnPostSucceded += () => results.Add(button.name + " posted");
            button.OnPostFailed += () => results.Add(button.name + " failed");
        }
        foreach (var name in new[] { "FacebookButton", "TwitterButton", "LineButton" }) Game.Run("click " + name);
        Assert.Equal(new[] { "FacebookButton failed", "TwitterButton failed", "LineButton posted" }, results);
        Assert.Equal(1, Count("SPFacebook Login email,publish_actions"));
        Assert.Equal(1, Count("OpenURL: http://line.me/R/msg/text/?I%20am%20playing%20Tap%20battle%21"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void GooglePlayAsksToSignInAndGameCenterStartsAtTheLoadingScreen()
    {
        Game.StartPastTheTutorial();
        FrameLoop.Run(2);
        // Both connections are started within the first frames after the start.
        Assert.Equal(1, Count("GooglePlayConnection Connect"));
        Assert.Equal(1, Count("GameCenterManager Init"));
        // The sign-in stand-in never connects, so no achievement is unlocked.
        Assert.Equal(0, Count("UnlockAchievement"));
    }

    [Fact]
    public void LeavingSchedulesTheComebackNotificationsOnlyWithGoldToCollectAndComingBackCancelsThem()
    {
        Game.StartPastTheTutorial();
        // A save with nothing to collect schedules no notification on pause; with the member away
        // an hour, five are scheduled, one of them 7200 s ahead.
        Game.Run("pause");
        Assert.Equal(0, Count("ScheduleLocalNotification"));
        StartWithAMemberAwayAnHour();
        Game.Run("pause");
        Assert.Equal(5, Count("ScheduleLocalNotification"));
        Assert.Equal(1, Count("ScheduleLocalNotification in 7200 s: Tap battle / Your members have been gathering gold for 2 hours!"));
        // Cancels are counted from here so that only the one the return adds is measured.
        var cancels = Count("CancelAllLocalNotifications");
        Game.Run("resume");
        Assert.Equal(cancels + 1, Count("CancelAllLocalNotifications"));
        Assert.Equal(0, FrameLoop.ExceptionCount);
    }

    [Fact]
    public void AnalyticsTracksTheSessionAndTheScreens()
    {
        Game.StartPastTheTutorial();
        // Going back and then pressing Ok ends the session, which logs session end.
        Game.Run("back");
        Game.Run("click Ok");
        FrameLoop.Run(1);
        Assert.Equal(new[] { "tapbattle 0.0.1", "session start", "appview Main", "appview Lauch", "session end" },
            log.Where(l => l.StartsWith("GoogleAnalytics UA-")).Select(l => l.Substring(l.IndexOf(' ', 16) + 1)));
    }

    [Fact]
    public void TheMoreAppsScreenOpensItsPageForTheDeviceLanguage()
    {
        // The language must be set before the start; English gives lang=en in the opened page's
        // address.
        Environment.SetEnvironmentVariable("GAME_LANGUAGE", "English");
        Game.StartPastTheTutorial();
        Game.Run("load AppList");
        FrameLoop.Step();
        Game.Run("click Open");
        Assert.Equal(1, Count("OpenURL: http://ads.example/ad/tapbattle?lang=en"));
    }
}
