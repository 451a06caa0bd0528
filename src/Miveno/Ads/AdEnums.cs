namespace Miveno.Ads
{
    /// <summary>
    /// The ad networks AdFactory can build for.
    /// </summary>
    public enum AdNetworks
    {
        None,
        GoogleAds,
    }

    public enum BannerSize
    {
        SIZE_320x50,
        SIZE_300x250,
        SIZE_468x60,
        SIZE_728x90,
        SMART_BANNER,
    }

    /// <summary>
    /// Same members and values as GoogleMobileAds.Api.AdPosition, which banners cast it to.
    /// </summary>
    public enum AdPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6,
    }
}
