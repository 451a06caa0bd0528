/*
 * Adds nothing to EnemyCampBase; passes its save dictionary straight through.
 */
using System.Collections.Generic;

public class DailyQuestCamp : EnemyCampBase
{
    public DailyQuestCamp(IDictionary<string, object> source) : base(source)
    {
    }
}
