/*
 * Schedules local reminder notifications while the app is paused or quitting, and cancels them on
 * start and when the app resumes. Each notification may be moved to the next preferred hour of the
 * day after its delay. The list of preferred hours is sorted once in Awake, so that search can
 * stop at the first later hour. Subclasses add more notifications through
 * ScheduleCustomNotifications. Platform work goes through NotificationHandler, whose methods here
 * only write a log line in debug builds.
 */
using UnityEngine;
using System;

public class LightGameNotificationScheduler : MonoBehaviour {

    /// <summary>
    /// One reminder: a delay in seconds from now, a message that is either literal text or a
    /// localization key, and a sound flag.
    /// </summary>
    [Serializable]
    protected class Notification{
        [SerializeField]
        string message;

        public int delayInSeconds;
        public bool messageIsLocalizationKey;
        public bool playSound;

        public Notification(int delayInSeconds, string message, bool messageIsLocalizationKey, bool playSound){
            this.delayInSeconds = delayInSeconds;
            this.message = message;
            this.messageIsLocalizationKey = messageIsLocalizationKey;
            this.playSound = playSound;
        }

        public string LocalizedMessage
        {
            // When the flag is set, the message is looked up in the current localization at the
            // time of reading.
            get { return !this.messageIsLocalizationKey ? this.message : Localization.Current.Get(this.message); }
        }

        public override string ToString() {
            return string.Format("[Notification]\ndelayInSeconds: {0:N0}\nplaySound: {1}\nmessageIsKey: {2}\nmessage: {3}\nLocalizedMessage: {4}", delayInSeconds, playSound, messageIsLocalizationKey, message, LocalizedMessage);
        }
    }

    [SerializeField]
    bool sendNotificationsInDebugBuilds;

    [SerializeField]
    Notification[] simpleNotifications;

    [SerializeField]
    bool optimizeTimes = true;
    /// <summary>
    /// Hours of the day from 0 to 23 that are preferred for delivery; Awake sorts them ascending.
    /// </summary>
    [SerializeField]
    int[] optimalHours24 = new int[]{8, 14, 22};

    void Awake() {
        Array.Sort(optimalHours24);
        InitializeNotificationHandler();
    }

    void Start() {
        // Pending notifications are cleared on every launch. In debug builds without the opt-in
        // flag, the component then removes itself, so the pause and quit handlers never schedule
        // anything.
        CancelAllNotifications();
        if (Debug.isDebugBuild && !sendNotificationsInDebugBuilds) {
            Destroy(this);
        }
    }

    void OnApplicationPause(bool isPause) {
        // Reminders exist only while the app is in the background: they are scheduled on pause and
        // cancelled again on resume.
        if (isPause) {
            ScheduleAllNotifications();
        } else {
            CancelAllNotifications();
        }
    }

    void OnApplicationQuit() {
        ScheduleAllNotifications();
    }

    void InitializeNotificationHandler() {
        NotificationHandler.Initialize();
    }

    void ScheduleAllNotifications() {
        // Cancelling first stops a pause followed by a quit from leaving each reminder scheduled
        // twice.
        CancelAllNotifications();

        foreach (var notification in simpleNotifications) {
            ScheduleNotification(notification);
        }

        ScheduleCustomNotifications();
    }

    protected virtual void ScheduleCustomNotifications() {
    }

    protected void ScheduleNotification(Notification notification) {
        // The message is resolved before anything is scheduled, so an empty result, including a
        // key that gives no text, skips the notification with a warning.
        if (!string.IsNullOrEmpty(notification.LocalizedMessage)) {
            var optimalNotification = optimizeTimes ? OptimizeTime(notification) : notification;
            NotificationHandler.ScheduleNotification (optimalNotification);
        } else {
            Debug.LogWarning (string.Format ("Notification with empty message found. Skipping Scheduling: {0}", notification.ToString()));
        }
    }

    void CancelAllNotifications() {
        NotificationHandler.CancelAllNotifications();
    }

    Notification OptimizeTime(Notification notification) {
        if (optimalHours24.Length == 0) {
            Debug.LogWarning("Time optimization requested but no optimal times specified.", this);
            return notification;
        }

        // The target time is now plus the delay, and only its hour of the day is compared against
        // the preferred hours.
        var time = DateTime.Now.AddSeconds(notification.delayInSeconds);
        var hours = time.TimeOfDay.TotalHours;

        // The first preferred hour strictly later than the target wins. With hours 8, 14 and 22, a
        // target of 11:00 moves to 14:00, and a target of exactly 14:00 moves to 22:00. A target
        // after 22:00, such as 23:30, matches nothing and falls through to 8 + 24, which is 08:00
        // the next day.
        foreach (var hour24 in optimalHours24) {
            if (hour24 > hours) {
                return OptimizeToTime(notification, hour24);
            }
        }

        // time.TimeOfDay.TotalHours could not be greater than any of the hours24 defined
        return OptimizeToTime(notification, optimalHours24[0] + 24);
    }

    Notification OptimizeToTime(Notification notification, int hour24) {
        var dt = DateTime.Now.AddSeconds(notification.delayInSeconds);
        var currentHours = dt.TimeOfDay.TotalHours;
        // Trace: the target is 11:00 and hour24 is 14, so the difference is 3.0 hours; the target
        // moves to 14:00, and the delay from now becomes the old delay plus 10800 seconds.
        var hourDifference = (hour24 - currentHours);
        dt = dt.AddHours(hourDifference);

        var delayInSeconds = (dt - DateTime.Now).TotalSeconds;
        // The copy already holds the localized text and has its key flag cleared, so the text is
        // not looked up a second time. The cast drops any fractional seconds.
        return new Notification((int)delayInSeconds, notification.LocalizedMessage, false, notification.playSound);
    }

    /// <summary>
    /// The shared entry points the scheduler calls; each passes through to its platform method.
    /// </summary>
    static class NotificationHandler {
        public static void Initialize() {
            InitializeOnPlatform();
        }

        public static void CancelAllNotifications() {
            CancelAllNotificationsOnPlatform();
        }

        public static void ScheduleNotification(Notification notification) {
            ScheduleNotificationOnPlatform(notification);
        }

        static void InitializeOnPlatform() {
            if (Debug.isDebugBuild) {
                Debug.Log("Notification Scheduler initialized");
            }
        }

        static void CancelAllNotificationsOnPlatform() {
            if (Debug.isDebugBuild) {
                Debug.Log("All notifications cancelled");
            }
        }

        static void ScheduleNotificationOnPlatform(Notification notification) {
            if (Debug.isDebugBuild) {
                Debug.Log("Notification scheduled: " + notification.ToString());
            }
        }
    }
}
