/*
 * Receives the i-mobile SDK's callbacks for one ad spot, passed on by IMobileAdsObserver.
 */
namespace LightGameFramework.IMobileAds
{
    public interface IIMobileAdsEventHandler
    {
        void IMobileReady();
        void IMobileFail();
        void IMobileShow();
        void IMobileClick();
        void IMobileClose();
    }
}
