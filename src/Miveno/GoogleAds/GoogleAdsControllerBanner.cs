using System.Collections.Generic;
using GoogleMobileAds.Api;
using Miveno.Ads.Implementations;
using UnityEngine;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// Keeps one banner per configured slot index, creating and loading it on first request.
    /// </summary>
    public static class GoogleAdsControllerBanner
    {
        private static Dictionary<int, BannerView> bannerViews = new Dictionary<int, BannerView>();

        /// <summary>
        /// Gives null when the slot has no unit id for this device or can't be created; the next
        /// request for that index tries again.
        /// </summary>
        public static BannerView GetBannerForIndex(int index)
        {
            BannerView view;
            if (!bannerViews.TryGetValue(index, out view))
            {
                try
                {
                    view = CreateBanner(index);
                }
                catch
                {
                    Debug.LogError("There was an error creating banner view for index:" + index);
                    return null;
                }
                if (view == null)
                {
                    return null;
                }
                bannerViews.Add(index, view);
            }
            return view;
        }

        private static BannerView CreateBanner(int index)
        {
            GoogleBannerAdInfo info = GoogleAdsSettings.Instance.googleAdsBannerAdIDs[index];
            AdSize size;
            if (string.IsNullOrEmpty(info.GetIDForCurrentDevice()) || !GoogleAdsBanner.TryConvertSize(info.size, out size))
            {
                return null;
            }
            var view = new BannerView(info.GetIDForCurrentDevice(), size, info.position);
            view.LoadAd(GoogleAdsControllerCommon.CreateAdRequest());
            return view;
        }
    }
}
