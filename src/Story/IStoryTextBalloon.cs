using UnityEngine;
using UnityEngine.UI;

namespace Story
{
    /// <summary>
    /// A text balloon prefab's root component: StoryPlayer types the line into Text, resizes the
    /// frame when the text is complete, and hides the previous balloon's NextArrow.
    /// </summary>
    public interface IStoryTextBalloon
    {
        Text Text { get; }

        StoryBalloonArrow NextArrow { get; }

        void Initialize(AudioSource voiceSource, Story story, Line current);

        void UpdateFrame();
    }
}
