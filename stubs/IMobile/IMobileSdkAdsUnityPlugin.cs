// Stand-in for the i-mobile SDK Unity plug-in: a started spot is ready half a second later on the
// frame loop; showing a ready full-screen spot reports "shown" at once and "closed" a second later.
// Callbacks go, as the SDK's do, as messages to the observer GameObjects named by addObserver.
// Inline (icon) views only log. Nothing reaches a network.
using System.Collections.Generic;
using UnityEngine;

public class IMobileIconParams
{
}

public static class IMobileSdkAdsUnityPlugin
{
    public enum AdType { ICON }

    static readonly List<string> observers = new List<string>();
    static readonly HashSet<string> ready = new HashSet<string>();
    static int nextViewId;

    static IMobileSdkAdsUnityPlugin() { FrameLoop.Resetting += () => { observers.Clear(); ready.Clear(); }; }

    static void Send(string message, string spotId)
    {
        foreach (var name in observers.ToArray())
        {
            var observer = GameObject.Find(name);
            if (observer != null) observer.SendMessage(message, spotId, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void addObserver(string gameObjectName) { if (!observers.Contains(gameObjectName)) observers.Add(gameObjectName); }
    public static void removeObserver(string gameObjectName) { observers.Remove(gameObjectName); }

    public static void registerFullScreen(string partnerId, string mediaId, string spotId) { Debug.Log("IMobile registerFullScreen " + spotId); }
    public static void registerInline(string partnerId, string mediaId, string spotId) { Debug.Log("IMobile registerInline " + spotId); }

    public static void start(string spotId)
    {
        Debug.Log("IMobile start " + spotId);
        FrameLoop.Delay(0.5f, () => { ready.Add(spotId); Send("imobileSdkAdsSpotDidReady", spotId); });
    }

    public static void show(string spotId)
    {
        Debug.Log("IMobile show " + spotId + (ready.Contains(spotId) ? "" : " (not ready)"));
        if (!ready.Contains(spotId)) return;
        Send("imobileSdkAdsSpotDidShow", spotId);
        FrameLoop.Delay(1f, () => Send("imobileSdkAdsSpotDidClose", spotId));
    }

    public static int show(string spotId, AdType adType, int left, int top, IMobileIconParams iconParams)
    {
        Debug.Log("IMobile show " + spotId + " " + adType + " at " + left + "," + top);
        return ++nextViewId;
    }

    public static void setVisibility(int adViewId, bool visible) { Debug.Log("IMobile setVisibility " + adViewId + " " + visible); }
}
