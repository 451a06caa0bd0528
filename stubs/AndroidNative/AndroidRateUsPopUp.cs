// Stand-in for Stan's Android Native plug-in: the native rate-us dialog. It logs what it would ask
// and, with nobody to tap it, answers "remind me later" (or a test's answer) half a second later on
// the frame loop.
using System;
using UnityEngine;

public class AndroidRateUsPopUp
{
    // "Remind me later" unless a test sets another answer.
    public static AndroidDialogResult TestAnswer = AndroidDialogResult.REMIND;

    public event Action<AndroidDialogResult> ActionComplete = delegate { };

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        Debug.Log("AndroidRateUsPopUp " + title + ": " + message + " [" + yes + "] [" + later + "] [" + no + "] " + url);
        var popup = new AndroidRateUsPopUp();
        FrameLoop.Delay(0.5f, () => popup.ActionComplete(TestAnswer));
        return popup;
    }
}
