/*
 * Wraps the Vungle plugin. Start initializes it with per-platform ids. Show requests playback and
 * reports the show at once, without waiting for a callback. The viewed event becomes a finished
 * flag that is true only when the watched time reached the ad's duration.
 */
using System;
using UnityEngine;
using UniRx;

public class VungleAd : MonoBehaviour
{
	[SerializeField]
	string android;
	[SerializeField]
	string ios;

	Subject<Unit> show;
	Subject<bool> finished;

	void Start ()
	{
		Vungle.init (android, ios);
		Vungle.onAdViewedEvent += OnAdViewed;
	}

	void OnDestroy ()
	{
		Vungle.onAdViewedEvent -= OnAdViewed;
	}

	void OnAdViewed (double watched, double duration)
	{
		OnFinished(watched >= duration);
	}

	public bool IsValid ()
	{
		return Vungle.isAdvertAvailable ();
	}

	public void Show ()
	{
		Vungle.playAd (false, string.Empty, 6);
		OnShow ();
	}

	void OnFinished (bool completed)
	{
		if (finished != null) {
			finished.OnNext (completed);
		}
	}

	public IObservable<bool> FinishedAsObservable ()
	{
		return finished = finished ?? new Subject<bool> ();
	}

	void OnShow ()
	{
		if (show != null) {
			show.OnNext (Unit.Default);
		}
	}

	public IObservable<Unit> ShowAsObservable ()
	{
		return show = show ?? new Subject<Unit> ();
	}
}
