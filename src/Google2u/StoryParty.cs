using System.Collections.Generic;
using System.Linq;
using MiniJSON;
using UnityEngine;

namespace Google2u
{
    /// <summary>
    /// A row of the StoryParty sheet: the party (land, sea, sky or mob) of a speaker code.
    /// </summary>
    public class StoryPartyRow
    {
        public string _party;

        public StoryPartyRow(string party)
        {
            _party = party;
        }
    }

    /// <summary>
    /// The StoryParty sheet: rows by speaker code (char_code), read from the TextAsset
    /// Resources/Google2u/StoryParty, a JSON object of code to party. No asset means no rows.
    /// </summary>
    public sealed class StoryParty
    {
        static StoryParty instance;

        public string[] rowNames;

        readonly Dictionary<string, StoryPartyRow> rows = new Dictionary<string, StoryPartyRow>();

        public static StoryParty Instance
        {
            get { return instance ?? (instance = new StoryParty()); }
        }

        StoryParty()
        {
            var asset = Resources.Load<TextAsset>("Google2u/StoryParty");
            if (asset != null)
            {
                foreach (var pair in (Dictionary<string, object>)Json.Deserialize(asset.text))
                {
                    rows[pair.Key] = new StoryPartyRow((string)pair.Value);
                }
            }
            rowNames = rows.Keys.ToArray();
        }

        public StoryPartyRow GetRow(string rowName)
        {
            StoryPartyRow row;
            rows.TryGetValue(rowName, out row);
            return row;
        }
    }
}
