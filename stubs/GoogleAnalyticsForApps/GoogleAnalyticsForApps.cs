// Stand-in for the GoogleAnalyticsForApps client (Google Analytics for Unity apps): session and
// screen hits are logged only; nothing reaches a network.
using UnityEngine;

public class GoogleAnalyticsForApps
{
    readonly string profileId;

    public GoogleAnalyticsForApps(string profileId, string appName, string appVersion, MonoBehaviour host)
    {
        this.profileId = profileId;
        Debug.Log("GoogleAnalytics " + profileId + " " + appName + " " + appVersion);
    }

    public void TrackSession(bool start) { Debug.Log("GoogleAnalytics " + profileId + " session " + (start ? "start" : "end")); }

    public void TrackAppview(string screenName) { Debug.Log("GoogleAnalytics " + profileId + " appview " + screenName); }
}
