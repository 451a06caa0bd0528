/*
 * Chains tweens on one target into a sequence.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{

    public Transform target;

    void Start()
    {
        Sequence seq = DOTween.Sequence();

        // seq.Duration() is read once the first three tweens are in, giving 1 + 1 = 2, so the X
        // move spans the whole sequence.
        seq.Append(target.DOMoveY(2, 1))    // tweener 1
           .Join(target.DORotate(new Vector3(0, 135, 0), 1))    // tweener 2
           .Append(target.DOScaleY(0.2f, 1))    // tweener 3
           .Insert(0, target.DOMoveX(4, seq.Duration()).SetRelative());

        seq.SetLoops(4, LoopType.Yoyo);
    }
}
