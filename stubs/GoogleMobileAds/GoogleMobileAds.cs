// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): banners and interstitials
// that log what was asked and load half a second after LoadAd on the frame loop; a shown
// interstitial opens at once and closes a second later. Nothing reaches a network.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Bottom = 1 }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public int Width { get; private set; }
        public int Height { get; private set; }
        public AdSize(int width, int height) { Width = width; Height = height; }
        public override string ToString() { return Width + "x" + Height; }
    }

    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// The device ID is dropped; the plugin's builder adds it to the request's list of test
            /// devices.
            /// </summary>
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    /// <summary>
    /// Carries no Message, unlike the plugin's arguments, and nothing in this stub ever raises
    /// AdFailedToLoad.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class BannerView
    {
        readonly string adUnitId;
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log("GoogleMobileAds BannerView " + adUnitId + " " + adSize + " " + position);
        }
        /// <summary>
        /// Banner calls only log: no banner is loaded or drawn, unlike the plugin's banner view,
        /// and no banner events exist here.
        /// </summary>
        public void LoadAd(AdRequest request) { Debug.Log("GoogleMobileAds BannerView.LoadAd " + adUnitId); }
        public void Show() { Debug.Log("GoogleMobileAds BannerView.Show " + adUnitId); }
        public void Hide() { Debug.Log("GoogleMobileAds BannerView.Hide " + adUnitId); }
        public void Destroy() { Debug.Log("GoogleMobileAds BannerView.Destroy " + adUnitId); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded, destroyed;

        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
        public event EventHandler<EventArgs> AdOpened;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("GoogleMobileAds InterstitialAd.LoadAd " + adUnitId);
            FrameLoop.Delay(0.5f, () =>
            {
                if (destroyed) return;
                loaded = true;
                AdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Show()
        {
            Debug.Log("GoogleMobileAds InterstitialAd.Show " + adUnitId + (loaded ? "" : " (not loaded)"));
            if (!loaded || destroyed) return;
            loaded = false;
            AdOpened?.Invoke(this, EventArgs.Empty);
            FrameLoop.Delay(1f, () => { if (!destroyed) AdClosed?.Invoke(this, EventArgs.Empty); });
        }

        public void Destroy()
        {
            Debug.Log("GoogleMobileAds InterstitialAd.Destroy " + adUnitId);
            destroyed = true;
        }
    }
}
