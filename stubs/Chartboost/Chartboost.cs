// Stand-in for the Chartboost Unity SDK (ChartboostSDK): every location always has an
// interstitial and a rewarded video ready. A shown ad displays a moment later on the frame loop and
// closes a second after that; a rewarded video completes (reward 1) before it closes. Calls are
// logged; nothing reaches a network.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    /// <summary>
    /// Mirrors the SDK's location type and static Chartboost API. Each show call checks its
    /// should-display delegate, then raises its events through nested FrameLoop.Delay timers.
    /// </summary>
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation("Default");

        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public enum CBImpressionError
    {
    }

    public static class Chartboost
    {
        public static event Action<CBLocation> didDisplayInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;

        public static void setAutoCacheAds(bool autoCacheAds) { Debug.Log("Chartboost setAutoCacheAds " + autoCacheAds); }

        /// <summary>
        /// This is always true here, while the SDK answers true only once an ad for the location
        /// has been cached.
        /// </summary>
        public static bool hasInterstitial(CBLocation location) { return true; }

        public static bool hasRewardedVideo(CBLocation location) { return true; }

        public static void cacheRewardedVideo(CBLocation location) { Debug.Log("Chartboost cacheRewardedVideo " + location); }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost showInterstitial " + location);
            if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location)) return;
            FrameLoop.Delay(0.1f, () =>
            {
                didDisplayInterstitial?.Invoke(location);
                FrameLoop.Delay(1f, () =>
                {
                    didDismissInterstitial?.Invoke(location);
                    didCloseInterstitial?.Invoke(location);
                });
            });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Debug.Log("Chartboost showRewardedVideo " + location);
            if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location)) return;
            FrameLoop.Delay(0.1f, () =>
            {
                didDisplayRewardedVideo?.Invoke(location);
                FrameLoop.Delay(1f, () =>
                {
                    didCompleteRewardedVideo?.Invoke(location, 1);
                    didDismissRewardedVideo?.Invoke(location);
                    didCloseRewardedVideo?.Invoke(location);
                });
            });
        }
    }
}
