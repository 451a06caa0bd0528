// Stand-in for the Unity engine: the device's Java bridge (AndroidJavaClass/Object) and the
// platform's Social API. There is no device and no sign-in service: Java calls log and give
// defaults (a static object field gives an object, and the activity's package name is
// Application.identifier); the local user never signs in, and reports fail.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("AndroidJavaObject " + className); }
        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log(className + "." + methodName);
            return methodName == "getPackageName" && typeof(T) == typeof(string) ? (T)(object)Application.identifier : default(T);
        }
        public void CallStatic(string methodName, params object[] args) { Debug.Log(className + "." + methodName); }
        public T GetStatic<T>(string fieldName) { return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
        public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
        public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Debug.Log("Social.ReportProgress " + achievementID); callback?.Invoke(false); }
        public static void ReportScore(long score, string board, Action<bool> callback) { Debug.Log("Social.ReportScore " + board); callback?.Invoke(false); }
        public static void LoadAchievements(Action<SocialPlatforms.IAchievement[]> callback) { callback?.Invoke(new SocialPlatforms.IAchievement[0]); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { }
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
    public interface IAchievement
    {
        string id { get; set; }
        bool completed { get; }
    }

    internal class LocalUser : ILocalUser
    {
        public bool authenticated { get { return false; } }
        public void Authenticate(Action<bool> callback) { Debug.Log("Social.localUser.Authenticate"); callback?.Invoke(false); }
    }
}
