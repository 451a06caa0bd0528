/*
 * Plays a named effect on this object's transform and reports its end through
 * FinishedAsObservable. Only "shake_front_back" animates; any other type finishes at once inside
 * Play, so subscribe first.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;

public class StoryEffect : MonoBehaviour
{
    private const string SHAKE_FRONT_BACK = "shake_front_back";
    private const string CALL_OUT_BALLOON = "call_out_balloon";

    private Subject<Unit> finished;

    private string type = string.Empty;

    public bool IsCallOutBalloon
    {
        get { return type == CALL_OUT_BALLOON; }
    }

    public void Play(string type)
    {
        this.type = type;

        // Every effect starts from unit scale, whatever an earlier effect left behind.
        transform.localScale = Vector3.one;

        if (type == SHAKE_FRONT_BACK)
        {
            ShakeFrontBack();
        } else {
            OnFinished();
        }
    }

    private void ShakeFrontBack()
    {
        var sequence = DOTween.Sequence();
        // Each loop grows to 1.1 and back at 0.1 s per step, so three loops take about 0.6 s
        // before the finished event.
        sequence.Append(transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f));
        sequence.Append(transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f));

        sequence.SetLoops(3);
        sequence.Play();

        sequence.OnComplete(() =>
        {
            OnFinished();
        });
    }

    private void OnFinished()
    {
        if (finished != null) finished.OnNext(Unit.Default);
    }

    public IObservable<Unit> FinishedAsObservable()
    {
        return finished ?? (finished = new Subject<Unit>());
    }
}
