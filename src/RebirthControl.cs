using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Rebirth transition overlay (prefab Prefabs/SkillEvent/RebirthEventObj, a CanvasGroup on its
/// root): fades in, runs the rebirth behind it, outlives the scene reload and fades out when the
/// new scene asks (FadeOutMove), then destroys itself.
/// </summary>
public class RebirthControl : MonoBehaviour
{
    public float fadeTime = 1f;

    public static RebirthControl Current { get; private set; }

    void Awake()
    {
        Current = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void InitAction(Action action)
    {
        StartCoroutine(Fade(0f, 1f, action));
    }

    public void FadeOutMove()
    {
        StartCoroutine(Fade(1f, 0f, () => Destroy(this.gameObject)));
    }

    IEnumerator Fade(float from, float to, Action onEnd)
    {
        var group = GetComponent<CanvasGroup>();
        for (float t = 0f; t < fadeTime; t += Time.deltaTime)
        {
            group.alpha = Mathf.Lerp(from, to, t / fadeTime);
            yield return null;
        }
        group.alpha = to;
        onEnd();
    }
}
