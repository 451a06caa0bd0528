/*
 * Shows a localized yes/no dialog after a failed download and turns the user's choice into a retry
 * or a cancel event. OK and Cancel both just close the dialog. The close handler then reads the
 * captured isOk flag to pick which event to raise, and destroys this game object. The retry and
 * cancel subjects are created lazily, so a caller must subscribe through RetryAsObservable or
 * CancelAsObservable before the dialog closes, or the event is dropped.
 */
using System;
using ObdeNex.AttributeLoader;
using UniRx;
using UnityEngine;

public class StoryDownloadFailedDialog : MonoBehaviour
{
    [CurrentComponent]
    private CommonDialog commonDialog;

    private Subject<Unit> retry;
    private Subject<Unit> cancel;

    /// <summary>
    /// Parents the dialog under parent, stretched to fill it, and shows it. The owner is destroyed
    /// after either button closes it.
    /// </summary>
    public void Initialize(Transform parent)
    {
        // Runs first because commonDialog, marked [CurrentComponent], is assigned nowhere else in
        // this class and is used right below.
        AttributeLoader.Load(this, false);

        var title = Localization.Current.Get("dialog.downloadfailed.title");
        var description = Localization.Current.Get("dialog.downloadfailed.description");
        var yes = Localization.Current.Get("dialog.yes");
        var no = Localization.Current.Get("dialog.no");
        commonDialog.Initialize(title, description, yes, no);

        // Shared by the handlers below and set only by OK, so any other way of closing counts as
        // cancel.
        var isOk = false;

        commonDialog.transform.SetParent(parent);
        commonDialog.transform.localScale = Vector3.one;
        commonDialog.GetComponent<RectTransform>().anchorMax = Vector2.one;
        commonDialog.GetComponent<RectTransform>().anchorMin = Vector2.zero;
        commonDialog.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        commonDialog.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

        commonDialog.OkAsObservable()
            .Subscribe(_ =>
            {
                isOk = true;
                commonDialog.Close();
            });
        commonDialog.CancelAsObservable()
            .Subscribe(_ =>
            {
                commonDialog.Close();
            });
        commonDialog.ClosedAsObservable()
            .Subscribe(_ =>
            {
                if (isOk)
                {
                    OnRetry();
                }
                else
                {
                    OnCancel();
                }

                Destroy(gameObject);
            });

        commonDialog.Show();
    }

    private void OnCancel()
    {
        if (cancel != null) cancel.OnNext(Unit.Default);
    }

    public IObservable<Unit> CancelAsObservable()
    {
        return cancel ?? (cancel = new Subject<Unit>());
    }

    private void OnRetry()
    {
        if (retry != null) retry.OnNext(Unit.Default);
    }

    public IObservable<Unit> RetryAsObservable()
    {
        return retry ?? (retry = new Subject<Unit>());
    }
}
