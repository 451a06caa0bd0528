/*
 * Posts text, with or without an image, to Twitter through AndroidTwitterManager, and logs the
 * user in first when needed. The post is stored in onAuthFinish as a deferred call. It runs at
 * once when the user is already authenticated, or later from the manager's auth-complete event.
 * Auth and post results arrive through events subscribed in the constructor. Each handler clears
 * its stored delegate before invoking it, so a call made from inside the callback sees empty
 * state.
 */
using System;
using UnityEngine;
using UnityUtility;

public class TwitterSocialServiceAndroid : ISocialService, ISocialServiceWithImageSupport
{
    private System.Action<bool> onFinish;

    //If not logged in, we will authenticate before user post a card.
    private System.Action onAuthFinish;

    public TwitterSocialServiceAndroid()
    {
        AndroidTwitterManager.Instance.OnAuthCompleteAction += OnAuthComplete;
        AndroidTwitterManager.Instance.OnPostingCompleteAction += OnPostComplete;
        AndroidTwitterManager.Instance.Init();
    }

    ~TwitterSocialServiceAndroid()
    {
        AndroidTwitterManager.Instance.OnAuthCompleteAction -= OnAuthComplete;
        AndroidTwitterManager.Instance.OnPostingCompleteAction -= OnPostComplete;
    }

    public void PostText(string text, Action<ISN_Result> callback)
    {
        PostTextWithImage(text, null, callback);
    }

    public void PostTextWithImage(string text, Texture2D image, Action<ISN_Result> callback)
    {
        if (onFinish != null) {
            Debug.Log("Post in progress!");
            return;
        }
        onFinish = ok => callback(new ISN_Result(ok));

        if (image == null) {
            // The lambdas capture text and image, so the post uses the values given here even
            // though it may run later, after authentication.
            onAuthFinish = () => AndroidTwitterManager.instance.Post(text);
        } else {
            onAuthFinish = () => AndroidTwitterManager.instance.Post(text, image);
        }
        if (!AndroidTwitterManager.instance.IsAuthed) {
            AndroidTwitterManager.instance.AuthenticateUser();
        } else {
            OnAuthSuccess();
        }
    }

    private void OnAuthComplete(TWResult result)
    {
        if (result.IsSucceeded) {
            OnAuthSuccess();
        } else {
            OnAuthFail();
        }
    }

    private void OnAuthSuccess()
    {
        var tmp = onAuthFinish;
        onAuthFinish = null;
        tmp.SafeInvoke();
    }

    /// <summary>
    /// A failed login drops the pending post and reports it as a failed post.
    /// </summary>
    private void OnAuthFail()
    {
        onAuthFinish = null;
        OnPostFailed();
    }

    private void OnPostComplete(TWResult result)
    {
        if (result.IsSucceeded) {
            OnPostSuccess();
        } else {
            OnPostFailed();
        }
    }

    private void OnPostSuccess()
    {
        var tmp = onFinish;
        onFinish = null;
        tmp.SafeInvoke(true);
    }

    private void OnPostFailed()
    {
        var tmp = onFinish;
        onFinish = null;
        tmp.SafeInvoke(false);
    }
}
