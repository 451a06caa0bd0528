/*
 * Downloads the five parts of one story (JSON, plus image, BGM, SE and voice bundles) with child
 * downloaders and publishes them as one result. Start wires the downloaders: when all succeed,
 * story and the bundle fields are filled and the succeeded event is raised, while any single
 * failure raises the failed event. Load first releases the previous bundles, then re-arms the
 * success tracking and starts every download; Retry repeats the last downloaded request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ObdeNex.AttributeLoader;
using MiniJSON;
using UniRx;
using UnityEngine;

public class StoryLoader : AttributeLoaderBaseBehaviour
{
    [ChildComponent("json", false)]
    private Downloader jsonDownloader;
    [ChildComponent("image", false)]
    private Downloader imageDownloader;
    [ChildComponent("bgm", false)]
    private Downloader bgmDownloader;
    [ChildComponent("se", false)]
    private Downloader seDownloader;
    [ChildComponent("voice", false)]
    private Downloader voiceDownloader;

    [HideInInspector]
    public Story.Story story;

    [HideInInspector]
    public AssetBundle image;
    [HideInInspector]
    public AssetBundle bgm;
    [HideInInspector]
    public AssetBundle se;
    [HideInInspector]
    public AssetBundle voice;

    private DownloadJsonData retryData;
  
    private Subject<Unit>  succeeded;
    private Subject<Unit>  failed;
    /// <summary>
    /// Starts with a value, so the success pipeline built in Start is armed at once; each Load
    /// pushes again to re-arm it.
    /// </summary>
    private BehaviorSubject<Unit> loading = new BehaviorSubject<Unit>(Unit.Default);

    /// <summary>
    /// Zip fires once every downloader has succeeded once in the same load, so a partial success
    /// never publishes a story: each Load starts a fresh Zip.
    /// </summary>
    private void Start()
    {
        var successfulList = new List<IObservable<Unit>>();
        successfulList.Add(jsonDownloader.SucceededAsObservable());
        successfulList.Add(imageDownloader.SucceededAsObservable());
        successfulList.Add(bgmDownloader.SucceededAsObservable());
        successfulList.Add(seDownloader.SucceededAsObservable());
        successfulList.Add(voiceDownloader.SucceededAsObservable());
        loading.Select(_ => Observable.Zip(successfulList.ToArray())).Switch()
                  .Subscribe(_ =>
                  {
                      // The JSON is parsed only here, after all parts arrive, so malformed JSON
                      // throws in this handler instead of raising the failed event.
                      var json = (Dictionary<string, object>)Json.Deserialize(jsonDownloader.Text);
                      story = new Story.Story(json);

                      image = imageDownloader.AssetBundle;
                      bgm = bgmDownloader.AssetBundle;
                      se = seDownloader.AssetBundle;
                      voice = voiceDownloader.AssetBundle;

                      OnSucceeded();
                      Debug.Log("StoryLoader Succeeded");
                  })
                  .AddTo(this);

        var failedList = new List<IObservable<Unit>>();
        failedList.Add(jsonDownloader.FailedAsObservable());
        failedList.Add(imageDownloader.FailedAsObservable());
        failedList.Add(bgmDownloader.FailedAsObservable());
        failedList.Add(seDownloader.FailedAsObservable());
        failedList.Add(voiceDownloader.FailedAsObservable());
        // Merge forwards each downloader's failure separately, so one load with several failing
        // parts raises the failed event several times.
        Observable.Merge(failedList.ToArray())
                  .Subscribe(_ =>
                  {
                      OnFailed();
                      Debug.Log("StoryLoader Failed");
                  })
                  .AddTo(this);
    }

    #region Load
    public void Load(DownloadJsonData data)
    {
        // Releases the previous story's bundles before the new ones replace the fields.
        UnLoads();
        // Re-armed before any download starts, so no success can arrive ahead of the new Zip.
        loading.OnNext(Unit.Default);
				// This file skips every download. story and the bundle fields stay null, retryData
				// is left unchanged, and LateSucceeded raises success a frame later, so callers
				// that subscribe right after Load still see it.
				if (data.json == "Story01_01.json")
				{
					StartCoroutine(LateSucceeded());
					return;
				}

        // Stored only for downloaded loads; Retry before any such Load passes null, and Load
        // throws on data.json.
        retryData = data;

        var directory = "Story";
        jsonDownloader.Download(directory, data.json);
        imageDownloader.Download(directory, data.image);
        bgmDownloader.Download(directory, data.bgm);
        seDownloader.Download(directory, data.se);
        voiceDownloader.Download(directory, data.voice);
    }

    private IEnumerator LateSucceeded()
    {
      yield return null;
      OnSucceeded();
    }

    public void Retry()
    {
        Load(retryData);
    }

    private void OnDestroy()
    {
        UnLoads();
    }

    private void UnLoads()
    {
        story = null;

        UnLoad(ref image);
        UnLoad(ref bgm);
        UnLoad(ref se);
        UnLoad(ref voice);
    }

    private void UnLoad(ref AssetBundle assetBundle)
    {
        if (assetBundle != null)
        {
            // Unload(true) also destroys every asset already loaded from the bundle, so objects
            // still using those assets lose them.
            assetBundle.Unload(true);
            assetBundle = null;
        }
    }

    private void OnSucceeded()
    {
        if (succeeded != null) succeeded.OnNext(Unit.Default);
    }

    public IObservable<Unit> SucceededAsObservable()
    {
        return succeeded ?? (succeeded = new Subject<Unit>());
    }

    private void OnFailed()
    {
        if (failed != null) failed.OnNext(Unit.Default);
    }

    public IObservable<Unit> FailedAsObservable()
    {
        return failed ?? (failed = new Subject<Unit>());
    }
    #endregion
}
