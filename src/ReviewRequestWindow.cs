/*
 * Opens the store review popup and maps its result to Rated, Remind or Never for the caller. Only
 * one popup may be open at a time, and a second Show throws until the first gets its answer. The
 * popup is built from a ReviewRequestContext and a market link to the running app's package. Its
 * close event passes back through OnAndroidRateUsPopupClose and then OnActionTaken, which clears
 * the stored callback and the open flag.
 */
using UnityEngine;
using System;
using UnityUtility;

public static class ReviewRequestWindow {
    public enum UserResponse{
        Rated,
        Remind,
        Never
    }

    const string ANDROID_STORE_URL_BASE = "market://details?id=";

    static bool open = false;
    static Action<UserResponse> returnResponse;

    static AndroidRateUsPopUp rateUsPopup;

    public static void Show(Action<UserResponse> onActionTaken = null) {
        Show (new ReviewRequestContext (), onActionTaken);
    }

    /// <summary>
    /// The open flag is set before the popup is created, so a reentrant Show during creation also
    /// throws.
    /// </summary>
    public static void Show(ReviewRequestContext context, Action<UserResponse> onActionTaken = null) {
        CheckNotAlreadyOpen();
        open = true;
        returnResponse = onActionTaken;

        ShowPlatformDependantRatePopup (context);
    }

    static void OnActionTaken(UserResponse response) {
        // The callback runs while the open flag is still set, so calling Show from inside it
        // throws.
        returnResponse.SafeInvoke(response);
        returnResponse = null;
        open = false;
    }

    static void CheckNotAlreadyOpen() {
        if (open) {
            throw new InvalidOperationException ("Review Request Window is already open.");
        }
    }

    public static string AndroidStoreURL
    {
        get {
            // The link is the market scheme prefix followed by the app's package name.
            return ANDROID_STORE_URL_BASE + GetBundleIdentifier ();
        }
    }

    #region messy, platform specific
    static void ShowPlatformDependantRatePopup(ReviewRequestContext context) {
        var androidStoreURL = AndroidStoreURL;
        rateUsPopup = AndroidRateUsPopUp.Create(context.title, context.message, androidStoreURL, context.rate, context.remind, context.decline);
        // The stored popup reference lets the close handler unsubscribe from the same instance.
        rateUsPopup.ActionComplete += OnAndroidRateUsPopupClose;
    }

    static void OnAndroidRateUsPopupClose(AndroidDialogResult dialogueResult) {
        // The handler unsubscribes first, so one popup reports its result at most once.
        rateUsPopup.ActionComplete -= OnAndroidRateUsPopupClose;

        switch(dialogueResult) {
        case AndroidDialogResult.RATED:
            OnActionTaken(UserResponse.Rated);
            break;
        case AndroidDialogResult.REMIND:
            OnActionTaken(UserResponse.Remind);
            break;
        case AndroidDialogResult.DECLINED:
            OnActionTaken(UserResponse.Never);
            break;
        default:
            // Any dialog result other than rated, remind or declined is treated as invalid for
            // this window.
            throw new InvalidOperationException("Something went terribly wrong. This response should not occur with a Review Request window.");
        }
    }

    static string GetBundleIdentifier() {
        // The package name is read from the current Android activity through Unity's Java bridge,
        // which works only on an Android device.
        using var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return currentActivity.Call<string>("getPackageName");
    }
    #endregion
}
