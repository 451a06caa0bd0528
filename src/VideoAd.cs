/*
 * Chooses which network plays a video ad by rolling 0-99 against stacked remote shares for
 * Chartboost, then Vungle, with Unity Ads taking the rest. When the chosen network has no ready
 * ad, it falls back to whichever ad is ready. Every network's show, completed and failed callbacks
 * feed three lazily made subjects. Start itself subscribes to these to mute the mixer during an ad
 * and restore it afterwards.
 */
using UnityEngine;
using UniRx;
using ObdeNex.AttributeLoader;
using UnityEngine.Audio;


/// <summary>
/// Video ad.
/// </summary>
public class VideoAd : AttributeLoaderBaseBehaviour
{
	public enum VideoType
	{
		Chartboost,
		Vungle,
		UnityAds,
		End,
	}

	[SerializeField]
	AudioMixer mixer;

	[TagComponent("RemoteAdPercentageChartboostVideo", "")]
	RemoteAdPercentageChecker chartboost;
	[TagComponent("RemoteAdPercentageVungleVideo", "")]
	RemoteAdPercentageChecker vungle;
	[TagComponent("RemoteAdPercentageUnityAdsVideo", "")]
	RemoteAdPercentageChecker unityAds;

	[TagComponent("VungleAd", "")]
	VungleAd vungleAd;
	[TagComponent("ChartboostVideo", "")]
	ChartboostVideo chartboostAd;
	Subject<VideoType> show;
	Subject<Unit> completed;
	Subject<Unit> failed;
	
	void Start ()
	{
		chartboostAd.DisplayAsObservable().Subscribe(_ => {Debug.Log("VideoAd Chartboost DisplayAsObservable");OnShow(VideoType.Chartboost);}).AddTo(this);
		// Chartboost is re-cached after each completion so a later Show finds an ad ready.
		chartboostAd.CompletedAsObservable().Subscribe(reward => {Debug.Log("VideoAd Chartboost CompletedAsObservable reward: " + reward);OnCompleted();chartboostAd.Cache();}).AddTo(this);
		chartboostAd.FailedAsObservable().Subscribe(_ => {Debug.Log("VideoAd Chartboost FailedAsObservable");OnFailed();}).AddTo(this);
		vungleAd.ShowAsObservable().Subscribe(_ => {Debug.Log("VideoAd Vungle ShowAsObservable");OnShow(VideoType.Vungle);}).AddTo(this);
		// Vungle gives a single flag, and an ad not watched to its end is reported as failed.
		vungleAd.FinishedAsObservable().Subscribe(completed => {Debug.Log("VideoAd Vungle FinishedAsObservable: " + completed);if(completed) {OnCompleted();} else {OnFailed();}}).AddTo(this);
		// Subscribing here also creates the subjects, so later show, completed and failed events
		// are not dropped by the null checks.
		ShowAsObservable().Subscribe(_ => {Debug.Log("VideoAd ShowAsObservable");mixer.FindSnapshot("Mute").TransitionTo(.0f);}).AddTo(this);
		// Both endings restore the Main snapshot, so sound returns whether the ad completed or
		// failed.
		Observable.Merge(CompletedAsObservable(), FailedAsObservable()).Subscribe(_ => {Debug.Log("VideoAd CompletedAsObservable");mixer.FindSnapshot("Main").TransitionTo(.0f);}).AddTo(this);
	}

	void ShowUnityAds ()
	{
		// Makes a new request on each call. A close not marked completed is reported as failure,
		// which also unmutes the mixer.
		var unityAdsControl = UnityAdsRequest.Create(null);
		unityAdsControl.onClose += (sender, e) => {
			Debug.Log("VideoAd UnityAds onClose " + e.isCompleted);
			if (e.isCompleted)
			{
				OnCompleted();
			}
			else
			{
				OnFailed();
			}
		};
		unityAdsControl.onShow += (sender, args) => {
			Debug.Log("VideoAd UnityAds onShow");
			OnShow(VideoType.UnityAds);
		};
	}

