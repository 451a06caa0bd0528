/*
 * The test helper of LightGameAchievementsTest: tells whether an action throws the given exception.
 */
using System;

public partial class LightGameAchievementsTest
{
    /// <summary>
    /// True when the action throws TException (or a subclass); false when it completes or throws
    /// anything else.
    /// </summary>
    private bool TestThrows<TException>(Action action) where TException : Exception
    {
        try
        {
            action();
        }
        catch (TException)
        {
            return true;
        }
        catch (Exception)
        {
        }
        return false;
    }
}
