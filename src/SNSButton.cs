/*
 * Base for share buttons: a subclass picks the social service, and a release posts the message
 * with an optional image. The service is fetched once in Awake. Its result raises the success or
 * failure event.
 */
using System;
using UnityEngine;
using UnityUtility;

public abstract class SNSButton : NGUIButtonListener {
    protected ISocialService service;

    public string message = string.Empty;
    public Texture2D texture;

    public event Action OnPostSucceded;
    public event Action OnPostFailed;

    protected abstract ISocialService GetSocialService();

    protected virtual void Awake() {
        service = GetSocialService();
    }

    /// <summary>
    /// Lets code outside NGUI trigger a post; it does nothing while no service was found.
    /// </summary>
    public void Pressed() {
        if (service != null) {
            OnButtonReleased();
        }
    }

    protected override void OnButtonReleased() {
        if (service == null) {
            return;
        }

        if (string.IsNullOrEmpty(message)) {
            Debug.LogWarning("No message to post!!");
            return;
        }

        // An image is posted only when a texture is set and the service also supports images; in
        // every other case the texture is dropped and plain text is posted.
        var withImage = service as ISocialServiceWithImageSupport;

        if (texture != null && withImage != null) {
            withImage.PostTextWithImage(message, texture, OnFinish);
        } else {
            service.PostText(message, OnFinish);
        }
    }

    void OnFinish(ISN_Result result) {
        if (Debug.isDebugBuild) {
            Debug.Log("Post attempt completed. success=" + result);
        }

        // The result's IsSucceeded flag picks which of the two events is raised.
        if (result.IsSucceeded) {
            OnPostSucceded.SafeInvoke();
        } else {
            OnPostFailed.SafeInvoke();
        }
    }
}
