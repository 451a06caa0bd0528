/*
 * Builds the missions screen in Start: one group per achievement box, each showing only its first
 * achievement not yet completed, with that achievement's diamond reward and a claim button. The
 * button stays disabled until the condition is fulfilled and a dry run of completion succeeds.
 * When the achievement then reports completed, the group is rebuilt in place. The diamond label
 * follows the wallet, and Start ends by hiding the screen without sound.
 */
using ScottGarland;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AchievementScreen : ScreenModelBase
{
    public GameObject scrollContent;
    public Button closeButton;

    public GameObject achievementTypeBox;
    public UIItemBox uiItemBox;
    public Text diamondText;
    public Text missionLocaliza;

    public override void Refresh()
    {
    }

    private void Start()
    {
        closeButton.onClick.AsObservable().Subscribe(_ =>
        {
            HideModel(true);
        }).AddTo(this);

        achievementTypeBox.SetActive(false);
        uiItemBox.gameObject.SetActive(false);

        GameModel.AchievementInventory.AchievementTypeContainer.Box.ForEach(achievementBox =>
        {
            CreateAhievement(achievementBox);
        });

        InitScreenTab();

        HideModel(true, false);
    }

    /// <summary>
    /// With existenceTypeBox given, rebuilds that group instead of making a new one. Achievements
    /// are walked in box order and skipped once a row exists, so a group holds at most one row; a
    /// group left without a row is destroyed.
    /// </summary>
    void CreateAhievement(AchievementBox achievementBox, GameObject existenceTypeBox = null)
    {
        GameObject typeBox = existenceTypeBox;
        if (typeBox == null)
        {
            typeBox = CreateAchievementTypeBox();
        }

        UIItemBox itemBox = null;

        achievementBox.All.ForEach(achievementType =>
        {
            if (itemBox != null)
            {
                return;
            }

            AchievementModel achievement = GameModel.AchievementInventory.Items.First(x => x.AchievementType == achievementType);

            if (achievement != null)
            {
                // These subscriptions last as long as the group object.
                achievement.IsCompleted.Subscribe(completed =>
                {
                    if (completed)
                    {
                        // Only the achievement that owns the row reacts: the group is rebuilt
                        // first, then the old row is destroyed. Trace: with A and B in a box and A
                        // completed, the rebuild skips A and gives B a row. Once B also completes,
                        // the rebuild makes no row and destroys the whole group.
                        if (itemBox != null)
                        {
                            Debug.Log("destroy itemBox:" + achievement.AchievementType.Id);
                            AddNewAchievementItem(achievementBox.Id, typeBox);
                            Destroy(itemBox.gameObject);
                        }
                    }
                    else
                    {
                        if (typeBox != null)
                        {
                            Debug.Log("create itemBox:" + achievement.AchievementType.Id);
                            Debug.Log("AchievementScreen RevealAchievement GoogleId " + achievement.AchievementType.GoogleId);
                            // The achievement is revealed on the online service when its row is
                            // created.
                            GooglePlayManager.Instance.RevealAchievement(achievement.AchievementType.GoogleId);

                            itemBox = CreateAchievementTypeItem(typeBox, achievement, achievementBox.Id);
                            // The reward must be a RewardDiamonds, or this cast throws.
                            itemBox.costText.text = ((RewardDiamonds)achievement.AchievementType.Reward).Diamonds.Value.ToString();
                            itemBox.lvUpLocaliza.text = Localization.Current.Get("misstion.common.reward");
                            // A claim clears the badge, plays the purchase sound, completes the
                            // achievement with Run(false) and unlocks it on the online service.
                            itemBox.clickButton.onClick.AsObservable().Subscribe(_ =>
                            {
                                ShowBadge(false);
                                SoundContainer.Instance.GetEventEffect("button_purchase");
                                achievement.CompleteAsDryRunnable().Run(false);
                                Debug.Log("AchievementScreen UnlockAchievement GoogleId " + achievement.AchievementType.GoogleId);
                                GooglePlayManager.Instance.UnlockAchievement(achievement.AchievementType.GoogleId);

                            }).AddTo(itemBox);

                            // Stays disabled until the fulfilled handler below sets it from the
                            // dry-run result.
                            itemBox.clickButton.interactable = false;

                            achievement.AchievementType.Condition.Fulfilled().Subscribe(_ =>
                            {
                                ShowBadge(true);
                                itemBox.lvUpLocaliza.text = Localization.Current.Get("misstion.common.receive");
                                itemBox.clickButton.GetComponent<Image>().sprite = ScreenSprite["menu_page_mission_ber_reward_receive_off"];
                                // Run(true) is used here only for its IsSuccessful result.
                                itemBox.clickButton.interactable = achievement.CompleteAsDryRunnable().Run(true).IsSuccessful;
                            }).AddTo(itemBox);
                        }
                    }

                }).AddTo(typeBox);
            }
        });

        if (itemBox == null)
        {
            Destroy(typeBox);
        }
    }

    GameObject CreateAchievementTypeBox()
    {
        GameObject typeBox = Instantiate(achievementTypeBox);
        typeBox.SetActive(true);
        typeBox.transform.SetParent(scrollContent.transform, false);
        return typeBox;
    }

    UIItemBox CreateAchievementTypeItem(GameObject typeBox, AchievementModel model, string missionType)
    {
        UIItemBox item = Instantiate(uiItemBox);
        item.gameObject.SetActive(true);
        item.transform.SetParent(typeBox.transform, false);
        item.GetComponent<UIItemBox>().SelectMissionMessage(model, missionType);
        return item;
    }

    void AddNewAchievementItem(string boxId, GameObject typeBox)
    {
        // Looks the box up again by id and rebuilds it into the existing group.
        AchievementBox achievementBox = GameModel.AchievementInventory.AchievementTypeContainer.GetBox(boxId);

        CreateAhievement(achievementBox, typeBox);
    }

    void InitScreenTab()
    {
        missionLocaliza.text = Localization.Current.Get("misstion.title");

        GameModel.MoneyInventory.DiamondWallet.Subscribe(value =>
        {
            diamondText.text = NumberDigitsController.GainShowNumbers(value);
        }).AddTo(this);
    }
}
