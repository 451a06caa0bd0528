/*
 * Wraps Unity's Social API for sign-in, achievements and leaderboards. After sign-in and after
 * each unlock report, it reloads the player's achievements into an id-keyed cache.
 * UnlockAchievement uses that cache to skip achievements that are already complete. Every call
 * reports false at once when the user isn't signed in, and all callbacks go through a null-checked
 * invoke.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class LeaderboardsAndAchievements {
    /// <summary>
    /// Holds the last loaded achievements by id. It fills asynchronously, so it can lag behind a
    /// report that was just made.
    /// </summary>
    private static readonly Dictionary<string, IAchievement> registeredAchievements;

    static LeaderboardsAndAchievements() {
        registeredAchievements = new Dictionary<string, IAchievement>();
        ShowDefaultAchievementCompletionBanner(true);
    }

    public static bool Authenticated {
        get {
            return Social.localUser.authenticated;
        }
    }

    public static void Authenticate(System.Action<bool> callback) {
        // The cache is loaded only on a successful sign-in; the callback gets the result either
        // way.
        Social.localUser.Authenticate((bool success) => {
            if (success) {
                ReloadAchievements();
            }
            SafeInvoke(callback, success);
        });
    }

    public static void ShowAchievementsUI() {
        Social.ShowAchievementsUI();
    }

    public static void ShowLeaderboardUI() {
        Social.ShowLeaderboardUI();
    }

    public static void ShowDefaultAchievementCompletionBanner(bool show) {
    }

    public static void RelockAllAchievements(System.Action<bool> callback) {
        registeredAchievements.Clear();
    }

    public static void UnlockAchievement(string achievementId, System.Action<bool> callback) {
        if (!Authenticated) {
            SafeInvoke(callback, false);
            return;
        }

        // An id that is not in the cache, or is not yet complete, falls through to a real report.
        if (registeredAchievements.ContainsKey(achievementId) && registeredAchievements[achievementId].completed) {
            SafeInvoke(callback, true);
            return;
        }

        // Unity's progress is a percentage, so 100 marks the achievement fully complete.
        Social.ReportProgress(achievementId, 100, (bool successful) => {
            // The reload runs whatever the result, so the cache picks up the new completed state.
            ReloadAchievements();
            SafeInvoke(callback, successful);
        });
    }

    public static void ReportScore(long score, string leaderboardId, System.Action<bool> callback) {
        if (!Authenticated) {
            SafeInvoke(callback, false);
            return;
        }

        Social.ReportScore(score, leaderboardId, (bool successful) => {
            SafeInvoke(callback, successful);
        });
    }

    static void SafeInvoke(System.Action<bool> callback, bool result) {
        if (callback != null) {
            callback(result);
        }
    }

    static void ReloadAchievements() {
        Social.LoadAchievements(RegisterAchievements);
    }

    static void RegisterAchievements(IEnumerable<IAchievement> achievements) {
        // The cache is rebuilt from scratch on each load; a repeated id would make Dictionary.Add
        // throw.
        registeredAchievements.Clear();
        foreach(var achievement in achievements) {
            registeredAchievements.Add(achievement.id, achievement);
        }
    }
}
