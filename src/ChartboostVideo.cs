/*
 * Wraps the Chartboost rewarded video for one location and republishes its callbacks as UniRx
 * streams. The SDK's static events are hooked while the component is enabled, and each handler
 * calls a private On method. That method pushes into a Subject only if it already exists, and each
 * Subject is created lazily by its AsObservable method. Events fired before anyone has asked for a
 * stream are therefore dropped. Start enables auto-caching and then either shows a video or caches
 * one.
 */
using UnityEngine;
using System;
using ChartboostSDK;
using UniRx;

public class ChartboostVideo : MonoBehaviour
{
	/// <summary>
	/// Each stays null until its AsObservable method is first called; after that, every subscriber
	/// shares the same instance.
	/// </summary>
	private Subject<Unit> display;
	private Subject<Unit> close;
	private Subject<Unit> failed;
	private Subject<int> completed;

	[SerializeField]
	private bool autoShow;

	/// <summary>
	/// Read only when autoShow is false, because Start gives showing precedence over caching.
	/// </summary>
	[SerializeField]
	private bool cacheOnStart;

	public CBLocation location = CBLocation.Default;

	public void Show() 
	{
		Debug.Log ("ChartboostVideo Show " + location );
		Chartboost.showRewardedVideo( location );
	}

	public bool IsValid( )
	{
		bool isValid = Chartboost.hasRewardedVideo( location );
		Debug.Log ("ChartboostVideo IsValid " + isValid + " location: " + location );
		return isValid;
	}

	public void Cache()
	{
		Debug.Log ("ChartboostVideo Cache " + location );
		Chartboost.cacheRewardedVideo(location);
	}

	private void Start()
	{
		Debug.Log ("ChartboostVideo Start");
		Chartboost.setAutoCacheAds (true);
		if (autoShow) 
		{
			Show();
		}
		else if (cacheOnStart) 
		{
			Cache();
		}
	}
	private void OnEnable() 
	{
		Debug.Log ("ChartboostVideo Enable");

		Chartboost.didDisplayRewardedVideo += DidDisplayRewardedVideo;
		Chartboost.didCloseRewardedVideo += DidCloseRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += ShouldDisplayRewardedVideo;
		Chartboost.didDismissRewardedVideo += DidDismissRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo += DidFailToLoadRewardedVideo;
		// The completion event carries a reward amount, which is forwarded unchanged into the
		// completed stream.
		Chartboost.didCompleteRewardedVideo += DidCompletedRewardedVideo;
	}
	private void OnDisable() 
	{
		Debug.Log ("ChartboostVideo Disable");
		Chartboost.didDisplayRewardedVideo -= DidDisplayRewardedVideo;
		Chartboost.didCloseRewardedVideo -= DidCloseRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= ShouldDisplayRewardedVideo;
		Chartboost.didDismissRewardedVideo -= DidDismissRewardedVideo;
		Chartboost.didFailToLoadRewardedVideo -= DidFailToLoadRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= DidCompletedRewardedVideo;
	}



	/// <summary>
	/// Always returns true, so the SDK may always show the video.
	/// </summary>
	private bool ShouldDisplayRewardedVideo(CBLocation location)
	{
		Debug.Log("ChartboostVideo ShouldDisplayRewardedVideo");
		return true;
	}

	private void DidFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		Debug.Log("ChartboostVideo DidFailToLoadRewardedVideo " + error);
		OnFailed();
	}

	/// <summary>
	/// Only logs; a dismissal pushes nothing into any stream.
	/// </summary>
	private void DidDismissRewardedVideo(CBLocation location)
	{
		Debug.Log("ChartboostVideo DidDismissRewardedVideo");
	}
	

	private void DidDisplayRewardedVideo(CBLocation location)
	{
		Debug.Log("ChartboostVideo Display");
		OnDisplay();
	}

	private void DidCloseRewardedVideo(CBLocation location)
	{
		Debug.Log("ChartboostVideo Close");
		OnClose();
	}

	/// <summary>
	/// A reward of 10, for example, reaches every CompletedAsObservable subscriber as the value 10.
	/// </summary>
	private void DidCompletedRewardedVideo(CBLocation location, int reward)
	{
		Debug.Log("ChartboostVideo Completed");
		OnCompleted(reward);
	}


	private void OnDisplay()
	{
		if ( display != null )
		{
			display.OnNext(Unit.Default );
		}
	}

	public IObservable<Unit> DisplayAsObservable()
	{
		// The first call creates the Subject and later calls return that same one.
		return display ?? ( display = new Subject<Unit>() );
	}

	private void OnFailed()
	{
		if ( failed != null )
		{
			failed.OnNext(Unit.Default );
		}
	}

	public IObservable<Unit> FailedAsObservable()
	{
		return failed ?? ( failed = new Subject<Unit>() );
	}

	private void OnClose()
	{
		if ( close != null )
		{
			close.OnNext(Unit.Default );
		}
	}

	public IObservable<Unit> CloseAsObservable()
	{
		return close ?? ( close = new Subject<Unit>() );
	}

	private void OnCompleted(int reward)
	{
		if ( completed != null )
		{
			completed.OnNext(reward );
		}
	}

	public IObservable<int> CompletedAsObservable()
	{
		return completed ?? ( completed = new Subject<int>() );
	}
}
