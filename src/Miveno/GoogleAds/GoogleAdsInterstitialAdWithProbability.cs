/*
 * An interstitial ad component that shows its ad only with probability chanceToDisplay.
 */
using UnityEngine;

namespace Miveno.GoogleAds
{
    public class GoogleAdsInterstitialAdWithProbability : GoogleAdsInterstitialAd
    {
        [SerializeField] private float chanceToDisplay = 1;

        protected override bool ShouldShowAd()
        {
            // Random.value can return exactly 0, which would still pass the comparison below.
            if (chanceToDisplay == 0)
            {
                return false;
            }

            return Random.value <= chanceToDisplay;
        }
    }
}
