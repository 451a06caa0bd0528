/*
 * Holds achievement definitions built once from a list of dictionaries and stored under an Id. It
 * also looks up a single achievement by its Id.
 */
using UniRx;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AchievementBox : IIdInfo
{
    AchievementType[] all;

    public AchievementBox(IList<object> source, string id)
    {
        // Each source element must be a dictionary, or Cast throws when the array is built.
        all = source.Cast<IDictionary<string, object>>().Select(x => new AchievementType(x)).ToArray();

        Id = id;
    }

    public string Id { get; private set; }

    public IEnumerable<AchievementType> All
    {
        get
        {
            return all;
        }
    }

    /// <summary>
    /// IDで検索。なければ null を返す
    /// </summary>
    public AchievementType Get(string id)
    {
        return all.FirstOrDefault(x => x.Id == id);
    }
}
