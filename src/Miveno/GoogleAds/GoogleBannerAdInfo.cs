using System;
using Miveno.Ads;
using UnityEngine;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// One banner slot: its ad unit id per platform, its size and where it sits on the screen.
    /// </summary>
    [Serializable]
    public class GoogleBannerAdInfo
    {
        public string androidAdUnitID;
        public string iosAdUnitID;
        public BannerSize size = BannerSize.SMART_BANNER;
        public GoogleMobileAds.Api.AdPosition position = GoogleMobileAds.Api.AdPosition.Bottom;

        public string GetIDForCurrentDevice()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? iosAdUnitID : androidAdUnitID;
        }
    }
}
