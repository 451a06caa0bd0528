using GoogleMobileAds.Api;

namespace Miveno.GoogleAds
{
    /// <summary>
    /// Builds the ad request that every slot loads with; the configured test devices get test ads.
    /// </summary>
    public static class GoogleAdsControllerCommon
    {
        public static AdRequest CreateAdRequest()
        {
            var builder = new AdRequest.Builder();
            var testDevices = GoogleAdsSettings.Instance.googleAdsTestDeviceIDs;
            if (testDevices != null)
            {
                foreach (var id in testDevices)
                {
                    builder.AddTestDevice(id);
                }
            }
            return builder.Build();
        }
    }
}
