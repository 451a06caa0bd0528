using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// 柔軟性のあるダイアログボックス
/// </summary>
public class NormalDialog : MonoBehaviour {

    /// <summary>
    /// アイコン
    /// </summary>
    public Image icon;

    /// <summary>
    /// ダイアログ名
    /// </summary>
    public Text name;

    /// <summary>
    /// クローズボタン
    /// </summary>
    public Button closeButton;

    // Use this for initialization
    void Start () {

		// The "card_get" sound plays when the dialog starts.
		SoundContainer.Instance.GetEventEffect ("card_get");

        closeButton.onClick.AsObservable().Subscribe(_ => {
            Destroy(this.gameObject);
        }).AddTo(this);


    }
}
