/*
 * Builds the list of downloadable story entries: at Start from a bundled text asset, and on each
 * Retry from text fetched by the sibling Downloader. Both paths parse a "lines" array into
 * entries, replace list wholesale, set IsInitialized and push true into succeeded. A failed fetch
 * pushes true into failed instead.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using ObdeNex.AttributeLoader;

public class DownloadJson : AttributeLoaderBaseBehaviour
{
    [CurrentComponent]
    Downloader downloader;

    public List<DownloadJsonData> list;
    StoryDownloadFailedDialog dialog;
    /// <summary>
    /// BehaviorSubject replays its latest value, so a subscriber gets false first and then true.
    /// One that subscribes after the event still sees true at once.
    /// </summary>
    BehaviorSubject<bool> succeeded = new BehaviorSubject<bool>(false);
    BehaviorSubject<bool> failed = new BehaviorSubject<bool>(false);

    public bool IsInitialized { get; private set; }

    void Start()
    {
        var textAsset = Resources.Load("Story/Text/download") as TextAsset;
        var json = MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>;
        list = new List<DownloadJsonData>();

        foreach (var dict in (List<object>)json["lines"])
        {
            list.Add(new DownloadJsonData((Dictionary<string, object>)dict));
        }

        IsInitialized = true;
        OnSucceeded();
    }

    public void Retry()
    {
        // The fetched list replaces the bundled one, and the outcome is signalled as Start's is.
        downloader.SucceededAsObservable().Merge(downloader.FailedAsObservable()).Take(1).Subscribe(_ =>
        {
            // The handler runs for whichever downloader signal comes first, and Take(1) then ends
            // the subscription, so each Retry handles one outcome. AddTo(this) disposes it when
            // this component is destroyed.
            if (downloader.IsFailed)
            {
                OnFailed();
                return;
            }
            var json = MiniJSON.Json.Deserialize(downloader.Text) as Dictionary<string, object>;
            list = new List<DownloadJsonData>();
            foreach (var dict in (List<object>)json["lines"])
            {
                list.Add(new DownloadJsonData((Dictionary<string, object>)dict));
            }
            IsInitialized = true;
            OnSucceeded();
        }).AddTo(this);
        downloader.Download("Story", "download.json");
    }

    void OnSucceeded()
    {
        succeeded.OnNext(true);
    }

    public IObservable<bool> SucceededAsObservable()
    {
        return succeeded;
    }

    void OnFailed()
    {
        failed.OnNext(true);
    }

    public IObservable<bool> FailedAsObservable()
    {
        return failed;
    }
}

public class DownloadJsonData
{
    public readonly string name;
    public readonly string json;
    public readonly string image;
    public readonly string bgm;
    public readonly string voice;
    public readonly string se;

    /// <summary>
    /// Every key must be present or the indexer throws, and each value must be a string or null for
    /// the casts to pass. The entry's name comes from the "storyname" key.
    /// </summary>
    public DownloadJsonData(Dictionary<string, object> dict)
    {
        name = (string)dict["storyname"];
        json = (string)dict["json"];
        image = (string)dict["image"];
        bgm = (string)dict["bgm"];
        voice = (string)dict["voice"];
        se = (string)dict["se"];
    }
}
