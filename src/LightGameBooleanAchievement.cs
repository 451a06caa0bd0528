/*
 * An achievement that is simply locked or unlocked, stored in PlayerPrefs as 1 or 0 under its save
 * path.
 */
using UnityEngine;

public class LightGameBooleanAchievement : LightGameAchievementBase
{
    private bool unlocked;

    public LightGameBooleanAchievement(string identifier, bool secret, string mainTextLocalizationKey, string subTextLocalizationKey) : base(identifier, secret, mainTextLocalizationKey, subTextLocalizationKey)
    {
        this.unlocked = false;
    }

    public override bool IsUnlocked
    {
        get { return this.unlocked; }
    }

    public void Unlock()
    {
        // A repeated call returns here, so Updated and Unlocked fire only on the first unlock.
        if (this.unlocked == true)
        {
            return;
        }

        this.unlocked = true;
        OnUpdated();
        OnUnlocked();
    }

    public override void LoadStatus()
    {
        int intValue = PlayerPrefs.GetInt(this.PlayerPrefsSavePath, 0);
        // A missing key reads as 0, and any value other than 1 counts as locked.
        this.unlocked = (intValue == 1);
    }

    protected override void SaveStatus()
    {
        int intValue = (this.unlocked == true ? 1 : 0);
        PlayerPrefs.SetInt(this.PlayerPrefsSavePath, intValue);
    }
}
