/*
 * Posts text or an image to Facebook through the SPFacebook plugin. Every request stores its post
 * action and first makes sure the user is logged in. If already logged in, the action runs at
 * once; otherwise it runs from the plugin's auth event after a successful login. Post results
 * arrive either from the Graph API callback (text) or from the plugin's posting event (image).
 * Both paths end in OnPostSuccess or OnPostFailed, which hand the result to onFinish and clear it.
 */
using System;
using UnityEngine;
using UnityUtility;

public class FacebookSocialServiceAndroid : ISocialService, ISocialServiceWithImageSupport {
    Action onAuthFinish;
    Action<bool> onFinish;

    /// <summary>
    /// Subscribing before Init means an auth event raised during Init already reaches this
    /// instance.
    /// </summary>
    public FacebookSocialServiceAndroid() {
        SA_Singleton<SPFacebook>.instance.OnAuthCompleteAction += OnAuthComplete;
        SA_Singleton<SPFacebook>.Instance.OnPostingCompleteAction += OnPostComplete;

        SA_Singleton<SPFacebook>.instance.Init();
    }

    /// <summary>
    /// The finalizer removes both handlers from the plugin singleton's events.
    /// </summary>
    ~FacebookSocialServiceAndroid() {
        SA_Singleton<SPFacebook>.Instance.OnAuthCompleteAction -= OnAuthComplete;
        SA_Singleton<SPFacebook>.Instance.OnPostingCompleteAction -= OnPostComplete;
    }
    
    #region SocialService implementation

    public void PostText(string text, Action<ISN_Result> callback) {
        DoActionWithFB(callback, () => {
            var form = new WWWForm();
            form.AddField("message", text);
            // Text goes to the user's feed through a Graph API POST, with the text in the message
            // form field.
            FB.API("me/feed", Facebook.HttpMethod.POST, PostCallback, form);
        });
    }

    void PostCallback(FBResult result) {
        // A null error counts as success.
        if (result.Error == null) {
            OnPostSuccess();
        } else {
            OnPostFailed();
        }
    }

    public void PostTextWithImage(string text, Texture2D image, Action<ISN_Result> callback) {
        DoActionWithFB(callback, () => {
            SA_Singleton<SPFacebook>.instance.PostImage(text, image);
        });
    }

    void DoActionWithFB(Action<ISN_Result> callback, Action action) {
        // When onFinish is set, the new request is dropped, and false goes to that pending handler
        // rather than to the new caller.
        if (onFinish != null) {
            Debug.Log("Post in progress!");
            onFinish.SafeInvoke(false);
            return;
        }

        onFinish = ok => callback(new ISN_Result(ok));
        onAuthFinish = action;

        if (SA_Singleton<SPFacebook>.instance.IsLoggedIn) {
            OnAuthSuccess();
        } else {
            // Login asks for the email and publish_actions permissions; the stored action then
            // runs from OnAuthComplete.
            SA_Singleton<SPFacebook>.instance.Login("email,publish_actions");
        }
    }

    void OnAuthComplete(FBResult result) {
        if (string.IsNullOrEmpty(result.Error)) {
            OnAuthSuccess();
        } else {
            OnAuthFailed();
        }
    }

    void OnAuthSuccess() {
        // The action is cleared before it runs, so a later auth event can't run it a second time.
        var onSuccess = onAuthFinish;
        onAuthFinish = null;
        onSuccess.SafeInvoke();
    }

    void OnAuthFailed() {
        // A failed login drops the stored post action and reports failure.
        onAuthFinish = null;
        OnPostFailed();
    }

    void OnPostComplete(FBPostResult result) {
        if (result.IsSucceeded) {
            OnPostSuccess();
        } else {
            OnPostFailed();
        }
    }

    void OnPostSuccess() {
        // The handler is copied and the field cleared before the call, so a handler that starts
        // another request finds no pending post.
        var onFinish = this.onFinish;
        this.onFinish = null;
        onFinish.SafeInvoke(true);
    }

    void OnPostFailed() {
        var onFinish = this.onFinish;
        this.onFinish = null;
        onFinish.SafeInvoke(false);
    }

    #endregion
}
