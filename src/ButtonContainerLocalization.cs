/*
 * Maps an info object's Id to localization keys and returns the text the current localization
 * gives for each key. Most methods append a fixed suffix to Id, so all of an item's texts share
 * its Id as a key prefix. A few methods use one shared key for every item and take the info only
 * so they can be called as extensions.
 */
using UnityEngine;

public static class ButtonContainerLocalization
{
    public static string GetName(this IIdInfo info)
    {
        // With an Id of "hero" the key looked up is "hero.name"; the other Id-based methods follow
        // the same pattern, each with its own suffix.
        return Localization.Current.Get(info.Id + ".name");
    }

    public static string GetDescription(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".description");
    }

    public static string GetUnlock(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".unlock");
    }

    public static string GetNextAbilityTitle(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".next.ability.title");
    }

    public static string GetNextAbilityDescription(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".next.abilityv.description");
    }

    public static string GetTapDps(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".tapDps");
    }

    public static string GetBattleDps(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".battleDps");
    }

    public static string GetMemberDps(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".memberDps");
    }

    /// <summary>
    /// The key is the same for every item, and info is not read.
    /// </summary>
    public static string GetStoryCommonUnlock(this IIdInfo info)
    {
        return Localization.Current.Get("story.unlock");
    }

    /// <summary>
    /// The key comes from skillType, so "attack" gives "member.ability.attack.name"; the result
    /// does not depend on info.
    /// </summary>
    public static string GetMemberAbilityName(this IIdInfo info, string skillType)
    {
        return Localization.Current.Get("member.ability." + skillType + ".name");
    }
    
    public static string GetAdRewardDescription(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".ad.reward.description");
    }
    
    public static string GetFullName(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".full.name");
    }
    
    public static string GetCharacteristic(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".characteristic");
    }
    
    /// <summary>
    /// Age, height and blood type use shared label keys, unlike the cv name below, which is looked
    /// up per Id.
    /// </summary>
    public static string GetCharacterAge(this IIdInfo info)
    {
        return Localization.Current.Get("member.common.age");
    }
    
    public static string GetCharacterHeight(this IIdInfo info)
    {
        return Localization.Current.Get("member.common.height");
    }
    
    public static string GetCharacterBloodType(this IIdInfo info)
    {
        return Localization.Current.Get("member.common.blood.type");
    }
    
    public static string GetCharacterCVName(this IIdInfo info)
    {
        return Localization.Current.Get(info.Id + ".cv.name");
    }
}
