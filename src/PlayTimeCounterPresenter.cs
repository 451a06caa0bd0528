/*
 * Adds frame time to the PlayTime statistic in whole seconds while the presenter lives, and adds
 * the leftover fraction when the coroutine is disposed.
 */
using UnityEngine;
using System.Collections;
using System;
using UniRx;
using RxGui;
using ObdeNex.AttributeLoader;

public class PlayTimeCounterPresenter : GameModelPresenterBase {
	protected override void Awake () {
		gameModel = GameModel.Current;
		base.Awake();
	}
	protected override void OnLoaded () {
		// ポーズしてない時間だけ時間加算
		Observable.FromCoroutine (CountPlayTime).Subscribe().AddTo(this);
	}
	
	IEnumerator CountPlayTime (CompositeDisposable disposables) {		
		// 表示フレームごとに加算
		double time = 0;
		
		// 終了時に適応
		disposables.Add (Disposable.Create (() => {
			gameModel.Statistics.PlayTime.Value += TimeSpan.FromSeconds (time);
		}));
		
		while (true) {
			yield return null;
			time += Time.deltaTime;
			
			// Adds at most one second per frame: with 0.4 s frames, time runs 0.4, 0.8, then 1.2
			// becomes 0.2 and one second is added.
			if (time >= 1.0) {
				time-=1;
				gameModel.Statistics.PlayTime.Value += TimeSpan.FromSeconds (1);
			}
		}
	}
}
