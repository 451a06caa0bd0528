/*
 * Shows an ad offer dialog for one reward item. Init stores the item, takes the ad sprite set from
 * the shared sprite container and calls Refresh. Refresh sets the icon and wires the close and
 * click buttons to the supplies spawn controller found in the scene. It then fills the description
 * by formatting a localized template with values chosen by the item's id.
 */
using UnityEngine;
using UnityEngine.UI;
using Controller;
using UniRx;
using ScottGarland;

public class AdRewardDialogBox : DialogBox
{
    public Button clickButton;
    RewardItem rewardItem;

    public void Init(RewardItem rewardItem)
    {
        this.rewardItem = rewardItem;
        // The sprite set must be assigned before Refresh, because Refresh looks up the icon key in
        // it.
        IconSprite = SpriteContainerBox.Current.AdImageSprite;
        Refresh();
    }

    private void Refresh()
    {
        // The key is the prefix plus the item id, so id "gold" gives the key "ad_icon_gold".
        iCon.sprite = IconSprite["ad_icon_" + rewardItem.Id];

        // Finds the spawned controller by its instance name; both button handlers below forward to
        // it.
        GameObject suppliesObject = GameObject.Find("SuppliesSpawnController(Clone)");
        SuppliesSpawnController suppliesSpawnController = suppliesObject.GetComponent<SuppliesSpawnController>();

        closeButton.onClick.AsObservable().Subscribe(_ =>
        {
            suppliesSpawnController.RemoveDialog();
        }).AddTo(this);

        clickButton.onClick.AsObservable().Subscribe(_ =>
        {
            suppliesSpawnController.LookAd();
        }).AddTo(this);
            
        string description = ButtonContainerLocalization.GetAdRewardDescription(rewardItem);

        // 広告ごとに説明文を変化させる
        if (rewardItem.Id.IndexOf("gold") != -1)
        {
            // Any id that contains "gold" shows a gold amount: the stage base gold for the current
            // enemy's max HP and round, times 50, formatted into the template's first slot.
            MainBattleCamp mainBattleCamp = GameModel.Current.MainBattleCamp;

            BigInteger maxHp = mainBattleCamp.CurrentEnemyType.Value.MaxHP;
            BigInteger gold = CalculatorContainer.StageBaseGold(maxHp, mainBattleCamp.Progress.Round.Value);

            textBox[0].description.text = string.Format(description, NumberDigitsController.GainShowNumbers(gold * 50));
        }
        else if (rewardItem.Id == "SkillFelicelaStella")
        {
            // This template takes two values: the skill time in slot 0 and the formatted gold in
            // slot 1.
            BigInteger gold = SetFeliceLaStellaGold();

            textBox[0].description.text = string.Format(description, rewardItem.SkillTime, NumberDigitsController.GainShowNumbers(gold));
        }
        else
        {
            // Every other id only fills in the skill time.
            textBox[0].description.text = string.Format(description, rewardItem.SkillTime);
        }
    }

    /// <summary>
    /// フェリチアラテラの時のみゴールドを生成する処理
    /// </summary>
    private BigInteger SetFeliceLaStellaGold()
    {
        // Computes mob gold for the current round using both gold ratio multipliers, then scales
        // it by the skill's Ratio read as a percent; a Ratio of 150 multiplies by 1.5.
        GameModel gameModel = GameModel.Current;
        SkillModel skillModel = gameModel.SkillCooldownService.GetFeliceLaStella();

        int round = gameModel.MainBattleCamp.Progress.Round.Value;

        double mgRatioMul = AbilityIncreaseMonsterGoldRatio.GetMonsterGoldRatioMultiplier(gameModel);
        double cgRatioMul = AbilityCardIncreaseMonsterGoldRatio.GetCardMonsterGoldRatioMultiplier(gameModel);
        return CalculatorContainer.MobGold(round, mgRatioMul, cgRatioMul).Multiply(skillModel.Ratio * 0.01);
    }
}
