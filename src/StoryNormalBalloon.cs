/*
 * After the base setup, a speech balloon shows only the Left, Center or Right child that matches
 * the slot GetSerifuChar finds for the line's speaker; a narration result hides all three.
 */
using ObdeNex.AttributeLoader;
using UnityEngine.UI;
using UnityEngine;
using Story;

public class StoryNormalBalloon : StoryCalloutBalloon, IStoryTextBalloon
{
    [ChildComponent("Left", false)]
    private GameObject left;
    [ChildComponent("Center", false)]
    private GameObject center;
    [ChildComponent("Right", false)]
    private GameObject right;

    public override void Initialize(AudioSource voiceSource, Story.Story story, Story.Line current)
    {
        base.Initialize(voiceSource, story, current);

        var type = story.GetSerifuChar(current);
        left.SetActive(type == SerifuChar.Left);
        center.SetActive(type == SerifuChar.Center);
        right.SetActive(type == SerifuChar.Right);
    }
}
