/*
 * On Start, uses DOTween to scale the object uniformly to tweenScaleXY over duration, after delay,
 * repeating loopCount times with the chosen loop type.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TweenScale : MonoBehaviour {
    public Ease dgEaseType;
    public float tweenScaleXY;

    public float delay;
    public float duration;
    public LoopType dgLoopType;
    public int loopCount;

	// Use this for initialization
	void Start () {
        transform.DOScale(tweenScaleXY, duration).SetLoops(loopCount, dgLoopType).SetDelay(delay);
	}
}
