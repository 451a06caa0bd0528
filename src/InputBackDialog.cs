/*
 * Builds the localized confirmation dialog and quits the application if the user confirms. OK
 * records the choice and closes, Cancel closes with a sound, and the closed handler checks the
 * choice before destroying the object.
 */
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using System;

public class InputBackDialog : CommonDialog {

	public void Init()
	{
		// ローカライズ
		string caption = Localization.Current.Get("dialog.confirmation.title");
		string description = Localization.Current.Get("dialog.confirmation.description");
		string okTitle = Localization.Current.Get("dialog.confirmation.ok");
		string cancelTitle = Localization.Current.Get("dialog.confirmation.cancel");
		Initialize(caption, description, okTitle, cancelTitle);

		// Captured by the handlers below; it carries the OK choice from the OK handler to the
		// closed handler.
		bool isOk = false;

		//そのままだと画面が妙なので、scaleを１にもどしちゃる
		this.transform.localScale = Vector3.one;
		//Rectがあまりに大きいため、Anchorを固定
		this.GetComponent<RectTransform>().anchorMax = Vector2.one;
		// Stretching the anchors over the whole parent and zeroing position and size makes the
		// rect fill its parent exactly.
		this.GetComponent<RectTransform>().anchorMin = Vector2.zero;

		this.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		this.GetComponent<RectTransform>().sizeDelta = Vector2.zero;

		//ボタンごとの挙動
		OkAsObservable ().Subscribe(_ => {
			Debug.Log ("ok");
			isOk = true;
			this.Close ();
		}).AddTo (this);

		CancelAsObservable ().Subscribe(_ => {
			Debug.Log ("cancle");
			this.Close ();
			SoundContainer.Instance.GetEventEffect ("button_common");
		}).AddTo (this);

		//消える時の挙動
		ClosedAsObservable().Subscribe(_ => {
			if(isOk){
				Application.Quit();
				Debug.Log("closed");
			}

			Destroy (this.gameObject);
		}).AddTo (this);

		// Show runs only after every handler is subscribed.
		Show ();
	}
        

}
