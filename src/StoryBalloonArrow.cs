/*
 * Blinks the arrow image by flipping its enabled state every half second, one on-off cycle per
 * second, until this object is destroyed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using ObdeNex.AttributeLoader;

public class StoryBalloonArrow : AttributeLoaderBaseBehaviour
{
    [CurrentComponent] Image image;

    void Start()
    {
        Observable.Interval(TimeSpan.FromSeconds(0.5)).Subscribe(_ =>
            {
                image.enabled = !image.enabled;
            }).AddTo(this);
    }
}
