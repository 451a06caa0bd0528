/*
 * Inline ad view whose visibility follows the component: enabling shows it when autoShow is set,
 * disabling hides it, and destroying hides it and removes it from the observer; outside the editor
 * all of these act on the viewId set in the subclass's Awake.
 */
using LightGameFramework.IMobileAds;
using System.Collections.Generic;
using UnityEngine;
using UnityUtility;

namespace LightGameFramework.IMobileAds
{
    public class IMobileAdsInlineBaseAd : IMobileAdsBaseAd
    {
        [SerializeField]
        bool autoShow = true;
        void OnDestroy()
        {
            if (!Application.isEditor) {
                Hide();
                SingletonMonoBehaviour<IMobileAdsObserver>.SharedInstance.Remove(this);
            }
        }

        public void Show()
        {
            if (!Application.isEditor) {
                IMobileSdkAdsUnityPlugin.setVisibility(viewId, true);
            }
        }
        public void Hide()
        {
            if (!Application.isEditor) {
                IMobileSdkAdsUnityPlugin.setVisibility(viewId, false);
            }
        }

        void OnEnable()
        {
            if (autoShow) {
                Show();
            }
        }
        void OnDisable()
        {
            Hide();
        }
    }
}
