/*
 * Sets up a callout balloon for one story line: a button that replays the line's voice, the
 * speaker's name, and one party icon chosen from the StoryParty table by the speaker's code.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Story;
using Story.View;
using Google2u;
using ObdeNex.AttributeLoader;

public class StoryCalloutBalloon : StoryNarrationBalloon, IStoryTextBalloon
{
    [ChildComponent(false)] Button voiceButton;
    [TagComponent("StoryLoader")] StoryLoader loader;

    [ChildComponent("Land", false)] Image land;
    [ChildComponent("Sea", false)] Image sea;
    [ChildComponent("Sky", false)] Image sky;
    [ChildComponent("Mob", false)] Image mob;
    [ChildComponent("Name", false)] Text nameText;

    public override void Initialize(AudioSource voiceSource, Story.Story story, Line current)
    {
        // The clip is captured now, so the button keeps replaying this line's voice even after the
        // source moves on to another clip.
        var voiceClip = voiceSource.clip;

        voiceButton.OnClickAsObservable().Subscribe(_ =>
        {
            // Stopping first makes each click restart the clip from its beginning.
            voiceSource.Stop();
            voiceSource.clip = voiceClip;
            voiceSource.Play();
        }).AddTo(this);

        // The button's image is hidden here, but the click subscription above is still made.
        if ( current.voiceNo == 0 )
        {
            voiceButton.GetComponent<Image>().enabled = false;
        }

        nameText.text = current.charName;

        // All four icons hide first, so at most one shows. None shows if no row matches charCode
        // or its party is none of the four names, and the scan stops at the first matching row.
        land.gameObject.SetActive(false);
        sea.gameObject.SetActive(false);
        sky.gameObject.SetActive(false);
        mob.gameObject.SetActive(false);
        foreach ( var rowName in StoryParty.Instance.rowNames )
        {
            if ( rowName == current.charCode )
            {
                var row = StoryParty.Instance.GetRow(rowName);

                if ( row._party == "land" )
                {
                    land.gameObject.SetActive(true);
                }
                else if ( row._party == "sea" )
                {
                    sea.gameObject.SetActive(true);
                }
                else if ( row._party == "sky" )
                {
                    sky.gameObject.SetActive(true);
                }
                else if ( row._party == "mob" )
                {
                    mob.gameObject.SetActive(true);
                }
                
                break;
            }
        }
    }
}
