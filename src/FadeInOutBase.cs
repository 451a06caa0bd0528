using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen overlay (an Image on the same object): fades in at fadeSpeed (alpha per second) up
/// to colorAlpha, calls back while it covers the screen, waits waitTimer, fades out at the then
/// current fadeSpeed (the callback may change it) and destroys itself. Count repeats the pass; the
/// callback runs on the first.
/// </summary>
public class FadeInOutBase : MonoBehaviour
{
    public float waitTimer = 0.2f;
    public float fadeSpeed = 2f;
    public Color color = Color.black;
    public float colorAlpha = 1f;

    public void Refresh(Action onCovered, int count = 1)
    {
        SetAlpha(0f);
        StartCoroutine(FadeInOut(onCovered, count));
    }

    IEnumerator FadeInOut(Action onCovered, int count)
    {
        for (int i = 0; i < count; i++)
        {
            for (float rate = 0f; rate < 1f; rate += fadeSpeed * Time.deltaTime)
            {
                SetAlpha(rate);
                yield return null;
            }
            SetAlpha(1f);
            if (i == 0 && onCovered != null)
            {
                onCovered();
            }
            yield return new WaitForSeconds(waitTimer);
            for (float rate = 1f; rate > 0f; rate -= fadeSpeed * Time.deltaTime)
            {
                SetAlpha(rate);
                yield return null;
            }
            SetAlpha(0f);
        }
        Destroy(this.gameObject);
    }

    protected virtual void SetAlpha(float rate)
    {
        var c = color;
        c.a = colorAlpha * rate;
        GetComponent<Image>().color = c;
    }
}
