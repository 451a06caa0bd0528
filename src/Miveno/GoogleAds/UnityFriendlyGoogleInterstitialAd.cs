using GoogleMobileAds.Api;
using System;
using UnityUtility;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// Wraps InterstitialAd so that its events are raised on Unity's main thread and so that the
    /// loaded state can be polled.
    /// </summary>
    public class UnityFriendlyGoogleInterstitialAd
    {
        public InterstitialAd RawAd { get; private set; }

        /// <summary>
        /// Set only from the SDK load callback and never cleared; a failed load leaves it false.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="adUnitId">The UnitID to use for this Interstitial.</param>
        /// <param name="request">A <see cref="GoogleMobileAds.Api.AdRequest"/> object to use to load the ad.</param>
        public UnityFriendlyGoogleInterstitialAd(string adUnitId, AdRequest request)
        {
            // Make sure we're on Unity's thread, because the Google library callbacks are in their own thread interestingly enough.
            UnityUtility.UnityThread.Initialize();

            // All handlers are attached before LoadAd so that no early callback is missed.
            RawAd = new InterstitialAd(adUnitId);
            // This sets the flag right away on the SDK thread, not on the next frame, so IsLoaded
            // can be true before AdLoaded reaches listeners.
            RawAd.AdLoaded += delegate (object sender, EventArgs e)
            {
                isLoaded = true;
            };
            RawAd.AdLoaded += HandleAdLoaded;
            RawAd.AdFailedToLoad += HandleAdFailedToLoad;
            RawAd.AdOpened += HandleAdOpened;
            RawAd.AdClosed += HandleAdClosed;

            RawAd.LoadAd(request);
        }

        /// <summary>
        /// The empty default delegates let the events be raised without a null check.
        /// </summary>
        public event EventHandler<EventArgs> AdLoaded = delegate { };
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad = delegate { };
        public event EventHandler<EventArgs> AdOpened = delegate { };
        public event EventHandler<EventArgs> AdClosed = delegate { };

        /// <summary>
        /// Returns whether this Interstitial is loadded or not.
        /// </summary>
        /// <returns>Boolean value for whether this Interstitial is loaded or not.</returns>
        public bool IsLoaded()
        {
            return isLoaded;
        }

        /// <summary>
        /// Shows the Interstitial.
        /// </summary>
        public void Show()
        {
            RawAd.Show();
        }

        /// <summary>
        /// Destroys the Interstitial.
        /// </summary>
        public void Destroy()
        {
            RawAd.Destroy();
        }

        #region Unity Thread Event Callbacks

        private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            this.InvokeOnMainThread(AdFailedToLoad, args);
        }

        private void HandleAdLoaded(object sender, EventArgs args)
        {
            this.InvokeOnMainThread(AdLoaded, args);
        }

        private void HandleAdOpened(object sender, EventArgs args)
        {
            this.InvokeOnMainThread(AdOpened, args);
        }

        private void HandleAdClosed(object sender, EventArgs args)
        {
            this.InvokeOnMainThread(AdClosed, args);
        }

        /// <summary>
        /// Defers the handler to the next Unity update, so listeners run at least one frame after
        /// the SDK callback and may use Unity APIs.
        /// </summary>
        private void InvokeOnMainThread<T>(EventHandler<T> e, T args) where T : EventArgs
        {
            UnityThread.ExecuteNextUpdate(() =>
            {
                e(this, args);
            });
        }

        #endregion Unity Thread Event Callbacks
    }
}
