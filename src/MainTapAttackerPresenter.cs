/*
 * Counts taps and critical hits from the main tap attacker. On a critical it shakes every child of
 * the battle camera for four frames and plays a pooled sound. Child positions are captured once
 * and restored after each shake.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using UniRx;

public class MainTapAttackerPresenter : GameModelPresenterBase {
	//  クリティカルエフェクト
	GameObject criticalSound;
	/// <summary>
	/// Original local positions of the battle camera's children, filled on the first shake only;
	/// children added later are not shaken.
	/// </summary>
	Dictionary<Transform,Vector3> posSaveDict = new Dictionary<Transform, Vector3>();
	
	protected override void Awake() {
		gameModel = GameModel.Current;
		base.Awake ();

		criticalSound = SoundContainer.Instance.GetHitEffect("tap_critical");
	}
	
	protected override void OnLoaded () {
		gameModel.MainTapAttacker.Attacked().Subscribe (e=> {
			gameModel.Statistics.TapCount.Value ++;

			if (e.IsCriticalHit) {
				gameModel.Statistics.CriticalHitCount.Value ++;
				// クリティカルエフェクト発動
				CriticalEffect();
			}
		}).AddTo (this);
	}

	// クリティカルエフェクト
	void CriticalEffect(){
		// Restores positions before restarting, so an interrupted shake does not leave children
		// offset.
		ResetPosition ();

		// Stopping by name affects only coroutines started by name, as this one is.
		StopCoroutine("CriticalEffectCoroutine");
		StartCoroutine ("CriticalEffectCoroutine");

		PathologicalGames.PoolManager.Pools["Se"].Spawn(criticalSound.GetComponent<AudioSource>());
	}

	IEnumerator CriticalEffectCoroutine(){
		GetPosition ();
		int count = 0;

		while ( count < 4) {
			// The integer overload gives whole-number offsets from -20 to 19, and all children
			// share them within a frame.
			float posX = UnityEngine.Random.Range (-20, 20);
			float posY = UnityEngine.Random.Range (-20, 20);

			foreach(KeyValuePair<Transform,Vector3> one in posSaveDict){
				one.Key.transform.localPosition = one.Value + new Vector3 (posX, posY, 0);
			}

			yield return null;
			count ++;
		}

		ResetPosition ();
	}

	void GetPosition(){
		if( posSaveDict.Count == 0 ){
			for(int i = 0; i < BattleCameraPresenter.Current.transform.childCount; i++) {
				Transform child = BattleCameraPresenter.Current.transform.GetChild(i);

				posSaveDict.Add(child, child.localPosition);
			}
		}
	}

	void ResetPosition(){
		foreach(KeyValuePair<Transform,Vector3> one in posSaveDict){
			one.Key.localPosition = one.Value;
		}
	}
   	
}
