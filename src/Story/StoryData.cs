/*
 * Parses the bundled story text asset into Story objects, one per entry of its "stories" array;
 * StoryData builds a Stories at Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Story
{
    public class StoryData : MonoBehaviour
    {
        void Start()
        {
            var stories = new Stories();    
        }
    }

    public class Stories
    {
        public readonly List<Story> list = new List<Story>();

        public Stories()
        {
            var textAsset = Resources.Load("Story/Text/story") as TextAsset;
            var json = MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>;

            // A missing "stories" key makes the as-cast null, and the loop then throws.
            foreach (var dict in json["stories"] as IList)
            {
                list.Add(new Story(dict as Dictionary<string, object>));
            }
        }
    }
}
