/*
 * Plays named effects on a UI element; only "jump" does anything.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StoryCharEffect : MonoBehaviour
{
    const string JUMP = "jump";

    public void Play(string effectName)
    {
        if ( effectName == JUMP )
        {
            Jump();
        }
    }

    void Jump()
    {
        var rt = (RectTransform)transform;
        // Moves anchored y to -10, not by -10, and Yoyo then brings it back: from y 0 it goes down
        // to -10 and up to 0 in 0.24 s.
        DOTween.To(()=> rt.anchoredPosition.y, y=> rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y), -10, 0.12f)
            .SetEase(Ease.Linear)
            .SetLoops(2, LoopType.Yoyo);
    }
}
