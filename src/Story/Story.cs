/*
 * Turns one deserialized story object into a Story holding its metadata and an ordered list of
 * Line records, one for each entry of its "lines" array. Every key read through the dictionary
 * indexer must be present, or construction throws KeyNotFoundException. GetSerifuChar replays
 * those lines in order to find which stage slot (left, center or right) holds the speaker of a
 * given line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Story
{
    public class Story
    {
        public readonly string name;
        public readonly string title;
        public readonly string description;
        public readonly string thumbnail;
        public readonly string condition;

        public readonly bool isSideStory;
        public readonly int sideStoryIndex;

        public readonly List<Line> list = new List<Line>();

        public Story(Dictionary<string, object> story)
        {
            if (Debug.isDebugBuild) Debug.Log(story["name"]);

            name = story["name"] as string;
            title = story["title"] as string;
            description = story["description"] as string;
            thumbnail = story["thumbnail"] as string;
            condition = story["condition"] as string;

            foreach (var line in story["lines"] as IList<object>)
            {
                list.Add(new Line(line as Dictionary<string, object>));
            }

            // A name starting with "sidestory" in any case is a side story, and its index is the
            // rest of the name: "SideStory3" becomes "sidestory3", then "3", then 3. int.Parse
            // throws if what remains is not an integer, so "SideStory" alone fails.
            var lowerName = name.ToLower();
            isSideStory = lowerName.StartsWith("sidestory");
            sideStoryIndex = isSideStory
                ? int.Parse(lowerName.Replace("sidestory", string.Empty))
                : 0;
        }

        /// <summary>
        /// Each line sets only the slots it names, so slot assignments carry over. Walking from the
        /// first line up to current and keeping the last non-empty value for each slot gives the
        /// stage at current; if current is not in the list, every line is walked.
        /// </summary>
        public SerifuChar GetSerifuChar(Line current)
        {
            if (string.IsNullOrEmpty(current.charCode)) return SerifuChar.Narration;

            var left = string.Empty;
            var center = string.Empty;
            var right = string.Empty;

            Line line;
            for (var i = 0; i < list.Count; i++)
            {
                line = list[i];
                if (!string.IsNullOrEmpty(line.left)) left = line.left;
                if (!string.IsNullOrEmpty(line.center)) center = line.center;
                if (!string.IsNullOrEmpty(line.right)) right = line.right;

                if (line == current) break;
            }

            // Matching is by substring, checked left, then center, then right, so a code found in
            // two slots resolves to the earlier one: left "A01" with code "A0" gives Left.
            if (left.IndexOf(current.charCode) != -1) return SerifuChar.Left;
            if (center.IndexOf(current.charCode) != -1) return SerifuChar.Center;
            if (right.IndexOf(current.charCode) != -1) return SerifuChar.Right;

            return SerifuChar.Narration;
        }
    }

    public class Line
    {
        public readonly string charName;
        public readonly string charCode;
        public readonly string text;
        public readonly string bg;
        public readonly string bgm;
        public readonly string se;
        public readonly string voice;
        public readonly int voiceNo;
        public readonly string effect;

        public readonly string left;
        public readonly string leftEffect;
        public readonly string leftBalloon;
        public readonly string center;
        public readonly string centerEffect;
        public readonly string centerBalloon;
        public readonly string right;
        public readonly string rightEffect;
        public readonly string rightBalloon;

        public Line(Dictionary<string, object> dict)
        {
            charName = dict["char_name"] as string;
            charCode = dict["char_code"] as string;
            // The two-character sequence backslash-n is removed rather than turned into a line
            // break; a missing or non-string text makes this throw.
            text = (dict["text"] as string).Replace("\\n", string.Empty);
            bg = dict["bg"] as string;
            bgm = dict["bgm"] as string;
            se = dict["se"] as string;
            voice = dict["voice"] as string;
            voiceNo = 0;
            // MiniJSON returns integers as long, so only a long is taken; a fractional number or
            // null leaves voiceNo at 0.
            if (dict["voice_number"] is long) voiceNo = (int)(long)dict["voice_number"];
            effect = dict["effect"] as string;

            left = dict["left"] as string;
            leftEffect = dict["left_char_effect"] as string;
            leftBalloon = dict["left_char_balloon"] as string;
            center = dict["center"] as string;
            centerEffect = dict["center_char_effect"] as string;
            centerBalloon = dict["center_char_balloon"] as string;
            right = dict["right"] as string;
            rightEffect = dict["right_char_effect"] as string;
            rightBalloon = dict["right_char_balloon"] as string;
        }

        public bool IsEmptyChar
        {
            get { return string.IsNullOrEmpty(charName) && string.IsNullOrEmpty(charCode); }
        }
    }
}
