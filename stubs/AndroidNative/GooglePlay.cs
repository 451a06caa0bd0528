// Stand-in for Stan's Android Native plug-in: Google Play Games. There is no sign-in service, so
// Connect never connects; achievement calls are logged only.
using UnityEngine;

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public bool IsConnected { get { return false; } }

    public void Connect() { Debug.Log("GooglePlayConnection Connect (no sign-in service)"); }

    public void Disconnect() { Debug.Log("GooglePlayConnection Disconnect"); }

    public static string CheckState() { return "STATE_DISCONNECTED"; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public void RevealAchievement(string achievementId) { Debug.Log("GooglePlayManager RevealAchievement " + achievementId); }

    public void UnlockAchievement(string achievementId) { Debug.Log("GooglePlayManager UnlockAchievement " + achievementId); }

    public void ShowAchievementsUI() { Debug.Log("GooglePlayManager ShowAchievementsUI"); }
}
