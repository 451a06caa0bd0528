/*
 * On device only, reads the publisher id, the per-device media id and the adIndex-th icon spot
 * from settings, then registers the spot as an inline icon ad and creates its view hidden.
 */
using UnityEngine;

using UnityUtility;

namespace LightGameFramework.IMobileAds
{
    public class IMobileAdsIconAd : IMobileAdsInlineBaseAd
    {
        [SerializeField]
        int adIndex = 0;
        void Awake()
        {
            // adIndex must lie within iconAdIDs, or this throws before anything is registered.
            var icon = SingletonScriptableObject<IMobileAdsSettings>.Instance.iconAdIDs[adIndex];
            var publisherId = SingletonScriptableObject<IMobileAdsSettings>.Instance.publisherId;
            var mediaId = SingletonScriptableObject<IMobileAdsSettings>.Instance.mediaId.GetIDForCurrentDevice();
            spotId = icon.GetIDForCurrentDevice();
            if (!Application.isEditor) {
                // Any missing id only logs a warning, so no view is created and viewId keeps its
                // default.
                if (string.IsNullOrEmpty(publisherId) || string.IsNullOrEmpty(mediaId) || string.IsNullOrEmpty(spotId)) {
                    Debug.LogWarning(string.Format("publisherId: {0} mediaId: {1} spotId: {2}", publisherId, mediaId, spotId));
                    return;
                }
                SingletonMonoBehaviour<IMobileAdsObserver>.SharedInstance.Add(this);
                IMobileSdkAdsUnityPlugin.registerInline(publisherId, mediaId, spotId); // SpotIDを登録
                IMobileSdkAdsUnityPlugin.start(spotId); // SpotIDを渡して動作開始
                viewId = IMobileSdkAdsUnityPlugin.show(spotId, IMobileSdkAdsUnityPlugin.AdType.ICON, icon.Position.x, icon.Position.y, icon.Params); // SpotIDを渡してView表示を依頼
                // Created hidden; OnEnable, which Unity runs right after Awake, shows it again
                // when autoShow is set.
                IMobileSdkAdsUnityPlugin.setVisibility(viewId, false); // 必ず非表示にしておく
            }
        }
    }
}
