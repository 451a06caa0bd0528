/*
 * Enabling this component creates the interstitial for index and starts loading it ahead of use,
 * unless it is already cached.
 */
using UnityEngine;

namespace Miveno.GoogleAds
{
    public class GoogleAdsInterstitialAdCacher : MonoBehaviour
    {
        [SerializeField] private int index;

        private void OnEnable()
        {
            GoogleAdsControllerInterstitial.GetInterstitialForIndex(index);
        }
    }
}