	/// <summary>
	/// 広告をどのサービスから出すか抽選します。
	/// </summary>
	public void Show ()
	{
		// 抽選に失敗したら動画が有るか調べて最初に見つけた広告を出します
		if (!Lottery ()) {
			DeviatesInLottery ();
		}
	}

	bool Lottery ()
	{
		// 0-99
		var random = Random.Range (0, 100);
		// min is the lower edge of the current slice, and Check moves it up even on a miss. With
		// Chartboost at 30 and Vungle at 50, rolls 0-29 pick Chartboost, 30-79 pick Vungle and
		// 80-99 pick Unity Ads.
		var min = 0;
		if (Check (random, ref min, chartboost)) {
			// チェックを通過したので広告が有るか確認する
			if (chartboostAd.IsValid ()) {
				// 見つけたので広告を出力する
				chartboostAd.Show ();
				return true;
			}
		} else if (Check (random, ref min, vungle)) {
			// チェックを通過したので広告が有るか確認する
			if (vungleAd.IsValid ()) {
				// 見つけたので広告を出力する
				vungleAd.Show();
				return true;
			}
		} else {
			// Rolls outside both slices land here, including every roll while the checkers still
			// read 0. Unity Ads is shown without a readiness check, so this branch always reports
			// success.
			ShowUnityAds();
			return true;
		}
		return false;
	}

	/// <summary>
	/// This order ignores the shares, so a network whose share is 0 can still play when it is the
	/// first ready one.
	/// </summary>
	void DeviatesInLottery ()
	{
		// 1.判定で外れていても広告が有るならそれを利用します
		if (chartboostAd.IsValid ()) {
			chartboostAd.Show ();
		} else {
			// 1.5.Chartboostが無効なので再度キャッシュして使えるようにしておく
			chartboostAd.Cache();
			if (vungleAd.IsValid ()) {
				vungleAd.Show ();
			} else {
				// Vungle can not be used Unity ads shows (regardless of effectiveness)
				// Vungleが使えないのでUnity ads表示（有効性に関わらず）
				ShowUnityAds();
			}
		}
	}

	/// <summary>
	/// Passes when min &lt;= percent &lt; min + share, so a share of 0 never passes, and min moves
	/// to that upper edge either way.
	/// </summary>
	bool Check (int percent, ref int min, RemoteAdPercentageChecker rapc)
	{
		var result = false;

		// チェックが通ったら出力するサービスを代入
		// 最大値はインクリメントされる、min <= N < max

		var max = min + rapc.Percentage;
		// Pass the check turns into a service to be output
		// Maximum value is incremented, min <= N < max
		if (percent >= min && percent < max) {
			result = true;
		}

		Debug.Log ("PercentageAdInterstitial Check " + percent + " " + min + " " + max);

		min = max;

		return result;
	}

	void OnCompleted ()
	{
		Debug.Log ("VideoAd OnCompleted");
		if (completed != null) {
			completed.OnNext (Unit.Default);
		}
	}

	public System.IObservable<Unit> CompletedAsObservable ()
	{
		return completed = completed ?? new Subject<Unit> ();
	}

	void OnFailed ()
	{
		Debug.Log ("VideoAd OnFailed");
		if (failed != null) {
			failed.OnNext (Unit.Default);
		}
	}

	public System.IObservable<Unit> FailedAsObservable ()
	{
		return failed = failed ?? new Subject<Unit> ();
	}

	void OnShow (VideoType videoType)
	{
		if (show != null) {
			show.OnNext (videoType);
		}
	}

	public System.IObservable<VideoType> ShowAsObservable ()
	{
		return show = show ?? new Subject<VideoType> ();
	}

	/// <summary>
	/// Bypasses the lottery and only logs, with no fallback, when Chartboost has no ad.
	/// </summary>
	public void DebugShowChartboost ()
	{
		if (chartboostAd.IsValid ()) {
			chartboostAd.Show ();
		} else {
			Debug.Log ("Chartboost Failed");
		}
	}

	public void DebugShowVungle ()
	{
		if (vungleAd.IsValid ()) {
			vungleAd.Show ();
		} else {
			Debug.Log ("Vungle Failed");
		}
	}

	public void DebugShowUnityAds ()
	{
		ShowUnityAds ();
	}
}
