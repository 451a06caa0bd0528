using System;

namespace Miveno.Ads
{
    public interface IBannerAd
    {
        void Show();
        void Hide();
    }

    /// <summary>
    /// An interstitial that loads on StartLoading, raises OnReadied once loaded, and OnOpen and
    /// OnClose around its showing.
    /// </summary>
    public interface IInterstitialAd
    {
        event Action OnClose;
        event Action OnOpen;
        event Action OnReadied;

        void StartLoading(AdDef def);
        bool IsReady();
        void Show();
    }
}
