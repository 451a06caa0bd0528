// Stand-in for the nend SDK (NendUnityPlugin): banner and icon components that log Show/Hide (a banner
// shows itself on Start), and the interstitial singleton: Load answers "loaded" half a second later
// on the frame loop; Show of a loaded spot answers "shown" at once and a close click a second later,
// else "not loaded yet". Nothing reaches a network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NendUnityPlugin.Common
{
    public enum NendErrorCode { }
}

namespace NendUnityPlugin.AD
{
    public enum NendAdInterstitialStatusCode { SUCCESS }

    public enum NendAdInterstitialShowResult
    {
        AD_SHOW_SUCCESS, AD_LOAD_INCOMPLETE,
    }

    // The older name of a successful show, still used by the game.
    public static class InterstitialShowResult
    {
        public const NendAdInterstitialShowResult SUCCESS_DID_SHOW = NendAdInterstitialShowResult.AD_SHOW_SUCCESS;
    }

    public enum NendAdInterstitialClickType { CLOSE }

    public abstract class NendAd : MonoBehaviour
    {
        public virtual void Show() { Debug.Log(GetType().Name + " Show " + name); }
        public virtual void Hide() { Debug.Log(GetType().Name + " Hide " + name); }
    }

    // A banner loads and shows by itself once its object starts, as the SDK's automatic display does.
    public class NendAdBanner : NendAd { void Start() { Show(); } }

    public class NendAdIcon : NendAd
    {
        [Serializable]
        public class Margin { public float left, top; }

        [Serializable]
        public class Icon { public int size = 75; }

        public Margin margin = new Margin();
        public Icon[] icon = { new Icon() };
    }

    public class NendAdInterstitial
    {
        public static readonly NendAdInterstitial Instance = new NendAdInterstitial();

        readonly HashSet<string> loaded = new HashSet<string>();

        public event EventHandler<NendAdInterstitialLoadEventArgs> AdLoaded;
        public event EventHandler<NendAdInterstitialShowEventArgs> AdShown;
        public event EventHandler<NendAdInterstitialClickEventArgs> AdClicked;

        NendAdInterstitial() { FrameLoop.Resetting += () => loaded.Clear(); }

        public void Load(string apiKey, string spotId)
        {
            Debug.Log("NendAdInterstitial Load " + spotId);
            FrameLoop.Delay(0.5f, () =>
            {
                loaded.Add(spotId);
                AdLoaded?.Invoke(this, new NendAdInterstitialLoadEventArgs { StatusCode = NendAdInterstitialStatusCode.SUCCESS, SpotId = spotId });
            });
        }

        public void Show(string spotId)
        {
            Debug.Log("NendAdInterstitial Show " + spotId);
            var result = loaded.Contains(spotId) ? NendAdInterstitialShowResult.AD_SHOW_SUCCESS : NendAdInterstitialShowResult.AD_LOAD_INCOMPLETE;
            AdShown?.Invoke(this, new NendAdInterstitialShowEventArgs { ShowResult = result, SpotId = spotId });
            if (result == NendAdInterstitialShowResult.AD_SHOW_SUCCESS)
            {
                FrameLoop.Delay(1f, () => AdClicked?.Invoke(this, new NendAdInterstitialClickEventArgs { ClickType = NendAdInterstitialClickType.CLOSE, SpotId = spotId }));
            }
        }
    }
}
