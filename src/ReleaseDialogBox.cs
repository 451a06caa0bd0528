using UnityEngine.UI;
using UniRx;

/// <summary>
/// Rebirth skill dialog (dialog_release): shows the mana a rebirth gives now (stage, total level,
/// ability, total). The button stores that mana and starts the rebirth behind the transition
/// overlay. Needs two text boxes.
/// </summary>
public class ReleaseDialogBox : DialogBox
{
    public Button clickButton;

    public void Init(SkillModel skillModel)
    {
        var reward = GameModel.Current.RebirthRewardService;
        LoadSprite("playerScreen");
        iCon.sprite = IconSprite[skillModel.SkillType.Icon];
        textBox[0].title.text = skillModel.SkillType.GetName();
        textBox[0].description.text = skillModel.SkillType.GetDescription();
        textBox[1].title.text = Localization.Current.Get("skill.common.rebirth.mana");
        textBox[1].description.text = string.Format(Localization.Current.Get("skill.common.rebirth.mana.description"),
            reward.GetStageRewardManaCount, reward.GetTotalLevelRewardManaCount, reward.GetAbilityRewardManaCount, reward.GetRebirthRewardManaCount);

        clickButton.OnClickAsObservable().Take(1).Subscribe(_ =>
        {
            SoundContainer.Instance.GetEventEffect("button_common");
            reward.SetRebirthRewardMana();
            EventCameraPresenter.Current.skillEventContainer.SkillEventRebirthStart(() => skillModel.Skill.Activate());
            Destroy(this.gameObject);
        }).AddTo(this);
    }
}
