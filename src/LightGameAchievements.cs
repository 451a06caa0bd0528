/*
 * Keeps the game's registered achievements in one static list and relays their events. Initialize
 * must be called first: it copies the given achievements, loads each one's saved state and
 * subscribes to its Updated and Unlocked events, which are raised again as the static
 * AchievementUpdated and AchievementUnlocked. It then raises AchievementsInitialized.
 * GetAchievement looks an achievement up by identifier and requested type.
 */
using System;
using System.Collections.Generic;
using UnityUtility;

public static class LightGameAchievements
{
    private const string FOUND_BUT_NOT_CORRECT_TYPE_EXCEPTION_MESSAGE_FORMAT = "Achievement with identifier {0} was found but was not of the requested type.";
    private const string NOT_FOUND_EXCEPTION_MESSAGE_FORMAT = "Achievement with identifier {0} was not found.";

    /// <summary>
    /// Common base, so callers can catch both lookup failures with one handler.
    /// </summary>
    public abstract class LightGameAchievementException : Exception
    {
        public LightGameAchievementException(string message) : base(message) { }
    }

    public class LightGameAchievementNotFoundException : LightGameAchievementException
    {
        public LightGameAchievementNotFoundException(string identifier) : base(string.Format(NOT_FOUND_EXCEPTION_MESSAGE_FORMAT, identifier)) {}
    }

    public class LightGameAchievementIsWrongTypeException : LightGameAchievementException
    {
        public LightGameAchievementIsWrongTypeException(string identifier) : base(string.Format(FOUND_BUT_NOT_CORRECT_TYPE_EXCEPTION_MESSAGE_FORMAT, identifier))
        {
            
        }
    }

    /// <summary>
    /// Null until Initialize runs; before that, AllAchievements returns null and GetAchievement
    /// throws NullReferenceException when it enumerates.
    /// </summary>
    private static List<LightGameAchievementBase> allAchievements;

    public static event Action AchievementsInitialized;
    public static event Action<LightGameAchievementBase> AchievementUpdated;
    public static event Action<LightGameAchievementBase> AchievementUnlocked;

    public static IEnumerable<LightGameAchievementBase> AllAchievements
    {
        get { return allAchievements; }
    }

    public static void Initialize(IEnumerable<LightGameAchievementBase> achievements)
    {
        // Copying into a new list keeps the registry unaffected by later changes to the passed
        // collection, and a second call replaces the whole list.
        allAchievements = new List<LightGameAchievementBase>(achievements);

        foreach (LightGameAchievementBase achievement in allAchievements)
        {
            achievement.LoadStatus();

            achievement.Updated += OnAchievementUpdated;
            achievement.Unlocked += OnAchievementUnlocked;
        }

        // Raised only after every achievement has been loaded and subscribed.
        OnAchievementsInitialized();
    }

    public static TAchievement GetAchievement<TAchievement>(string identifier) where TAchievement : LightGameAchievementBase
    {
        // Linear search in registration order. With duplicate identifiers only the first match
        // counts, and a type mismatch on it throws at once without looking further. For example,
        // "a1" registered as a boolean achievement but requested as a progress achievement throws
        // the wrong-type exception.
        foreach (LightGameAchievementBase achievement in allAchievements)
        {
            if (achievement.Identifier == identifier)
            {
                if (achievement is TAchievement)
                {
                    return (TAchievement) achievement;
                }
                else
                {
                    throw new LightGameAchievementIsWrongTypeException(identifier);
                }
            }
        }

        throw new LightGameAchievementNotFoundException(identifier);
    }

    #region Events

    private static void OnAchievementsInitialized()
    {
		AchievementsInitialized.SafeInvoke();
    }

    private static void OnAchievementUpdated(LightGameAchievementBase achievement)
    {
        AchievementUpdated.SafeInvoke(achievement);
    }

    private static void OnAchievementUnlocked(LightGameAchievementBase achievement)
    {
        AchievementUnlocked.SafeInvoke(achievement);
    }

    #endregion
}
