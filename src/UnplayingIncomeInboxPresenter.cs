/*
 * Each time the Autosave on the GameModel's object reports saving, this calls OnLogOut on the
 * offline-income inbox; the subscription ends with this object.
 */
using UnityEngine;
using RxGui;
using UniRx;

public class UnplayingIncomeInboxPresenter : GameModelPresenterBase {
	public Autosave autosave;

	protected override void Awake () {
		gameModel = GameModel.Current;
		base.Awake ();		
	}
	
	protected override void OnLoaded () {		
		autosave = gameModel.GetComponent<Autosave> ();
		autosave.Saving().Subscribe (_ => {
			gameModel.UnplayingIncomeInbox.OnLogOut();
		}).AddTo (this);
	}
}
