/*
 * Drives one full-screen interstitial spot. Awake subscribes to its own ready stream, registers
 * this GameObject as the plugin's observer, and registers and starts the spot. Show asks the
 * plugin to display at once and also sets showRequest, so the next ready callback retries the show
 * and clears the flag. The plugin's imobileSdkAdsSpot callbacks each forward to a lazily created
 * subject that drops events until someone subscribes.
 */
using System;
using UnityEngine;
using UniRx;

public class imobelInterstitialControl : imobileBase
{
	[SerializeField]
	string iOSSpotId = string.Empty;
	[SerializeField]
	string androidSpotId = string.Empty;
	[SerializeField]
	bool autoShow;

	Subject<string> ready;
	Subject<string> fail;
	Subject<string> click;
	Subject<string> show;
	Subject<string> close;

	bool showRequest;

	string SpotId {
		get {
			return Application.platform == RuntimePlatform.IPhonePlayer ? iOSSpotId : androidSpotId;
		}
	}

	void Awake ()
	{
		// Subscribing before start creates the ready subject first, so a ready callback arriving
		// right after start is not dropped.
		ReadyAsObservable().Subscribe(id => 
		{
			if (showRequest) 
			{
				showRequest = false;
				IMobileSdkAdsUnityPlugin.show(SpotId);
			}
		}).AddTo(this);

		// The observer is registered by GameObject name and OnDestroy removes that same name, so
		// the name must stay unchanged in between.
		IMobileSdkAdsUnityPlugin.addObserver(this.name);
		IMobileSdkAdsUnityPlugin.registerFullScreen(partnerId, mediaId, SpotId);
		IMobileSdkAdsUnityPlugin.start(SpotId);
	}

	void OnDestroy ()
	{
		IMobileSdkAdsUnityPlugin.removeObserver(this.name);
	}

	/// <summary>
	/// With autoShow, every enable requests a show, so toggling the object requests the ad again.
	/// </summary>
	void OnEnable ()
	{
		if (autoShow) {
			Show ();
		}
	}

	public void Show ()
	{
		Debug.Log ("imobelInterstitialControl Show");
		showRequest = true;
		IMobileSdkAdsUnityPlugin.show (SpotId);
	}

	void imobileSdkAdsSpotDidReady (string spotId)
	{
		Debug.Log ("imobelInterstitialControl imobileSdkAdsSpotDidReady " + spotId);
		OnReady(spotId);
	}

	void imobileSdkAdsSpotDidFail (string spotId)
	{
		Debug.Log ("imobelInterstitialControl imobileSdkAdsSpotDidFail " + spotId);
		OnFail(spotId);
	}

	void imobileSdkAdsSpotDidShow (string spotId)
	{
		Debug.Log ("imobelInterstitialControl imobileSdkAdsSpotDidShow " + spotId);
		OnShow(spotId);
	}

	void imobileSdkAdsSpotDidClick (string spotId)
	{
		Debug.Log ("imobelInterstitialControl imobileSdkAdsSpotDidShow " + spotId);
		OnClick(spotId);
	}

	void imobileSdkAdsSpotDidClose (string spotId)
	{
		Debug.Log ("imobelInterstitialControl imobileSdkAdsSpotDidClose " + spotId);
		OnClose(spotId);
	}

	void OnShow (string spotId)
	{
		if (show != null) {
			show.OnNext (spotId);
		}
	}

	void OnFail (string spotId)
	{
		if (fail != null) {
			fail.OnNext (spotId);
		}
	}

	void OnReady (string spotId)
	{
		if (ready != null) {
			ready.OnNext (spotId);
		}
	}

	void OnClick (string spotId)
	{
		if (click != null) {
			click.OnNext (spotId);
		}
	}

	void OnClose (string spotId)
	{
		if (close != null) {
			close.OnNext (spotId);
		}
	}

	public IObservable<string> ShowAsObservable ()
	{
		return show = show ?? new Subject<string> ();
	}

	public IObservable<string> FailAsObservable ()
	{
		return fail = fail ?? new Subject<string> ();
	}

	public IObservable<string> ReadyAsObservable ()
	{
		return ready = ready ?? new Subject<string> ();
	}

	public IObservable<string> ClickAsObservable ()
	{
		return click = click ?? new Subject<string> ();
	}

	public IObservable<string> CloseAsObservable ()
	{
		return close = close ?? new Subject<string> ();
	}
}
