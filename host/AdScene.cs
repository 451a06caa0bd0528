// The start: the part of the Main scene that holds the ad, supply, store, review, sharing and notification objects, and its prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LightGameFramework.IMobileAds;
using Miveno.GoogleAds;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// RegisterAssets has to run before Build, because Build hands the interstitial prefab set here to
/// Ad.Interstitial; Commands.Start keeps that order through MainScene.
/// </summary>
public static class AdScene
{
    // The remote ad shares, each found by its tag "RemoteAdPercentage<type>".
    static readonly string[] Shares = { "ChartboostInterstitial", "GoogleInterstitial", "IMobileInterstitial", "NendInterstitial",
        "ChartboostVideo", "VungleVideo", "UnityAdsVideo" };

    /// <summary>
    /// This holds the prefab root's AutoDestroyInterstitial. It stays null until RegisterAssets has
    /// run.
    /// </summary>
    static AutoDestroyInterstitial interstitial;

    public static void RegisterAssets()
    {
        // The settings assets the SDK wrappers load by their type name.
        Settings<GoogleAdsSettings>(s =>
        {
            s.googleAdsBannerAdIDs = new[] { new GoogleBannerAdInfo { androidAdUnitID = "google-banner" } };
            s.googleAdInterstitialAdIDs = new[] { new GoogleInterstitialAdInfo { androidAdUnitID = "google-interstitial" } };
        });
        Settings<IMobileAdsSettings>(s =>
        {
            s.publisherId = "imobile-publisher";
            s.mediaId.androidID = "imobile-media";
            s.iconAdIDs = new[] { new IMobileAdsSettings.IconAdID { androidID = "imobile-icon" } };
            s.wallAdIDs = new[] { new IMobileAdsSettings.PlatformID { androidID = "imobile-wall" } };
        });
        // The store's products: the SKUs of the shop's store items.
        var products = (List<object>)MiniJSON.Json.Deserialize(MainScene.Data("ShopTypeStoreContainer").text);
        // Each store item's store_id is appended in the container's order. An item without that
        // key throws KeyNotFoundException, and a non-string value throws InvalidCastException.
        Settings<AndroidNativeSettings>(s => s.InAppProducts.AddRange(products.Select(p => (string)((Dictionary<string, object>)p)["store_id"])));

        // The interstitial: one network child of four, switched on by PercentageAdInterstitial.
        var root = new GameObject("AutoDestroyInterstitial", typeof(RectTransform));
        // The root is inactive before any component is added, so no network component awakes while
        // the prefab is built.
        root.SetActive(false);
        interstitial = root.AddComponent<AutoDestroyInterstitial>();
        var pick = root.AddComponent<PercentageAdInterstitial>();
        // Each name string must match a field of both AutoDestroyInterstitial and
        // PercentageAdInterstitial. An unknown name makes GetField return null, and Set then
        // throws.
        Network<GoogleAdsInterstitialAd>(root, "google", interstitial, pick);
        // Only the Google child keeps its autoShow as it comes; chartboost, nend and i-mobile get
        // true.
        Set(Network<ChartboostInterstitial>(root, "chartboost", interstitial, pick), "autoShow", true);
        Set(Network<NendAdInterstitialControl>(root, "nend", interstitial, pick), "autoShow", true);
        var imobile = Network<imobelInterstitialControl>(root, "imobile", interstitial, pick);
        Set(imobile, "autoShow", true);
        Set(imobile, "androidSpotId", "imobile-interstitial");
        Resources.Prefab(root);
    }

    public static void Build()
    {
        // Ad stays inactive until every child has its fields, so the checkers, video and banner
        // parts awake together at SetActive(true).
        var ad = MainScene.Node("Ad", null, typeof(SingletonAds));
        ad.SetActive(false);
        foreach (var type in Shares) Switch(Tagged<RemoteAdPercentageChecker>("RemoteAdPercentage" + type, ad.transform), type);
        // The icon switch uses a visibility checker, not a percentage one, with the type "icon".
        Switch(Tagged<RemoteAdVisibleChecker>("RemoteAdIcon", ad.transform), "icon");
        Set(Tagged<ChartboostVideo>("ChartboostVideo", ad.transform), "cacheOnStart", true);
        Set(Tagged<VungleAd>("VungleAd", ad.transform), "android", "vungle-app");
        var unityAds = MainScene.Node("UnityAdsNetwork", ad.transform).AddComponent<UnityAdsNetwork>();
        unityAds.androidSettings = new UnityAdsNetwork.Settings { gameId = "unityads-game" };
        Set(Tagged<VideoAd>("VideoAd", ad.transform), "mixer", new AudioMixer { name = "Main" });
        var review = Tagged<Review>("Review", ad.transform);
        review.gameObject.AddComponent<ReviewIncentive>();
        var interstitials = Tagged<Ad.Interstitial>("Interstitial", ad.transform);
        // All three fields get the same prefab, so start, restore and move show one
        // AutoDestroyInterstitial. Set uses reflection, so these fields may be non-public.
        foreach (var field in new[] { "startPrefab", "restorePrefab", "movePrefab" }) Set(interstitials, field, interstitial);
        interstitials.review = review;
        Banner(ad.transform);
        Icon(ad.transform);
        MainScene.Node("GoogleAdsInterstitialAdCacher", ad.transform, typeof(GoogleAdsInterstitialAdCacher));
        ad.SetActive(true);

        var social = MainScene.Node("Social", null, typeof(SocialTest));
        social.tag = "Social";
        // Set finds the field on SocialTest, the type it is given, so a field declared on a base
        // class would not be found.
        Set(social.GetComponent<SocialTest>(), "texture", new Texture2D { name = "share" });
        foreach (var button in new[] { typeof(FacebookButton), typeof(TwitterButton), typeof(LineButton) })
        {
            // A UI Button stands for the NGUI button that sends OnPress.
            var sns = (SNSButton)MainScene.Node(button.Name, social.transform, typeof(UnityEngine.UI.Button)).AddComponent(button);
            sns.message = "I am playing Tap battle!";
            sns.texture = new Texture2D { name = "share" };
        }
        foreach (var service in new[] { typeof(AndroidStoreManager), typeof(GooglePlay), typeof(Notification) })
            MainScene.Node(service.Name, null, service);
        MainScene.Make<GoogleAnalytics>("GoogleAnalytics", g => { g.appname = "tapbattle"; g.profileId = "UA-0000000-1"; })
            .gameObject.AddComponent<GoogleAnalyticsTrackScene>();
        MainScene.Make<AppList>("AppList", a => Set(a, "key", "tapbattle"));
    }

