/*
 * Shows a native Android rate-us dialog at most until the player rates once for the current
 * bundleVersion, and reports the outcome through an observable. A PlayerPrefs flag keyed by
 * bundleVersion stops further prompts after a rating. The store link comes from the running
 * activity's package name, read through the Java bridge.
 */
using UnityEngine;
using System;
using UniRx;
using ObdeNex.AttributeLoader;

public class Review : MonoBehaviour
{
	const string ANDROID_STORE_URL_BASE = "market://details?id=";

	[TagComponent("Interstitial", "")]
	Ad.Interstitial interstitial;
	Subject<bool> finished;

	[HideInInspector]
	public string bundleVersion;

	string Key {
		get {
			return "ReviewRatedKey" + bundleVersion;
		}
	}

	string AndroidStoreURL {
		get {
			return ANDROID_STORE_URL_BASE + GetBundleIdentifier();
		}
	}

	string GetBundleIdentifier ()
	{
		using var androidJc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		using var androidJo = androidJc.GetStatic<AndroidJavaObject> ("currentActivity");
		return androidJo.Call<string>("getPackageName");
	}

	public void Show ()
	{
		if (PlayerPrefs.HasKey (Key)) {
			Debug.Log ("Review Already Show");
			return;
		}

		Debug.Log ("Review Show");

		var title = Localization.Current.Get("review.title");
		var message = Localization.Current.Get("review.description");
		var yes = Localization.Current.Get("review.yes");
		var no = Localization.Current.Get("review.no");
		var decline = Localization.Current.Get("review.decline");
		var popup = AndroidRateUsPopUp.Create(title, message, AndroidStoreURL, yes, no, decline);
		popup.ActionComplete += (result) => {
			Debug.Log (result);
			// Any result other than RATED leaves the key unset, so the next Show prompts again.
			if(result == AndroidDialogResult.REMIND)
			{
			}
			else if(result == AndroidDialogResult.RATED)
			{
				PlayerPrefs.SetInt(Key, 1);
				PlayerPrefs.Save();
				OnFinished(true);
			}
		};
		// Sent right after the popup is created and before any answer, so subscribers see false on
		// every showing, even one that later ends in a rating.
		OnFinished(false);
	}

	void OnFinished (bool result)
	{
		if (finished != null) {
			finished.OnNext (result);
		}
	}

	public IObservable<bool> FinishedAsObservable ()
	{
		// Created on first request; OnFinished drops events while no subject exists.
		return finished = finished ?? new Subject<bool> ();
	}
}
