/*
 * Shows the gold earned while away and credits it when the button is clicked. A static counter
 * allows only one such dialog at a time, and ClickAsObservable lets callers react to the click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using ScottGarland;

public class GoldWhenResumeDialog : MonoBehaviour {

    public Button clickButton;
    public Text goldText;

    /// <summary>
    /// Shared by all instances: it is nonzero while a dialog is open, so a second Init destroys its
    /// own object and returns.
    /// </summary>
    static int countNum = 0;

    Subject<Unit> click;

    public void Init(BigInteger value)
    {
        if (countNum > 0)
        {
            Destroy(this.gameObject);
            return;
        }
        countNum++;

        goldText.text = NumberDigitsController.GainShowNumbers(value);

        GameModel gameModel = GameModel.Current;

        clickButton.OnClickAsObservable().Subscribe(_ => 
        {
            // The counter is reset before destroying the dialog so a later resume can show a new
            // one; the same click adds the gold and clears the resume count.
            countNum = 0;
            OnClick();
            gameModel.MoneyInventory.GoldWallet.Add(value);         
            gameModel.Statistics.GoldWhenResumeCount.Value = 0;
            SoundContainer.Instance.GetEventEffect("button_common");
            Destroy(this.gameObject);
        }).AddTo(this);
    }

    private void OnClick()
    {
        if(click != null)
        {
            click.OnNext(Unit.Default);
        }
    }

    public IObservable<Unit> ClickAsObservable()
    {
        // The subject is created lazily, so if nothing subscribed before the click, OnClick sends
        // nothing.
        return click ?? (click = new Subject<Unit>());
    }
}
