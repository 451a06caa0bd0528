// Part of the stand-in for the nend SDK: the plug-in's interstitial event data, as the game held it
// (moved from src/NendUnityPlugin/AD, since the stand-in NendAdInterstitial raises these).
/*
 * Event data for interstitial ads. Each type carries the ad's SpotId plus one of the load status
 * code, the show result or the click type, so a single handler can tell spots apart.
 */
using System;
using UnityEngine;
using NendUnityPlugin.Common;

namespace NendUnityPlugin.AD
{
    public class NendAdInterstitialLoadEventArgs : EventArgs
    {
        public NendAdInterstitialStatusCode StatusCode{ get; set; }
        public string SpotId{ get; set; }
    }

    public class NendAdInterstitialShowEventArgs : EventArgs
    {
        public NendAdInterstitialShowResult ShowResult{ get; set; }
        public string SpotId{ get;set; }
    }

    public class NendAdInterstitialClickEventArgs : EventArgs
    {
        public NendAdInterstitialClickType ClickType{ get; set; }
        public string SpotId{ get; set; }
    }
}
