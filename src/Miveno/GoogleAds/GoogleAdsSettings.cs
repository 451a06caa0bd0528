/*
 * Singleton asset holding the ad configuration; the interstitial controller reads
 * googleAdInterstitialAdIDs by ad index.
 */
using UnityEngine;

namespace Miveno.GoogleAds
{
    public class GoogleAdsSettings : UnityUtility.SingletonScriptableObject<GoogleAdsSettings>
    {
        public GoogleBannerAdInfo[] googleAdsBannerAdIDs;
        public GoogleInterstitialAdInfo[] googleAdInterstitialAdIDs;
        public string[] googleAdsTestDeviceIDs;
    }
}
