/*
 * Wraps the Chartboost interstitial for one location: Show and IsValid call the SDK directly, and
 * while the component is enabled it forwards the SDK's static display, close and load-failure
 * callbacks as its own C# events. Start turns on auto-caching and can show an ad at once. The SDK
 * events are static and the handlers ignore their location argument, so every enabled instance
 * raises its events for callbacks from any location, not only its own.
 */
using UnityEngine;
using System;
using ChartboostSDK;

public class ChartboostInterstitial : MonoBehaviour
{
	public event EventHandler Display;
	public event EventHandler Close;
	public event EventHandler Failed;

	[SerializeField]
	private bool autoShow;

	public CBLocation location = CBLocation.Default;

	public void Show() 
	{
		Debug.Log ("ChartboostInterstitial Show " + location );
		Chartboost.showInterstitial( location );
	}

	public bool IsValid( )
	{
		bool isValid = Chartboost.hasInterstitial( location );
		Debug.Log ("ChartboostInterstitial IsValid " + isValid + " location: " + location );
		return isValid;
	}

	private void Start()
	{
		Debug.Log ("ChartboostInterstitial Start");
		Chartboost.setAutoCacheAds (true);
		if (autoShow) 
		{
			Show();
		}
	}
	private void OnEnable() 
	{
		Debug.Log ("ChartboostInterstitial Enable");

		// Subscribed here and removed in OnDisable in matching pairs, so a disabled or destroyed
		// component stops receiving the static SDK callbacks.
		Chartboost.didDisplayInterstitial += DidDisplayInterstitial;
		Chartboost.didCloseInterstitial += DidCloseInterstitial;
		Chartboost.shouldDisplayInterstitial += ShouldDisplayInterstitial;
		Chartboost.didDismissInterstitial += DidDismissInterstitial;
		Chartboost.didFailToLoadInterstitial += DidFailToLoadInterstitial;
	}
	private void OnDisable() 
	{
		Debug.Log ("ChartboostInterstitial Disable");
		Chartboost.didDisplayInterstitial -= DidDisplayInterstitial;
		Chartboost.didCloseInterstitial -= DidCloseInterstitial;
		Chartboost.shouldDisplayInterstitial -= ShouldDisplayInterstitial;
		Chartboost.didDismissInterstitial -= DidDismissInterstitial;
		Chartboost.didFailToLoadInterstitial -= DidFailToLoadInterstitial;
	}



	/// <summary>
	/// Always returns true, so the SDK is never stopped from displaying an interstitial.
	/// </summary>
	private bool ShouldDisplayInterstitial(CBLocation location)
	{
		Debug.Log("ChartboostInterstitial ShouldDisplayInterstitial");
		return true;
	}

	private void DidFailToLoadInterstitial(CBLocation location, CBImpressionError error)
	{
		Debug.Log("ChartboostInterstitial DidFailToLoadInterstitial " + error);
		// Raised only when someone subscribes; the SDK error is logged but not passed on, since
		// subscribers get EventArgs.Empty.
		if ( Failed != null ) 
		{
			Failed(this, System.EventArgs.Empty );
		}
	}

	private void DidDismissInterstitial(CBLocation location)
	{
		Debug.Log("ChartboostInterstitial DidDismissInterstitial");
	}
	

	private void DidDisplayInterstitial(CBLocation location)
	{
		Debug.Log("ChartboostInterstitial Display");
		if ( Display != null )
		{
			Display( this, System.EventArgs.Empty );
		}
	}

	private void DidCloseInterstitial(CBLocation location)
	{
		Debug.Log("ChartboostInterstitial Close");
		if ( Close != null )
		{
			Close( this, System.EventArgs.Empty );
		}
	}
}
