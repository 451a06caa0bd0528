/*
 * Runs a self-check of the achievement system when the component wakes. Awake builds four
 * achievements with known identifiers, clears any saved state for them, initializes the static
 * registry and then runs each check in turn. Each check logs its own result and returns whether it
 * passed, and RunTest logs a final verdict. The checks share the registered achievements, so a
 * change one check makes, such as unlocking "a1", is saved and remains for the checks after it.
 */
using System;
using UnityEngine;

public partial class LightGameAchievementsTest : MonoBehaviour
{
    public LightGameAchievementsTest()
    {

    }

    private void Awake()
    {
        // Static handlers, removed again in OnDestroy.
        LightGameAchievements.AchievementUnlocked += HandleAchievementUnlocked;
        LightGameAchievements.AchievementUpdated += HandleAchievementUpdated;

        // Set up achievements.
        LightGameBooleanAchievement boolean1 = new LightGameBooleanAchievement("a1", false, "MainKey", "SubKey");
        // "a2" is marked secret and is the control that TryTestBoolean expects to stay locked.
        LightGameBooleanAchievement boolean2 = new LightGameBooleanAchievement("a2", true, "MainKey", "SubKey");
        // Both progress achievements have a target of 70, which the progress checks rely on: "a3"
        // must unlock at exactly 70, and the fraction for "a4" is expected to be progress divided
        // by 70.
        LightGameProgressAchievement progress1 = new LightGameProgressAchievement("a3", false, 70, "MainKey", "SubKey");
        LightGameProgressAchievement progress2 = new LightGameProgressAchievement("a4", false, 70, "MainKey", "SubKey");

        // Deleting achievement keys so that tests can be run multiple times in a row.
        PlayerPrefs.DeleteKey(boolean1.PlayerPrefsSavePath);
        // Clearing has to happen before Initialize, because Initialize calls LoadStatus. Without
        // it, a second run would load "a1" as unlocked from the last run, Unlock would return
        // early without raising Unlocked, and TryTestBoolean would fail.
        PlayerPrefs.DeleteKey(boolean2.PlayerPrefsSavePath);
        PlayerPrefs.DeleteKey(progress1.PlayerPrefsSavePath);
        PlayerPrefs.DeleteKey(progress2.PlayerPrefsSavePath);

        // Initialize.
        LightGameAchievements.Initialize(new LightGameAchievementBase[]
        {
            boolean1, boolean2, 
            progress1, progress2
        });

        // Start test.
        RunTest();
    }

