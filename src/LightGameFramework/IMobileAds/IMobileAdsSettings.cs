/*
 * The i-mobile ids: the publisher id, the media id and the icon and wall ad spots, each with an
 * Android and an iOS id. Icon spots also carry where the icons go and how they look.
 */
using System;
using UnityEngine;
using UnityUtility;

namespace LightGameFramework.IMobileAds
{
    public class IMobileAdsSettings : SingletonScriptableObject<IMobileAdsSettings>
    {
        [Serializable]
        public class PlatformID
        {
            public string androidID;
            public string iosID;

            public string GetIDForCurrentDevice()
            {
                return Application.platform == RuntimePlatform.IPhonePlayer ? iosID : androidID;
            }
        }

        [Serializable]
        public class IconPosition
        {
            public int x;
            public int y;
        }

        [Serializable]
        public class IconAdID : PlatformID
        {
            public IconPosition Position = new IconPosition();
            public IMobileIconParams Params = new IMobileIconParams();
        }

        public string publisherId;
        public PlatformID mediaId = new PlatformID();
        public IconAdID[] iconAdIDs;
        public PlatformID[] wallAdIDs;
    }
}