    // The banner (tag "Banner"): Google, nend or i-mobile, as PercentageAd picks by the remote shares.
    static void Banner(Transform parent)
    {
        var banner = MainScene.Node("Banner", parent);
        banner.tag = "Banner";
        // The banner stays inactive until the three network children and both share checkers are
        // wired to PercentageAd.
        banner.SetActive(false);
        var percentage = banner.AddComponent<PercentageAd>();
        percentage.google = Inactive("GoogleAdsBannerAd", banner.transform, typeof(GoogleAdsBannerAd));
        percentage.nend = Inactive("NendAdBanner", banner.transform, typeof(NendAdBanner), typeof(NendAdBannerControl));
        percentage.imobile = Inactive("IMobileAdsIconAd", banner.transform, typeof(IMobileAdsIconAd));
        foreach (var share in new[] { "nendPercentage", "imobilePercentage" })
            Set(percentage, share, Switch(MainScene.Node(share, banner.transform).AddComponent<RemoteAdPercentageChecker>(), share));
        banner.SetActive(true);
    }

    // The nend icon, placed over the "Icon" rect of a 1334-px tall layout.
    static void Icon(Transform parent)
    {
        var icon = MainScene.Node("IconManager", parent);
        icon.SetActive(false);
        var canvas = MainScene.Node("Canvas", icon.transform);
        var rect = (RectTransform)MainScene.Node("Icon", canvas.transform).transform;
        rect.sizeDelta = new Vector2(150, 150);
        rect.anchoredPosition = new Vector2(20, -120);
        // The icon's network object stays inactive; the IconManager is added after it exists.
        Inactive("NendIconAndroid", icon.transform, typeof(NendAdIcon));
        icon.AddComponent<Ad.IconManager>();
        icon.SetActive(true);
    }

    // A remote switch of the ad-switch server (GAME_URL_MAP maps http://adcontroller.example).
    static T Switch<T>(T checker, string type) where T : Component
    {
        Set(checker, "appName", "tapbattle");
        Set(checker, "version", "1.0.0");
        // Set returns its target, which lets Switch's result be chained into another Set, as
        // Banner does.
        return Set(checker, "type", type);
    }

    // An object named by its tag, with the component the code finds by that tag.
    static T Tagged<T>(string tag, Transform parent) where T : Component
    {
        var go = MainScene.Node(tag, parent);
        // The name and tag are the same string, so the tag must be defined for that name.
        go.tag = tag;
        return go.AddComponent<T>();
    }

    static GameObject Inactive(string name, Transform parent, params Type[] components)
    {
        var go = MainScene.Node(name, parent);
        go.SetActive(false);
        // With no types, the child is an empty inactive object. Components added here do not awake
        // until something activates it.
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    // An interstitial network's child, referenced from both components of the prefab.
    static T Network<T>(GameObject root, string name, AutoDestroyInterstitial auto, PercentageAdInterstitial pick) where T : Component
    {
        // The child is named after its component type, for example GoogleAdsInterstitialAd. It is
        // inactive, and its reference goes to both picker components.
        var child = Inactive(typeof(T).Name, root.transform, typeof(T)).GetComponent<T>();
        Set(auto, name, child);
        Set(pick, name, child.gameObject);
        return child;
    }

    static void Settings<T>(Action<T> set) where T : ScriptableObject
    {
        // The values are set before Register, so the asset registered under the bare type name,
        // such as GoogleAdsSettings, already holds them.
        var settings = ScriptableObject.CreateInstance<T>();
        set(settings);
        Resources.Register(typeof(T).Name, settings);
    }

    internal static T Set<T>(T target, string field, object value)
    {
        // GetField looks at T, the static type, not at the runtime type. Without FlattenHierarchy,
        // a private field of a base class is missed, and an unknown name throws a
        // NullReferenceException.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        return target;
    }
}
