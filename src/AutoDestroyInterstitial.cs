/*
 * Wraps one interstitial ad. It waits until one of the network children is active, hooks that
 * network's show and close events, and destroys its own GameObject when the ad ends or after a
 * 15-second timeout if the ad never appears. A show event stops the timeout, so a displayed ad
 * stays up until its close event (for Nend, its click event). Listeners learn of show and close
 * through two subjects created on first request. Interstitial uses them to track whether an ad is
 * on screen and when the last one closed.
 */
using System;
using System.Collections;
using NendUnityPlugin.AD;
using UniRx;
using UnityEngine;

public class AutoDestroyInterstitial : MonoBehaviour
{
	const float timeOut = 15;

	[SerializeField]
	Miveno.GoogleAds.GoogleAdsInterstitialAd google;

	[SerializeField]
	ChartboostInterstitial chartboost;
	
	[SerializeField]
	NendAdInterstitialControl nend;
	
	[SerializeField]
	imobelInterstitialControl imobile;

	Subject<Unit> close;

	Subject<Unit> show;

	IEnumerator Start()
	{
		Debug.Log("@@@ AutoDestroyInterstitial Wait Start");
		// Polls once per frame because the network children are switched on by a separate random
		// pick that waits on remote data. The loop ends as soon as any one of them is active.
		while(!google.gameObject.activeSelf && !chartboost.gameObject.activeSelf && !nend.gameObject.activeSelf && !imobile.gameObject.activeSelf)
		{
			yield return null;
		}

		Debug.Log("@@@ AutoDestroyInterstitial Wait End");
		// Each check is separate, so if several children were active, every active network would
		// feed the same two handlers.
		if (google.gameObject.activeSelf)
		{
			Debug.Log("@@@ AutoDestroyInterstitial Set Google");
			google.OnInterstitialDidShow += HandleOnInterstitialDidShow;
			google.OnInterstitialFinished += HandleOnInterstitialFinished;

		}
		if (chartboost.gameObject.activeSelf)
		{
			Debug.Log("@@@ AutoDestroyInterstitial Set Chartboost");
			chartboost.Display += HandleOnInterstitialDidShow;
			chartboost.Close += HandleOnInterstitialFinished;
		}	
		if (nend.gameObject.activeSelf)
		{
			Debug.Log("@@@ AutoDestroyInterstitial Set Nend");
			// Only a successful show counts. Any other ShowResult leaves the timeout running, so
			// the object still destroys itself.
			nend.ShownAsObservable().Subscribe(args =>
			{
				Debug.Log("@@@ AutoDestroyInterstitial Nend AdShown " + args.ShowResult);
				if (args.ShowResult == InterstitialShowResult.SUCCESS_DID_SHOW)
				{
					HandleOnInterstitialDidShow(this, args);
				}
			}).AddTo(this);
			// Nend raises no close event here, so a click is treated as the end of the ad.
			nend.ClickedAsObservable().Subscribe(args =>
			{
				Debug.Log("@@@ AutoDestroyInterstitial Nend AdClicked " + args.ClickType);
				HandleOnInterstitialFinished(this ,args);
			}).AddTo(this);
		}
		if (imobile.gameObject.activeSelf)
		{
			Debug.Log("@@@ AutoDestroyInterstitial Set IMobile");
			imobile.ShowAsObservable().Subscribe(id =>
			{
				Debug.Log("@@@ AutoDestroyInterstitial iMobile Show " + id);
				HandleOnInterstitialDidShow(this ,EventArgs.Empty);
			}).AddTo(this);
			imobile.CloseAsObservable().Subscribe(id =>
			{
				Debug.Log("@@@ AutoDestroyInterstitial iMobile Close " + id);
				HandleOnInterstitialFinished(this ,EventArgs.Empty);
			}).AddTo(this);
		}
		// Started by name so the handlers can stop it with StopCoroutine(string).
		StartCoroutine("TimeOut");
	}

	IEnumerator TimeOut()
	{
		float time = 0;
		// Counts whole seconds: after 15 one-second waits the object is destroyed, unless a show
		// event has stopped this coroutine first.
		while(time < timeOut)
		{
			yield return new WaitForSeconds(1);
			time++;
			Debug.Log("@@@ AutoDestroyInterstitial Show Wait " + time);
		}
		Debug.Log("@@@ AutoDestroyInterstitial Timeout");
		Destroy(gameObject);
	}

	void HandleOnInterstitialDidShow(object sender, EventArgs e)
	{
		Debug.Log("@@@ AutoDestroyInterstitial DidShow");
		StopCoroutine("TimeOut");
		OnShow();
	}
	void HandleOnInterstitialFinished(object sender, EventArgs e)
	{
		Debug.Log("@@@ AutoDestroyInterstitial Finished");
		OnClose();
		if (imobile.gameObject.activeSelf)
		{
			// Removes the i-mobile observer registered under this GameObject's name before the
			// object goes away.
			IMobileSdkAdsUnityPlugin.removeObserver(name);
		}
		Destroy(gameObject);
	}

	void OnShow()
	{
		if (show != null)
		{
			show.OnNext(Unit.Default);
		}
	}

	void OnClose()
	{
		if (close != null)
		{
			close.OnNext(Unit.Default);
		}
	}

	public IObservable<Unit> ShowAsObservable()
	{
		// Created on first request; until someone subscribes, OnShow and OnClose send nothing.
		return show ?? (show = new Subject<Unit>());
	}

	public IObservable<Unit> CloseAsObservable()
	{
		return close ?? (close = new Subject<Unit>());
	}
}
