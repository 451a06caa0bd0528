/*
 * Receives the i-mobile SDK's callback messages (sent to this GameObject by name) and passes each
 * one to every registered ad whose spot id matches.
 */
using System.Collections.Generic;
using UnityUtility;

namespace LightGameFramework.IMobileAds
{
    public class IMobileAdsObserver : SingletonMonoBehaviour<IMobileAdsObserver>
    {
        readonly List<IMobileAdsBaseAd> ads = new List<IMobileAdsBaseAd>();

        void Awake()
        {
            IMobileSdkAdsUnityPlugin.addObserver(name);
        }

        void OnDestroy()
        {
            IMobileSdkAdsUnityPlugin.removeObserver(name);
        }

        public void Add(IMobileAdsBaseAd ad)
        {
            if (!ads.Contains(ad))
            {
                ads.Add(ad);
            }
        }

        public void Remove(IMobileAdsBaseAd ad)
        {
            ads.Remove(ad);
        }

        IEnumerable<IIMobileAdsEventHandler> HandlersFor(string spotId)
        {
            // A copy, so a handler may remove its ad while the callback is passed on.
            return ads.FindAll(ad => ad != null && ad.SpotId == spotId).ConvertAll(ad => (IIMobileAdsEventHandler)ad);
        }

        void imobileSdkAdsSpotDidReady(string spotId)
        {
            foreach (var handler in HandlersFor(spotId)) handler.IMobileReady();
        }

        void imobileSdkAdsSpotDidFail(string spotId)
        {
            foreach (var handler in HandlersFor(spotId)) handler.IMobileFail();
        }

        void imobileSdkAdsSpotDidShow(string spotId)
        {
            foreach (var handler in HandlersFor(spotId)) handler.IMobileShow();
        }

        void imobileSdkAdsSpotDidClick(string spotId)
        {
            foreach (var handler in HandlersFor(spotId)) handler.IMobileClick();
        }

        void imobileSdkAdsSpotDidClose(string spotId)
        {
            foreach (var handler in HandlersFor(spotId)) handler.IMobileClose();
        }
    }
}
