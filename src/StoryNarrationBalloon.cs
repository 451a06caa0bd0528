/*
 * A narration text balloon whose frame grows with its text. Initialize only clears the text, and
 * UpdateFrame resizes the frame and the layout height. Because the class runs in edit mode, Update
 * calls UpdateFrame every frame while editorUpdate is on and all three references are set.
 */
using ObdeNex.AttributeLoader;
using ObdeNex.Util;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using Story;

[ExecuteInEditMode]
public class StoryNarrationBalloon : AttributeLoaderBaseBehaviour, IStoryTextBalloon
{
    [ChildComponent(false), HideInInspector]
    public Text text;
    [ChildComponent(false), HideInInspector]
    public StoryBalloonArrow nextArrow;

    [SerializeField]
    private RectTransform textTransform;
    [SerializeField]
    private LayoutElement element;
    [SerializeField]
    private RectTransform frameTransform;

    [SerializeField]
    private bool editorUpdate = false;
    [SerializeField]
    private float addElement = 100;
    [SerializeField]
    private float addFrameMin = 20;
    [SerializeField]
    private float addFrame = 80;

    // Properties
    public Text Text
    {
        get { return text; }
    }

    public StoryBalloonArrow NextArrow
    {
        get { return nextArrow; }
    }

    public virtual void Initialize(AudioSource source, Story.Story story, Story.Line current)
    {
        text.text = string.Empty;
    }

    private void Update()
    {
        if (textTransform && element && frameTransform && editorUpdate)
        {
            UpdateFrame();
        }
    }

    /// <summary>
    /// Forces the fitter to recompute the text height first, then adds the padding. With text 60
    /// high and the default values, the frame becomes 60 + 80 + 20 = 160 and the preferred height
    /// 160 + 100 = 260.
    /// </summary>
    public void UpdateFrame()
    {
        textTransform.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        frameTransform.sizeDelta = new Vector2(frameTransform.sizeDelta.x, textTransform.sizeDelta.y + addFrame + addFrameMin);
        element.preferredHeight = frameTransform.sizeDelta.y + addElement;
    }
}
