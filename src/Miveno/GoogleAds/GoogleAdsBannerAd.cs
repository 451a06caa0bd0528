using GoogleMobileAds.Api;
using UnityEngine;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// Shows a banner slot while this component is enabled and hides it while disabled.
    /// </summary>
    public class GoogleAdsBannerAd : MonoBehaviour
    {
        [SerializeField] private int adIndex;

        private BannerView view;
        /// <summary>
        /// Stays false until Start, so an OnEnable that comes before Start doesn't show the banner.
        /// </summary>
        private bool isInit;

        private void Awake()
        {
            // May give null when the slot can't be created; Show and Hide then do nothing.
            view = GoogleAdsControllerBanner.GetBannerForIndex(adIndex);
        }

        private void Start()
        {
            isInit = true;
            Show();
        }

        private void OnEnable()
        {
            // It's apparently illegal to call Show() too early, so we have to wait until we are sure Awake() has been called.
            if (isInit == true)
            {
                Show();
            }
        }

        private void OnDisable()
        {
            Hide();
        }

        private void Show()
        {
            if (view != null)
            {
                view.Show();
            }
        }

        private void Hide()
        {
            if (view != null)
            {
                view.Hide();
            }
        }
    }
}
