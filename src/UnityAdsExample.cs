/*
 * Draws a test button that creates a video ad request when pressed and logs how the ad closed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsExample : MonoBehaviour
{
    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 150, 100), "Show!"))
        {
            // Subscribing right after Create still catches the result, because the request's
            // Start, which waits for and shows the ad, runs later, not inside AddComponent.
            var request = UnityAdsRequest.Create();
            request.onClose += OnCloseUnityAds;
        }
    }

    void OnCloseUnityAds(object sender, UnityAdsRequest.CloseEventArgs args)
    {
        Debug.LogWarning("UnityAds: completed=" + args.isCompleted + ", skipped=" + args.isSkipped + ", error=" + args.error);
    }
}
