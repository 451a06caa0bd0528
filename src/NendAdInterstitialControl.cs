/*
 * Turns the shared NendAdInterstitial singleton's load, show and click events into UniRx streams
 * for one spot, and loads that spot as soon as the component wakes. Show asks for display at once
 * and also leaves a pending request that the next load event of this spot fulfils, unless the spot
 * showed at once. A show called before the ad is ready therefore still happens once it loads. With
 * autoShow set, enabling the object requests a show.
 */
using System;
using NendUnityPlugin.AD;
using UniRx;
using UnityEngine;

public class NendAdInterstitialControl : MonoBehaviour
{
	string apiKey = "YOUR_NEND_API_KEY";
	string spotId = "YOUR_NEND_SPOT_ID";

	[SerializeField]
	bool autoShow;

	/// <summary>
	/// Pending show flag, cleared by a successful show of this spot or by the first load event that
	/// acts on it.
	/// </summary>
	bool showRequest = false;

	Subject<NendAdInterstitialLoadEventArgs> loaded;

	Subject<NendAdInterstitialShowEventArgs> shown;

	Subject<NendAdInterstitialClickEventArgs> clicked;

	void Awake()
	{
		// Subscribed before Load so the loaded subject already exists when a load event is raised.
		this.LoadedAsObservable().Subscribe(args =>
		{
			if (showRequest && args.SpotId == spotId)
			{
				showRequest = false;
				NendAdInterstitial.Instance.Show(spotId);
			}
		}).AddTo(this);
		// Handlers are attached to a singleton that all instances share, so each instance receives
		// every event it raises.
		NendAdInterstitial.Instance.AdLoaded += AdLoaded;
		NendAdInterstitial.Instance.AdShown += AdShown;
		NendAdInterstitial.Instance.AdClicked += AdClicked;
		
		NendAdInterstitial.Instance.Load(apiKey, spotId);
	}

	void OnDestroy()
	{
		NendAdInterstitial.Instance.AdLoaded -= AdLoaded;
		NendAdInterstitial.Instance.AdShown -= AdShown;
		NendAdInterstitial.Instance.AdClicked -= AdClicked;
	}

	void AdLoaded(object sender, NendAdInterstitialLoadEventArgs args)
	{
		Debug.Log("NendAdInterstitialControl AdLoaded");
		OnLoaded(args);
	}
	void AdShown(object sender, NendAdInterstitialShowEventArgs args)
	{
		Debug.Log("NendAdInterstitialControl AdShown");
		if (args.SpotId == spotId && args.ShowResult == InterstitialShowResult.SUCCESS_DID_SHOW)
		{
			showRequest = false;
		}
		OnShown(args);
	}
	void AdClicked(object sender, NendAdInterstitialClickEventArgs args)
	{
		Debug.Log("NendAdInterstitialControl AdClicked");
		OnClicked(args);
	}

	void OnEnable()
	{
		if (autoShow)
		{
			Show();
		}
	}

	public void Show()
	{
		Debug.Log("NendAdInterstitialControl Show");
		showRequest = true;
		// Also called immediately; if the ad is not ready yet, the pending flag repeats the call
		// on the next load.
		NendAdInterstitial.Instance.Show(spotId);
	}

	void OnLoaded(NendAdInterstitialLoadEventArgs args)
	{
		if (loaded != null)
		{
			loaded.OnNext(args);
		}
	}
	void OnShown(NendAdInterstitialShowEventArgs args)
	{
		if (shown != null)
		{
			shown.OnNext(args);
		}
	}
	void OnClicked(NendAdInterstitialClickEventArgs args)
	{
		if (clicked != null)
		{
			clicked.OnNext(args);
		}
	}

	public IObservable<NendAdInterstitialLoadEventArgs> LoadedAsObservable()
	{
		// Created on first subscription; events raised before then are dropped.
		return loaded ?? (loaded = new Subject<NendAdInterstitialLoadEventArgs>());
	}

	public IObservable<NendAdInterstitialShowEventArgs> ShownAsObservable()
	{
		return shown ?? (shown = new Subject<NendAdInterstitialShowEventArgs>());
	}

	public IObservable<NendAdInterstitialClickEventArgs> ClickedAsObservable()
	{
		return clicked ?? (clicked = new Subject<NendAdInterstitialClickEventArgs>());
	}

}
