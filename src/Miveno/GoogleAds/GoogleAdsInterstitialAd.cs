using GoogleMobileAds.Api;
using System;
using System.Collections;
using UnityEngine;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// Shows an interstitial slot each time this component is enabled and reports the outcome
    /// through OnInterstitialFinished and OnInterstitialDidShow.
    /// </summary>
    public class GoogleAdsInterstitialAd : MonoBehaviour
    {
        [SerializeField] private int adIndex;
        /// <summary>
        /// When this is false and the ad isn't loaded yet, it is shown as soon as it finishes
        /// loading.
        /// </summary>
        [SerializeField] private bool skipIfNotLoaded;

        private UnityFriendlyGoogleInterstitialAd interstitial;

        /// <summary>
        /// Called when 1. No interstitial could be retrieved or the ad should not be shown. 2. The interstitial is not ready and the settings say not to wait. 3. The interstitial fails to load. 4. The player closes the interstitial view.
        /// </summary>
        public event EventHandler<EventArgs> OnInterstitialFinished = delegate { };
        /// <summary>
        /// Called when a valid interstitial ad is found and show is called.
        /// </summary>
        public event EventHandler<EventArgs> OnInterstitialDidShow = delegate { };

        /// <summary>
        /// Gives the child class an opportunity to check arbitrary conditions to see whether this ad should be displayed or not.
        /// </summary>
        /// <returns><c>true</c> if this instance should show ad; otherwise, <c>false</c>.</returns>
        protected virtual bool ShouldShowAd()
        {
            return true;
        }

        private void OnEnable()
        {
            // Getting the interstitial.
            interstitial = GoogleAdsControllerInterstitial.GetInterstitialForIndex(adIndex);

            // If there's a problem getting the interstitial, invoke our "finished" event and return immediately as there's nothing else to do...
            if (interstitial == null)
            {
                Debug.Log("Error retrieving Interstitial");
                // Finished is still raised, so listeners can always go on without an ad.
                InvokeOnFinished();
                return;
            }

            // If the child class tells us to skip this ad...
            if (ShouldShowAd() == false)
            {
                Debug.Log("Told to skip Interstitial by child class");

                // ...just invoke on finished...
                InvokeOnFinished();

                // ...and return immediately.
                return;
            }

            // If the interstitial is already loaded...
            if (interstitial.IsLoaded() == true)
            {
                // ...show it...
                ShowAndInvokeOnShow();
            }
            // Otherwise if the settings say not to wait...
            else if (skipIfNotLoaded == true)
            {
                // Finished is raised without a shown event, and nothing stays registered for a
                // later load.
                Debug.Log("Interstitial not ready and settings say don't wait");

                // ...and unregister any event calls we do have already...
                UnregisterEvents();

                // ...just invoke our on finished action, and bail out because there's nothing else to do.
                InvokeOnFinished();

                return;
            }

            // Register the events in case the Interstitial isn't loaded yet, or user override to show anyway.
            RegisterEvents();
        }

        /// <summary>
        /// Disabling stops a pending show; an ad that loads afterwards won't be shown by this
        /// component.
        /// </summary>
        private void OnDisable()
        {
            UnregisterEvents();
            interstitial = null;
        }

        private void RegisterEvents()
        {
            // Bail out if we didn't successfully grab an interstitial.
            if (interstitial == null)
            {
                return;
            }

            // These are added on every enable and removed on disable, so they never stack up
            // across enable cycles.
            interstitial.AdLoaded += HandleAdLoaded;
            interstitial.AdFailedToLoad += HandleAdFailedToLoad;
            interstitial.AdClosed += HandleAdClosed;
        }

        private void UnregisterEvents()
        {
            if (interstitial == null)
            {
                return;
            }

            interstitial.AdLoaded -= HandleAdLoaded;
            interstitial.AdFailedToLoad -= HandleAdFailedToLoad;
            interstitial.AdClosed -= HandleAdClosed;
        }

        /// <summary>
        /// An ad that is already loaded is shown from OnEnable and never gets here, because the
        /// handlers are registered only after that check.
        /// </summary>
        private void HandleAdLoaded(object sender, EventArgs args)
        {
            ShowAndInvokeOnShow();
        }

        /// <summary>
        /// When loading fails, the controller cleanup also destroys and removes this ad.
        /// </summary>
        private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            InvokeOnFinished();
        }

        private void HandleAdClosed(object sender, EventArgs args)
        {
            InvokeOnFinished();
        }

        /// <summary>
        /// Waits a frame so the call runs outside OnEnable and the SDK callback chain. The
        /// interstitial is taken now, so a show already scheduled still happens after a disable.
        /// </summary>
        private void ShowAndInvokeOnShow()
        {
            var ad = interstitial;
            WaitAFrame(() =>
            {
                ad.Show();
                OnInterstitialDidShow(this, EventArgs.Empty);
            });
        }

        private void InvokeOnFinished()
        {
            WaitAFrame(() =>
            {
                OnInterstitialFinished(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Coroutines need an active object, so nothing is deferred once this component is
        /// inactive.
        /// </summary>
        private void WaitAFrame(Action onFinish)
        {
            StartCoroutine(CR_WaitAFrame(onFinish));
        }

        private IEnumerator CR_WaitAFrame(Action onFinish)
        {
            yield return null;
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
