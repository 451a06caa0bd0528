/*
 * Builds a menu of stories once the story list download succeeds, and loads the entry the user
 * clicks. A successful load starts the story player and hides this selector. A failed download or
 * load opens a retry dialog on the event canvas. The shared dialog field allows only one dialog at
 * a time, and is cleared when the user picks retry or cancel. Subscriptions made in Start are
 * disposed together with this component.
 */
using System;
using System.Linq;
using ObdeNex.AttributeLoader;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class StorySelector : AttributeLoaderBaseBehaviour
{

    [TagComponent("DownloadJson","")]
    private DownloadJson json;

    [TagComponent("StoryLoader","")]
    private StoryLoader loader;

    [TagComponent("StoryPlayer","")]
    private Story.StoryPlayer player;

    [ResourcesObject("Prefabs/Story/StoryMenuItem")]
    private StoryMenuItem itemPrefab;

    [ChildComponent("Contents",false)]
    private Transform contents;

    [ResourcesObject("Prefabs/Dialog/StoryDownloadFailedDialog")]
    private StoryDownloadFailedDialog dialogPrefab;

    [TypeComponent("EventScreenCanvas")]
    private Canvas canvas;

    private StoryDownloadFailedDialog dialog;

    private void Start()
    {
        // Only true values pass the filter, so a false success signal creates no menu items.
        json.SucceededAsObservable().Where(a => a)
            .Subscribe(_ =>
            {
                foreach (var data in json.list)
                {
                    var item = Instantiate(itemPrefab);
                    item.Text.text = data.name;
                    item.transform.SetParent(contents);
                    // SetParent keeps the world transform by default, so local position and scale
                    // are reset to place the item at the container's origin at unit size.
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    item.ClickAsObservable().Subscribe(name =>
                    {
                        // First throws if no entry has the clicked name; with duplicate names the
                        // earliest entry is loaded.
                        var jsonData = json.list.Where(jsonOne => jsonOne.name == name).First();
                        loader.Load(jsonData);
                    }).AddTo(this);
                }
            }).AddTo(this);
        json.FailedAsObservable().Where(a => a)
            .Subscribe(_ =>
            {
                ShowDialog(()=>
                {
                    json.Retry();
                });
            }).AddTo(this);

        loader.SucceededAsObservable()
            .Subscribe(_ =>
            {
                Debug.Log("StorSelector Succeeded");
                player.Play();
                this.gameObject.SetActive(false);
            }).AddTo(this);
        loader.FailedAsObservable()
            .Subscribe(_ =>
            {
                Debug.Log("StorSelector Failed");
                ShowDialog(()=>
                {
                    loader.Retry();
                });
            }).AddTo(this);
    }

    private void ShowDialog(Action retry)
    {
        // While a dialog is open, later failures are ignored and their retry actions never run.
        if (dialog != null)
        {
            return;
        }
        dialog = Instantiate(dialogPrefab);
        dialog.Initialize(canvas.transform);
        dialog.RetryAsObservable()
            .Subscribe(_ =>
            {
                // The field is cleared before retrying, so a failure caused by the retry can open
                // a new dialog.
                dialog = null;
                retry();
            });
        dialog.CancelAsObservable()
            .Subscribe(_ =>
            {
                dialog = null;
            });
    }
    
    private void LoadStory(string name)
    {
        // Uses the same lookup as the click handler, including the First behaviour on missing
        // names.
        var jsonData = json.list.Where(jsonOne => jsonOne.name == name).First();
        loader.Load(jsonData);
    }
}
