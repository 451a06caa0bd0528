using Miveno.GoogleAds;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// Keeps one interstitial per configured slot index, creating it on first request and replacing
    /// or dropping it when it fails to load or is closed.
    /// </summary>
    public static class GoogleAdsControllerInterstitial
    {
        /// <summary>
        /// Keyed by the index into GoogleAdsSettings.googleAdInterstitialAdIDs, so each slot has at
        /// most one live ad at a time.
        /// </summary>
        private static Dictionary<int, UnityFriendlyGoogleInterstitialAd> interstitialViews = new Dictionary<int, UnityFriendlyGoogleInterstitialAd>();

        /// <summary>
        /// Returns the interstitial view for the given index.
        /// </summary>
        /// <returns>The interstitial for index.</returns>
        /// <param name="index">The index.</param>
        public static UnityFriendlyGoogleInterstitialAd GetInterstitialForIndex(int index)
        {
            // If the dictionary doesn't contain an index for the given index....
            if (!interstitialViews.ContainsKey(index))
            {
                // ...create a new one for the given index, catching any exceptions that might get thrown.
                UnityFriendlyGoogleInterstitialAd interstitialView;

                // A failed creation is not stored, so the next request for the same index tries
                // again.
                try
                {
                    // This may return null when the slot has no unit ID for this device, and that
                    // null is then stored and handed back on later calls for the index.
                    interstitialView = CreateInterstitialAd(index);
                }
                catch
                {
                    Debug.LogError("There was an error creating interstitial view for index:" + index);
                    return null;
                }

                // Adding the Interstitial View to the dictionary.
                interstitialViews.Add(index, interstitialView);
            }

            // Returning the Interstitial for the given index.
            return interstitialViews[index];
        }

        /// <summary>
        /// Building the ad also starts loading it, so fetching an index ahead of time pre-loads it.
        /// </summary>
        private static UnityFriendlyGoogleInterstitialAd CreateInterstitialAd(int index)
        {
            // Retrieving the Interstitial View info for the given index.
            GoogleInterstitialAdInfo interstitialViewInfo = GoogleAdsSettings.Instance.googleAdInterstitialAdIDs[index];

            // If we are unable to find a Unit ID for this device...
            if (string.IsNullOrEmpty(interstitialViewInfo.GetIDForCurrentDevice()))
            {
                // ...return null.
                return null;
            }

            // Creating the Interstitial View.
            UnityFriendlyGoogleInterstitialAd interstitial = new UnityFriendlyGoogleInterstitialAd(interstitialViewInfo.GetIDForCurrentDevice(), GoogleAdsControllerCommon.CreateAdRequest());
            // Failures and closes both go to cleanup, so an ad is never reused after being shown
            // or after failing.
            interstitial.AdFailedToLoad += OnInterstitialFailed;
            interstitial.AdClosed += OnInterstitialFinished;

            // Returning the Interstitial View.
            return interstitial;
        }

        /// <summary>
        /// A failed load is never replaced automatically; the slot is emptied and the next request
        /// builds a fresh ad.
        /// </summary>
        private static void OnInterstitialFailed(object sender, EventArgs args)
        {
            CleanupInterstital(sender, false);
        }

        /// <summary>
        /// A closed ad may be swapped straight for a new one when its slot has cacheAutomatically
        /// set.
        /// </summary>
        private static void OnInterstitialFinished(object sender, EventArgs args)
        {
            CleanupInterstital(sender, true);
        }

        /// <summary>
        /// With checkReplace false, the slot is always removed, whatever the cacheAutomatically
        /// setting is.
        /// </summary>
        private static void CleanupInterstital(object sender, bool checkReplace)
        {
            // Grabbing the Interstitial that's relevant to us.
            UnityFriendlyGoogleInterstitialAd interstitial = sender as UnityFriendlyGoogleInterstitialAd;

            // If our Interstitial views contains the Interstitial...
            if (interstitialViews.ContainsValue(interstitial) == true)
            {
                // Get the index this Interstitial belongs to...
                int index = GetIndexOfInterstitialAd(interstitial);
                // The ContainsValue check above ensures the index is a real key here, not the
                // int.MinValue sentinel.
                GoogleInterstitialAdInfo interstitialViewInfo = GoogleAdsSettings.Instance.googleAdInterstitialAdIDs[index];

                // ...and determining whether we should create a new one for the given index.
                if (checkReplace == true && interstitialViewInfo.cacheAutomatically == true)
                {
                    // Creating a replacement Interstitial.
                    UnityFriendlyGoogleInterstitialAd newInterstitial = CreateInterstitialAd(index);

                    // Storing it at the given cached Interstitial index.
                    interstitialViews[index] = newInterstitial;
                }
                else
                {
                    // Otherwise, destroying the Interstitial
                    interstitialViews.Remove(index);
                }
            }

            // Runs even when the ad was no longer registered, so every ad that raises these events
            // gets destroyed.
            interstitial.Destroy();
        }

        /// <summary>
        /// Gets the index of interstitial ad.
        /// </summary>
        /// <returns>The index of interstitial ad.</returns>
        /// <param name="interstitial">Interstitial.</param>
        public static int GetIndexOfInterstitialAd(UnityFriendlyGoogleInterstitialAd interstitial)
        {
            // A linear search by reference; the number of slots is small enough for this.
            foreach (int index in interstitialViews.Keys)
            {
                if (interstitialViews[index] == interstitial)
                {
                    return index;
                }
            }

            Debug.LogWarning("Asked to find an unregistered interstitial view!");
            // int.MinValue is the "not found" sentinel; callers have to check for it before using
            // the result as an array index.
            return int.MinValue;
        }
    }
}
