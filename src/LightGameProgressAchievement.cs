/*
 * Tracks a counted achievement that unlocks once its progress reaches a target. Progress only
 * moves forward: AddProgress adds a non-negative amount and UpdateProgress accepts only a higher
 * value. Each change raises the base class's OnUpdated, and OnUnlocked follows only on the call
 * that first crosses the target. Progress is kept as a PlayerPrefs integer under the base class's
 * PlayerPrefsSavePath.
 */
using UnityEngine;

/// <summary>
/// 進捗状況毎に実績を開放する実績クラス
/// </summary>
public class LightGameProgressAchievement : LightGameAchievementBase {
    /// <summary>
    /// Progress always starts at zero here; LoadStatus must run to restore any saved value.
    /// </summary>
    public LightGameProgressAchievement(
        string identifier,
        bool secret,
        int targetProgress,
        string mainTextLocalizationKey,
        string subTextLocalizationKey) : base(
        identifier,
        secret,
        mainTextLocalizationKey,
        subTextLocalizationKey) {
        TargetProgress = targetProgress;
        CurrentProgress = 0;
    }

    /// <summary>
    /// この実績が開放されているか
    /// </summary>
    public override bool IsUnlocked {
        get {
            // A target of zero or less makes the achievement count as unlocked from the start.
            return CurrentProgress >= TargetProgress;
        }
    }

    /// <summary>
    /// 開放するための進捗量
    /// </summary>
    public int TargetProgress {
        get;
        private set;
    }

    /// <summary>
    /// 現在の進捗量
    /// </summary>
    public int CurrentProgress {
        get;
        private set;
    }

    /// <summary>
    /// 現在の進捗を表す0～1の範囲の値
    /// </summary>
    public float CurrentProgress01 {
        get {
            // For example, 3 of 10 gives 0.3, while 15 of 10 gives 1.5 and is clamped to 1; an
            // unlocked achievement, a target of zero included, gives 1.
            var ret = IsUnlocked ? 1f : (float)CurrentProgress / TargetProgress;
            return Mathf.Clamp01(ret);
        }
    }

    /// <summary>
    /// 進捗状況を加算する
    /// </summary>
    /// <param name="progress">
    /// 加算する値
    /// </param>
    public void AddProgress(int progress) {
        if (progress < 0) {
            throw new System.ArgumentOutOfRangeException("progress", progress, "Progress cannot be negative.");
        }

        // The state is read before the change so OnUnlocked fires once, on the crossing call only:
        // at target 10, adding 4 to 8 unlocks, and a later add does not.
        var oldIsUnlocked = IsUnlocked;
        CurrentProgress += progress;
        OnUpdated();
        if (IsUnlocked && !oldIsUnlocked) {
            OnUnlocked();
        }
    }

    /// <summary>
    /// 進捗状況を書き換える
    /// </summary>
    public void UpdateProgress(int progress) {
        // A value equal to or below the current progress is ignored and raises no events, so a
        // smaller value can never lower progress.
        if (progress <= CurrentProgress) {
            return;
        }

        var oldIsUnlocked = IsUnlocked;
        CurrentProgress = progress;
        OnUpdated();
        if (IsUnlocked && !oldIsUnlocked) {
            OnUnlocked();
        }
    }

    public override void LoadStatus() {
        // Loading sets the value directly, so no OnUpdated or OnUnlocked event fires, even when
        // the stored value already meets the target.
        var loadedProgress = PlayerPrefs.GetInt(PlayerPrefsSavePath, 0);
        CurrentProgress = loadedProgress;
    }

    protected override void SaveStatus() {
        var saveProgress = CurrentProgress;
        PlayerPrefs.SetInt(PlayerPrefsSavePath, saveProgress);
    }
}
