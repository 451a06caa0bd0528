/*
 * Abstract base for one saved achievement: it holds the identifier, secret flag and localization
 * keys, while each subclass owns the unlocked state and how it is loaded and saved. Subclasses
 * call OnUpdated after each change, which saves and then notifies, and call OnUnlocked on
 * unlocking.
 */
using System;
using UnityEngine;
using UnityUtility;

public abstract class LightGameAchievementBase
{
    private const string PLAYER_PREFS_BASE_NAME_FORMAT = "LGFAchievement_{0}";

    public readonly string Identifier;
    public readonly bool IsSecret;
    public abstract bool IsUnlocked { get; }
    public readonly string MainTextLocalizationKey;
    public readonly string SubTextLocalizationKey;

    public event Action<LightGameAchievementBase> Updated;
    public event Action<LightGameAchievementBase> Unlocked;

    public LightGameAchievementBase(string identifier, bool secret, string mainTextLocalizationKey, string subTextLocalizationKey)
    {
        this.Identifier = identifier;
        this.IsSecret = secret;
        this.MainTextLocalizationKey = mainTextLocalizationKey;
        this.SubTextLocalizationKey = subTextLocalizationKey;
    }

    public abstract void LoadStatus();
    protected abstract void SaveStatus();

    public bool IsVisible
    {
        // Hidden only when the achievement is secret and still locked; for example, secret and
        // unlocked gives true, and not secret and locked gives true.
        get { return (this.IsUnlocked == true ? true : (this.IsSecret == false ? true : false)); }
    }

    public string PlayerPrefsSavePath
    {
        // The identifier "a1" gives the key "LGFAchievement_a1".
        get { return string.Format(PLAYER_PREFS_BASE_NAME_FORMAT, this.Identifier); }
    }

    protected void OnUpdated()
    {
        // Saving runs before Updated is raised, so handlers already see the stored state.
        SaveStatus();

        this.Updated.SafeInvoke(this);
    }

    protected void OnUnlocked()
    {
        this.Unlocked.SafeInvoke(this);
    }
}
