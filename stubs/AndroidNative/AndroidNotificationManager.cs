// Stand-in for Stan's Android Native plug-in: local notifications. Scheduling and cancelling are
// logged only; nothing is shown.
using UnityEngine;

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
    int nextId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        Debug.Log("AndroidNotificationManager ScheduleLocalNotification in " + seconds + " s: " + title + " / " + message);
        return ++nextId;
    }

    public void CancelAllLocalNotifications() { Debug.Log("AndroidNotificationManager CancelAllLocalNotifications"); }
}
