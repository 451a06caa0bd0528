// Stand-in for Unity Ads (UnityEngine.Advertisements, the 1.x asset API): ready as soon as it is
// initialized; a shown ad finishes (watched to the end, unless a test sets another result) a second
// later on the frame loop. Calls are logged; nothing reaches a network.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static ShowResult TestResult = ShowResult.Finished;

        static Advertisement() { FrameLoop.Resetting += () => initialized = false; }

        public static bool isSupported { get { return true; } }
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            Debug.Log("UnityAds Initialize " + appId + " test " + testMode);
            initialized = true;
        }

        public static bool isReady() { return initialized; }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("UnityAds Show " + zoneId);
            FrameLoop.Delay(1f, () =>
            {
                if (options != null && options.resultCallback != null) options.resultCallback(TestResult);
            });
        }
    }
}
