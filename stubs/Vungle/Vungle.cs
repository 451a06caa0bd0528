// Stand-in for the Vungle Unity plug-in (static API): an ad is available once initialized; a
// played ad is reported viewed to its end (15 of 15 seconds) a second later on the frame loop.
// Calls are logged; nothing reaches a network.
using System;
using UnityEngine;

public static class Vungle
{
    static bool initialized;

    public static event Action<double, double> onAdViewedEvent;

    static Vungle() { FrameLoop.Resetting += () => { initialized = false; onAdViewedEvent = null; }; }

    public static void init(string androidAppId, string iosAppId)
    {
        Debug.Log("Vungle init " + androidAppId);
        initialized = true;
    }

    public static bool isAdvertAvailable() { return initialized; }

    public static void playAd(bool incentivized, string user, int orientation)
    {
        Debug.Log("Vungle playAd incentivized " + incentivized);
        FrameLoop.Delay(1f, () => onAdViewedEvent?.Invoke(15, 15));
    }
}
