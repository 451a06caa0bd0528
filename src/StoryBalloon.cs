/*
 * Drives one looping DOTween animation of a balloon, chosen by type: local position, rotation,
 * scale, or the alpha of an Image on the same object. Start first snaps the property to its from
 * value, then tweens to the to value over duration, eased by curve and looped.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StoryBalloon : MonoBehaviour
{
    public enum StoryCharBalloonEffectType
    {
        None,
        Position,
        Rotation,
        Scale,
        Alpha,
    }
    
    public AnimationCurve curve;
    public float delay = 0;
    public StoryCharBalloonEffectType type = StoryCharBalloonEffectType.None;
    public Vector3 fromPosition = new Vector3(0, 0, 0);
    public Vector3 toPosition = new Vector3(0, 0, 0);
    public Vector3 fromRotation= new Vector3(0, 0, 0);
    public Vector3 toRotation = new Vector3(0, 0, 0);
    public Vector3 fromScale;
    public Vector3 toScale;
    public float fromAlpha;
    public float toAlpha;
    public float duration = 1f;
    public LoopType loopType = LoopType.Incremental;
    /// <summary>
    /// DOTween reads -1 as endless looping.
    /// </summary>
    public int loopCount = -1;

    void Start()
    {
        Tweener tweener = null;

        if ( type == StoryCharBalloonEffectType.Position )
        {
            transform.localPosition = fromPosition;
            // With Incremental loops each cycle adds the full delta: from (0,0,0) to (0,10,0), y
            // reaches 10, then 20, then 30.
            tweener = transform.DOLocalMove(toPosition, duration);
        }
        else if ( type == StoryCharBalloonEffectType.Rotation )
        {
            // Euler takes degrees, as DORotate below does.
            transform.localRotation = Quaternion.Euler(fromRotation.x, fromRotation.y, fromRotation.z);
            tweener = transform.DORotate(toRotation, duration);
        }
        else if ( type == StoryCharBalloonEffectType.Scale )
        {
            transform.localScale = fromScale;
            tweener = transform.DOScale(toScale, duration);
        }
        else if ( type == StoryCharBalloonEffectType.Alpha )
        {
            // Needs an Image component on this object.
            var image = GetComponent<Image>();
            image.color = new Color(image.color.r, image.color.g, image.color.b, fromAlpha);
            // ToAlpha changes only the alpha channel, so the colour set just above is kept.
            tweener = DOTween.ToAlpha(() => image.color, color => { image.color = color; }, toAlpha, duration);
        }

        // None (the default) makes no tween, so there is nothing to ease or loop.
        if ( tweener == null )
        {
            return;
        }

        tweener.SetEase(curve);
        tweener.SetLoops(loopCount, loopType);
    }
}
