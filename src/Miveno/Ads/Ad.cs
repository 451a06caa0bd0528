/*
 * Builds banner and interstitial ads for the network named in an AdDef, hiding each network behind
 * the IBannerAd and IInterstitialAd interfaces. AdFactory chooses the class by switching on
 * NetworkType. The Empty classes work with no network and report success at once. The Google
 * classes wrap a BannerView or an interstitial wrapper and destroy it in their finalizers. For
 * interstitials, callers either subscribe and call StartLoading themselves, or let the factory
 * hook up loading and showing.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using Miveno.GoogleAds;
using Miveno.Ads.Implementations;

namespace Miveno.Ads
{
    [Serializable]
    public class AdDef
    {
        /// <summary>
        /// Selects which implementation AdFactory builds.
        /// </summary>
        public AdNetworks NetworkType;
        /// <summary>
        /// AdId1 is the ad unit id handed to the Google banner and interstitial.
        /// </summary>
        public string AdId1 = string.Empty;
        public string AdId2 = string.Empty;
        public string AdId3 = string.Empty;
    }

    public static class AdFactory
    {
        /// <summary>
        /// Returns EmptyBannerAd for None, GoogleAdsBanner for GoogleAds, and null for any other
        /// value, so callers must handle null.
        /// </summary>
        public static IBannerAd CreateBannerWithGravity(AdDef def, BannerSize size, AdPosition position)
        {
            switch (def.NetworkType)
            {
                case AdNetworks.None:
                    return new EmptyBannerAd(def, size, position);
                case AdNetworks.GoogleAds:
                    return new GoogleAdsBanner(def, size, position);

                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Any unknown network falls back to EmptyInterstitialAd, so the result is never null.
        /// </summary>
        public static IInterstitialAd CreateInterstital(AdDef def, bool showAutomatically, bool loadAutomatically = false)
        {
            IInterstitialAd adAction = null;


            switch (def.NetworkType)
            {
                case AdNetworks.None:
                    adAction = new EmptyInterstitialAd();
                    break;
                case AdNetworks.GoogleAds:
                    adAction = new GoogleAdsInterstitial();
                    break;

                default:
                    adAction = new EmptyInterstitialAd();
                    break;
            }

            // Show is hooked before loading starts, which matters because EmptyInterstitialAd
            // raises OnReadied synchronously inside StartLoading; in the opposite order that event
            // would pass before the handler exists.
            if(showAutomatically)
            {
                //if ad is loaded, it will show
                adAction.OnReadied += adAction.Show;
            }
            // When false, nothing loads until the caller invokes StartLoading.
            if(loadAutomatically)
            {
                adAction.StartLoading(def);
            }

            return adAction;
        }
    }

}

namespace Miveno.Ads.Implementations
{
    public class EmptyBannerAd : IBannerAd
    {
        public EmptyBannerAd(AdDef def, BannerSize size, AdPosition pos)
        { }
        ~EmptyBannerAd()
        {
        }

        public void Show()
        { }

        public void Hide()
        { }
    }

    public class GoogleAdsBanner : IBannerAd
    {
       private BannerView view;

        /// <summary>
        /// Creates the banner.
        /// </summary>
        public GoogleAdsBanner(AdDef def, BannerSize size, AdPosition pos)
        {
            // The cast maps by underlying numeric value, so both enums' members must line up.
            var enginePos = (GoogleMobileAds.Api.AdPosition)pos;

            AdSize adSize = AdSize.Banner;
            // An unsupported size logs a warning and leaves view null, which turns Show and Hide
            // into no-ops.
            if (!TryConvertSize(size, out adSize))
            {
                Debug.LogWarning("Size not supported on googleads");
                return;
            }

            view = new BannerView(def.AdId1, adSize, enginePos);
            var request = GoogleAdsControllerCommon.CreateAdRequest();

            view.LoadAd(request);
        }

        ~GoogleAdsBanner()
        {
            if (view != null)
            {
                view.Destroy();
            }
        }

        public void Show()
        {
            if (view != null)
            {
                view.Show();
            }
        }

        public void Hide()
        {
            if (view != null)
            {
                view.Hide();
            }
        }

        /// <summary>
        /// Maps the five supported sizes; any other value sets AdSize.Banner but returns false, so
        /// the constructor stops instead of showing a 320x50 banner.
        /// </summary>
        public static bool TryConvertSize(BannerSize size, out AdSize googleSize)
        {
            switch (size)
            {
                case BannerSize.SIZE_320x50:
                    googleSize = AdSize.Banner;
                    break;
                case BannerSize.SIZE_300x250:
                    googleSize = AdSize.MediumRectangle;
                    break;
                case BannerSize.SIZE_468x60:
                    googleSize = AdSize.IABBanner;
                    break;
                case BannerSize.SIZE_728x90:
                    googleSize = AdSize.Leaderboard;
                    break;
                case BannerSize.SMART_BANNER:
                    googleSize = AdSize.SmartBanner;
                    break;
                default:
                    googleSize = AdSize.Banner;
                    return false;
            }

            return true;
        }
    }


    public class EmptyInterstitialAd : IInterstitialAd
    {


        /// <summary>
        /// The empty lambdas let these events be raised without a null check, even when nothing has
        /// subscribed.
        /// </summary>
        public event Action OnClose = () => { };
        public event Action OnOpen = () => { };
        public event Action OnReadied = () => { };

        /// <summary>
        /// Ignores the def and reports ready at once, in step with IsReady, which is always true.
        /// </summary>
        public void StartLoading(AdDef def)
        {
            OnReadied();
        }

        public bool IsReady()
        {
            return true;
        }

        /// <summary>
        /// Raises open and then close back to back, so a caller waiting on OnClose carries on
        /// immediately.
        /// </summary>
        public void Show()
        {
            OnOpen();
            OnClose();
        }
    }

    public class GoogleAdsInterstitial : IInterstitialAd
    {
        private UnityFriendlyGoogleInterstitialAd ad;

        public event Action OnClose = () => { };
        public event Action OnOpen = () => { };
        public event Action OnReadied = () => { };

        /// <summary>
        /// The native ad is released only when this object is collected.
        /// </summary>
        ~GoogleAdsInterstitial()
        {
            if (ad != null)
            {
                ad.Destroy();
            }
        }

        /// <summary>
        /// Each call destroys the previous wrapper, creates a new one in ad and wires its callbacks
        /// onto this object's events.
        /// </summary>
        public void StartLoading(AdDef def)
        {
            if (ad != null)
            {
                ad.Destroy();
            }
            var request = GoogleAdsControllerCommon.CreateAdRequest();
            ad = new UnityFriendlyGoogleInterstitialAd(def.AdId1, request);

            ad.AdClosed += (sender, e) => 
            {
               
                OnClose();
            };

            ad.AdOpened += (sender, e) => 
            {
                OnOpen();
               
            };

            ad.AdLoaded += (sender, e) => 
            {
                OnReadied();
              
            };

            // A failed load raises OnClose rather than a separate failure event, so callers treat
            // it like a finished ad and continue.
            ad.AdFailedToLoad += (sender, e) =>
            {
                OnClose();
            };
        }

        /// <summary>
        /// False before StartLoading and until the wrapper reports that the ad has loaded.
        /// </summary>
        public bool IsReady()
        {
            return ad != null && ad.IsLoaded();
        }

        /// <summary>
        /// Does not check IsReady; before StartLoading it does nothing.
        /// </summary>
        public void Show()
        {
            if (ad != null)
            {
                ad.Show();
            }
        }
    }
}
