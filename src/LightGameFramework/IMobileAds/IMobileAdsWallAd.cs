/*
 * Full-screen ad that, on device, registers and starts its spot during Awake, leaving display to
 * an explicit Show call.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityUtility;

namespace LightGameFramework.IMobileAds
{
    public class IMobileAdsWallAd : IMobileAdsBaseAd
    {
        [SerializeField]
        int adIndex = 0;
        void Awake()
        {
            // adIndex must be a valid index into wallAdIDs, otherwise this throws.
            var wall = SingletonScriptableObject<IMobileAdsSettings>.Instance.wallAdIDs[adIndex];
            var publisherId = SingletonScriptableObject<IMobileAdsSettings>.Instance.publisherId;
            var mediaId = SingletonScriptableObject<IMobileAdsSettings>.Instance.mediaId.GetIDForCurrentDevice();
            spotId = wall.GetIDForCurrentDevice();
            if (!Application.isEditor) {
                // Any missing id only logs a warning and skips registration and observer
                // membership; Show still passes the spotId to the SDK.
                if (string.IsNullOrEmpty(publisherId) || string.IsNullOrEmpty(mediaId) || string.IsNullOrEmpty(spotId)) {
                    Debug.LogWarning(string.Format("publisherId: {0} mediaId: {1} spotId: {2}", publisherId, mediaId, spotId));
                    return;
                }
                Debug.Log("@IMobileAdsWallAd Awake");
                SingletonMonoBehaviour<IMobileAdsObserver>.SharedInstance.Add(this);
                IMobileSdkAdsUnityPlugin.registerFullScreen(publisherId, mediaId, spotId); // SpotIDを登録
                IMobileSdkAdsUnityPlugin.start(spotId); // SpotIDを渡して動作開始
            }
        }

        /// <summary>
        /// Unlike the inline ads there is no view to hide, so only observer membership is undone.
        /// </summary>
        void OnDestroy()
        {
            if (!Application.isEditor) {
                SingletonMonoBehaviour<IMobileAdsObserver>.SharedInstance.Remove(this);
            }
        }

        public void Show()
        {
            if (!Application.isEditor) {
                Debug.Log("@IMobileAdsWallAd Show");
                // The view id this returns is not kept.
                IMobileSdkAdsUnityPlugin.show(spotId);
            }
        }
    }
}
