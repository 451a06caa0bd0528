/*
 * Base for the ad components: relays each SDK callback received through IIMobileAdsEventHandler to
 * its matching C# event, with this component as sender and empty args, and holds the spot id and
 * view id that subclasses fill in during Awake.
 */
using LightGameFramework.IMobileAds;
using System;
using UnityEngine;
using UnityUtility;

namespace LightGameFramework.IMobileAds
{
    public class IMobileAdsBaseAd : MonoBehaviour,IIMobileAdsEventHandler // MonoBehaviourを継承し
    {
        /// <summary>
        /// Each event starts with a no-op handler, so raising it never throws even when nobody has
        /// subscribed.
        /// </summary>
        public event EventHandler ReadyEvent = (a, b) => { };
        public event EventHandler FailEvent = (a, b) => { };
        public event EventHandler ShowEvent = (a, b) => { };
        public event EventHandler ClickEvent = (a, b) => { };
        public event EventHandler CloseEvent = (a, b) => { };

        protected int viewId; // Viewを格納するためのメンバ
        protected string spotId;

        void IIMobileAdsEventHandler.IMobileReady()
        {
            ReadyEvent(this,EventArgs.Empty);
        }

        void IIMobileAdsEventHandler.IMobileFail()
        {
            FailEvent(this, EventArgs.Empty);
        }

        void IIMobileAdsEventHandler.IMobileShow()
        {
            ShowEvent(this, EventArgs.Empty);
        }

        void IIMobileAdsEventHandler.IMobileClick()
        {
            ClickEvent(this, EventArgs.Empty);
        }

        void IIMobileAdsEventHandler.IMobileClose()
        {
            CloseEvent(this, EventArgs.Empty);
        }
        public string SpotId
        {
            get
            {
                return spotId;
            }
        }
    }
}
