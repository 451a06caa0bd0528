using System;
using UnityEngine;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// One interstitial slot: its ad unit id per platform, and whether a closed ad is replaced by a
    /// new one at once.
    /// </summary>
    [Serializable]
    public class GoogleInterstitialAdInfo
    {
        public string androidAdUnitID;
        public string iosAdUnitID;
        public bool cacheAutomatically = true;

        public string GetIDForCurrentDevice()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ? iosAdUnitID : androidAdUnitID;
        }
    }
}