    /// <summary>
    /// The static events hold references to this instance's handlers, so without this they would
    /// keep the instance reachable and still call its handlers after it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        LightGameAchievements.AchievementUnlocked -= HandleAchievementUnlocked;
        LightGameAchievements.AchievementUpdated -= HandleAchievementUpdated;
    }

    private void HandleAchievementUpdated(LightGameAchievementBase achievement)
    {
        // Nothing to do.
    }

    private void HandleAchievementUnlocked(LightGameAchievementBase achievement)
    {
        // Nothing to do.
    }

    private void RunTest()
    {
        bool success = true;

        // The &= operator on bool always evaluates its right side, so every check still runs and
        // logs after an earlier failure; success ends false if any check returned false.
        success &= TryTestLightGameAchievementIsWrongTypeException();
        success &= TryTestLightGameAchievementNotFoundException();
        success &= TryTestBoolean();
        success &= TryTestProgress();

        if (success == true)
        {
            Debug.Log("SUCCESS: All tests passed.");
        }
        else
        {
            Debug.LogError("FAILED: A test failed. Please see the log for details.");
        }
    }

    /// <summary>
    /// Requesting "a1", a boolean achievement, as a progress achievement must throw the wrong-type
    /// exception, while requesting it with its own type must not.
    /// </summary>
    private bool TryTestLightGameAchievementIsWrongTypeException()
    {
        bool firstTestThrows = TestThrows<LightGameAchievements.LightGameAchievementIsWrongTypeException>(
            () => 
            { 
                LightGameProgressAchievement progress = LightGameAchievements.GetAchievement<LightGameProgressAchievement>("a1");
            });

        bool secondTestThrows = TestThrows<LightGameAchievements.LightGameAchievementIsWrongTypeException>(
            () =>
            {
                LightGameBooleanAchievement boolean = LightGameAchievements.GetAchievement<LightGameBooleanAchievement>("a1");
            });

        if (firstTestThrows == false)
        {
            Debug.LogError("FAILED: LightGameAchievementIsWrongTypeException is not being thrown on incorrect type.");
            return false;
        }

        if (secondTestThrows == true)
        {
            Debug.LogError("FAILED: LightGameAchievementIsWrongTypeException is being thrown on correct type.");
            return false;
        }

        Debug.Log("SUCCESS: LightGameAchievementIsWrongTypeException is being thrown at the correct times.");
        return true;
    }

    /// <summary>
    /// No achievement is registered as "a0", so that lookup must throw not-found, while "a1" exists
    /// and must not.
    /// </summary>
    private bool TryTestLightGameAchievementNotFoundException()
    {
        bool firstTestThrows = TestThrows<LightGameAchievements.LightGameAchievementNotFoundException>(
            () =>
            {
                LightGameBooleanAchievement boolean = LightGameAchievements.GetAchievement<LightGameBooleanAchievement>("a0");
            });

        bool secondTestThrows = TestThrows<LightGameAchievements.LightGameAchievementNotFoundException>(
            () =>
            {
                LightGameBooleanAchievement boolean = LightGameAchievements.GetAchievement<LightGameBooleanAchievement>("a1");
            });

        if (firstTestThrows == false)
        {
            Debug.LogError("FAILED: LightGameAchievementNotFoundException is not being thrown when the achievement does not exist.");
            return false;
        }

        if (secondTestThrows == true)
        {
            Debug.LogError("FAILED: LightGameAchievementNotFoundException is being thrown when the achievement actually exists.");
            return false;
        }

        Debug.Log("SUCCESS: LightGameAchievementNotFoundException is being thrown at the correct times.");
        return true;
    }

    /// <summary>
    /// Hooks a local flag to each boolean achievement's Unlocked event and unlocks only "a1";
    /// afterwards only the "a1" flag may be set.
    /// </summary>
    private bool TryTestBoolean()
    {
        // Grabbing the achievements to test.
        bool a1Unlocked = false;
        LightGameBooleanAchievement boolean1 = LightGameAchievements.GetAchievement<LightGameBooleanAchievement>("a1");
        // The lambda captures the local variable, and the subscription stays on the achievement
        // after this method returns.
        boolean1.Unlocked += (achievement) =>
        {
            a1Unlocked = true;
        };

        bool a2Unlocked = false;
        LightGameBooleanAchievement boolean2 = LightGameAchievements.GetAchievement<LightGameBooleanAchievement>("a2");
        boolean2.Unlocked += (achievement) =>
        {
            a2Unlocked = true;

        };

        // The flag is read right after this call, so the check relies on Unlock raising Unlocked
        // during the call, after saving and after Updated.
        boolean1.Unlock();

        if (a1Unlocked == false)
        {
            Debug.LogError("FAILED: Boolean achievement was not unlocked correctly.");
            return false;
        }

        if (a2Unlocked == true)
        {
            Debug.LogError("FAILED: Boolean achievement was unlocked at the wrong time.");
            return false;
        }

        Debug.Log("SUCCESS: Boolean achievement unlocking is working correctly.");
        return true;
    }

    /// <summary>
    /// Two independent blocks: the first checks the unlock threshold on "a3", and the second checks
    /// the reported progress and fraction on "a4".
    /// </summary>
    private bool TryTestProgress()
    {
        // Test achievement unlocking.
        {
            bool a3Unlocked = false;

            LightGameProgressAchievement progress1 = LightGameAchievements.GetAchievement<LightGameProgressAchievement>("a3");
            progress1.Unlocked += (progress) =>
            {
                a3Unlocked = true;
            };

            // 69 of the target 70 is one short, so no unlock may fire yet; the next single point
            // reaches exactly 70.
            progress1.AddProgress(69);

            if (a3Unlocked == true)
            {
                Debug.LogError("FAILED: Progressive achievements are being unlocked too soon.");
                return false;
            }

            progress1.AddProgress(1);

            if (a3Unlocked == false)
            {
                Debug.LogError("FAILED: Progressive achievements are not being unlocked when target is exactly reached.");
                return false;
            }
        }

        // Test OnChanged and progress01.
        {
            int a4Progress = 0;
            float a4Progress01 = 0.0f;

            LightGameProgressAchievement progress2 = LightGameAchievements.GetAchievement<LightGameProgressAchievement>("a4");
            // Values are copied inside the handler, so they reflect what the achievement reports
            // at the moment Updated fires; if Updated never fires, they stay 0 and the checks
            // fail.
            progress2.Updated += (achievement) =>
            {
                a4Progress = progress2.CurrentProgress;
                a4Progress01 = progress2.CurrentProgress01;
            };

            progress2.AddProgress(60);

            if (a4Progress != 60)
            {
                Debug.LogError("FAILED: Progressive achievements' progress is not correctly being updated.");
                return false;
            }

            // The expected fraction is 60 / 70, about 0.857, computed with the same float
            // division.
            if (a4Progress01 != (60.0f / 70.0f))
            {
                Debug.LogError("FAILED: Progressive achievements progress01 is not being correctly calculated.");
                return false;
            }

            // Adds 999 on top of 60, far past the target of 70; whatever progress is stored, the
            // reported fraction must not exceed 1.0.
            progress2.AddProgress(999);

            if (a4Progress01 > 1.0f)
            {
                Debug.LogError("FAILED: Progress is incorrectly being reported as greater than 1.0f.");
                return false;
            }
        }

        Debug.Log("SUCCESS: Progressive achievements are working correctly.");

        return true;
    }

    private bool TryTestSaveAndLoad()
    {
        // Setting up achievement statuses.
        LightGameBooleanAchievement boolean1 = LightGameAchievements.GetAchievement<LightGameBooleanAchievement>("a1");
        boolean1.Unlock();

        LightGameProgressAchievement progress1 = LightGameAchievements.GetAchievement<LightGameProgressAchievement>("a3");
        progress1.AddProgress(20);

        // Recreate achievements with their default statuses...
        LightGameBooleanAchievement boolean1v2 = new LightGameBooleanAchievement("a1", false, "MainKey", "SubKey");
        LightGameProgressAchievement progress1v2 = new LightGameProgressAchievement("a3", false, 70, "MainKey", "SubKey");

        // ...and reinitialize achievements.
        LightGameAchievements.Initialize(new LightGameAchievementBase[]
        {
            boolean1v2, progress1v2
        });

        // Verifying they were loaded correctly.
        LightGameBooleanAchievement boolean1v3 = LightGameAchievements.GetAchievement<LightGameBooleanAchievement>("a1");
        LightGameProgressAchievement progress1v3 = LightGameAchievements.GetAchievement<LightGameProgressAchievement>("a3");

        if (boolean1v3.IsUnlocked != true)
        {
            Debug.LogError("FAILED: Boolean achievement load failed.");
            return false;
        }

        if (progress1v3.CurrentProgress != 20)
        {
            Debug.LogError("FAILED: Progress achievement load failed.");
            return false;
        }

        Debug.Log("SUCCESS: Saving and loading is working correctly.");
        return true;
    }
}
