/*
 * Shows the current round as four digit labels and updates them from the round's reactive
 * property. Init must be called to attach the model, and the subscription lasts as long as this
 * GameObject.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class StageNumberView : MonoBehaviour
{
    public Text digit_1000, digit_100, digit_10, digit_1;
    //==============================================================================
    void Start()
    {
    }
    //==============================================================================
    public void Init(GameModel gameModel)
    {
        GameModel = gameModel;
        ShowStageNumber();
    }
    //==============================================================================
    void ShowStageNumber() {
        // The upper digits start at "0" and are written only once the round is large enough, which
        // gives leading zeros: round 245 shows 0, 2, 4, 5.
        digit_1000.text = "0";
        digit_100.text = "0";
        digit_10.text = "0";

        GameModel.MainBattleCamp.Progress.Round.Subscribe(round => {
            if(round >= 1000) {
                // Values of 10000 or more put every digit from the ten-thousands up into this
                // label.
                digit_1000.text = (round / 1000).ToString();
            }
            if(round >= 100) {
                digit_100.text = ((round % 1000) / 100).ToString();
            }
            if(round >= 10) {
                digit_10.text = ((round % 100) / 10).ToString();
            }
            digit_1.text = (round % 10).ToString();
        }).AddTo(this);
    }
     //==============================================================================
    public GameModel GameModel { get; private set; }
}
