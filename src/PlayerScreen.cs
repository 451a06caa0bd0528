/*
 * Builds a scrolling list on Start with one row per skill type, cloned from a template UIItemBox
 * and driven by reactive streams from GameModel. The "skill_00" row is the tap-damage skill: it
 * has a single level-up button and +10 and +100 buttons, keeps the first hero's level equal to its
 * own, and refreshes the tap damage text after each purchase. Other rows start locked until their
 * unlock condition fires, then offer a one-time purchase, and afterwards show level-up or, for
 * "skill_07", a release dialog. Whether a button is enabled comes from dry-run Buy calls that are
 * repeated when the gold wallet emits.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ScottGarland;
using UniRx;

public class PlayerScreen : ScreenModelBase
{

    /// <summary>
    /// Parent transform for every cloned row; clones keep its layout because SetParent is called
    /// with worldPositionStays false.
    /// </summary>
    public GameObject scrollContent;
    public Button closeButton;
    /// <summary>
    /// Template row: cloned once per skill type in CreateSkillType, then destroyed at the end of
    /// Start, so nothing may clone it afterwards.
    /// </summary>
    public UIItemBox uiItemBox;
    public Text tapDamageData;
    public Text tapDamageLocaliza;
    public Text goldText;
    /// <summary>
    /// Set at the start of Start, before any row is built, because every purchase, dry run and the
    /// gold label read it.
    /// </summary>
    private Wallet<Gold> goldWallet;

    /// <summary>
    /// Left empty because each row updates itself through its own subscriptions.
    /// </summary>
    public override void Refresh()
    {
    }

    void Start()
    {
        // Must come first: the row callbacks and InitScreenTab below all use goldWallet.
        goldWallet = this.GameModel.MoneyInventory.GoldWallet;
        closeButton.onClick.AsObservable().Subscribe(_ =>
        {
            HideModel(true, true);
        }).AddTo(this);

        // First() throws on an empty hero inventory, so Start needs at least one hero; only this
        // first hero is tied to the tap skill's level.
        HeroModel mainHero = GameModel.HeroInventory.Items.First();
        this.GameModel.SkillInventory.SkillTypeContainer.All.ForEach(skillType =>
        {
            var item = CreateSkillType(skillType);
            // Returns the first inventory model whose SkillType equals this type, or null when
            // there is none.
            SkillModel skillModel = GetSkillModel(skillType);
            item.idText.text = ButtonContainerLocalization.GetName(skillType);
            // Only the skill_00 row keeps this +10/+100 component; on every other row the
            // component and both of its buttons are destroyed at once.
            ButtonFirestLevelUp firestlvupButton = item.clickButton.GetComponent<ButtonFirestLevelUp>();
            if (skillType.Id != "skill_00" && firestlvupButton != null)
            {
                firestlvupButton.ButtonAction = false;
                Destroy(firestlvupButton.levelToTen.gameObject);
                Destroy(firestlvupButton.levelToHundred.gameObject);
                Destroy(firestlvupButton);
            }
            // Runs for each level value the model pushes and keeps the row's level label in step
            // with it.
            skillModel.Level.Subscribe(lv =>
            {
                item.level.text = "LV." + lv;
                if (skillType.Id == "skill_00")
                {
                    // Once the tap skill is at max level, the +10/+100 controls are torn down for
                    // good; the null check guards against doing this twice.
                    if (skillModel.MaxLevel.Value)
                    {
                        if (firestlvupButton != null)
                        {
                            firestlvupButton.ButtonAction = false;
                            Destroy(firestlvupButton.levelToTen.gameObject);
                            Destroy(firestlvupButton.levelToHundred.gameObject);
                            Destroy(firestlvupButton);
                        }
                    }
                    else
                    {
                        // Example: at level 95 with MaxLevel 100, 95+10 = 105 is over the cap, so
                        // the +10 button is hidden; 195 also hides +100. At level 50 with cap 200,
                        // both buttons stay, with costs for levels 51–60 and 51–150.
                        int levelToNumber = lv + 10;
                        if (levelToNumber > skillModel.SkillType.MaxLevel)
                        {
                            if (firestlvupButton.levelToTen.showButton)
                            {
                                firestlvupButton.levelToTen.showButton = false;
                            }
                        }
                        else
                        {
                            // The cost is computed over the range from the next level to the
                            // target level and stored on the button, where the click handler reads
                            // it.
                            firestlvupButton.levelToTen.BigIntCost.Value = CalculatorContainer.HeroToLevelCost(skillModel.SkillType.Cost1, lv + 1, lv + 10);
                        }
                        levelToNumber = lv + 100;
                        if (levelToNumber > skillModel.SkillType.MaxLevel)
                        {
                            if (firestlvupButton.levelToHundred.showButton)
                            {
                                firestlvupButton.levelToHundred.showButton = false;
                            }
                        }
                        else
                        {
                            firestlvupButton.levelToHundred.BigIntCost.Value = CalculatorContainer.HeroToLevelCost(skillModel.SkillType.Cost1, lv + 1, lv + 100);
                        }
                    }
                    // Keeps the first hero's level equal to the tap skill's level on every change.
                    mainHero.Level.Value = lv;
                }
            }).AddTo(item);
            // bodyButton opens the skill detail dialog; clickButton, wired below, is the one that
            // buys.
            CreateDialogSetting(skillModel, item.bodyButton);
            if (skillType.Id == "skill_07")
            {
                item.coinImage.SetActive(false);
            }
            // Per-row bag for the subscriptions that end at purchase, at max level or at rebirth:
            // the unlock watch, the buy-new handlers and the tap-skill handlers.
            var disposable = new CompositeDisposable();
            this.GameModel.rebirthActive.Subscribe(active =>
            {
                if (active)
                {
                    // On rebirth the row's pending subscriptions are released and the whole screen
                    // object is destroyed.
                    disposable.Dispose();
                    Destroy(this.gameObject);
                }
            }).AddTo(item);

            // The tap skill takes its own path and returns early, so it never subscribes to
            // IsBuyCompleted below.
            if (skillModel.SkillType.Id == "skill_00")
            {
                // The tap row's icon is set to white at once; other rows get white only after they
                // are bought.
                item.iconImage.color = Color.white;
                firestlvupButton.levelToTen.onDown.AsObservable().Subscribe(_ =>
                {
                    // Buys up to ten levels at the cost stored by the level subscription. The
                    // result is not checked, so the labels and the dry-run state refresh either
                    // way.
                    skillModel.LevelUpAsBuyableToNum(skillModel.Level.Value + 10, firestlvupButton.levelToTen.BigIntCost.Value).Buy(goldWallet, false);
                    firestlvupButton.closeSecondCountTimer = 0;
                    item.costText.text = NumberDigitsController.GainShowNumbers(skillModel.Cost);
                    // A dry run (true) only tests whether the next level is affordable.
                    item.clickButton.interactable = skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful;
                    tapDamageData.text = NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
                    item.dps.text = "DMG:" + NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
                }).AddTo(firestlvupButton.levelToTen);
                // Same as the +10 handler, with a 100-level step and its own stored cost.
                firestlvupButton.levelToHundred.onDown.AsObservable().Subscribe(_ =>
                {
                    skillModel.LevelUpAsBuyableToNum(skillModel.Level.Value + 100, firestlvupButton.levelToHundred.BigIntCost.Value).Buy(goldWallet, false);
                    firestlvupButton.closeSecondCountTimer = 0;
                    item.costText.text = NumberDigitsController.GainShowNumbers(skillModel.Cost);
                    item.clickButton.interactable = skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful;
                    tapDamageData.text = NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
                    item.dps.text = "DMG:" + NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
                }).AddTo(firestlvupButton.levelToHundred);
                // Passing the row's disposable lets reaching max level drop the tap skill's button
                // handlers together.
                TapSkillBoundToHeroLevelUp(skillModel, item, disposable);
                return;
            }

            // Only rows other than the tap skill reach this point; the subscription lives as long
            // as the row.
            skillModel.IsBuyCompleted.Subscribe(buy =>
            {
                if (buy)
                {
                    item.iconImage.color = Color.white;
                    if (skillModel.SkillType.Id == "skill_07")
                    {
                        // A bought skill_07 opens a release dialog instead of levelling, so its
                        // damage text is hidden and its button stays enabled.
                        item.description.text = Localization.Current.Get("skill.common.release.description");
                        item.clickButton.interactable = true;
                        item.dps.gameObject.SetActive(false);
                        InitRebirthSkill(skillModel, item);
                    }
                    else
                    {
                        InitItemButtonLevelUp(skillModel, item);
                        MoneyCheckCanLevelUp(skillModel, item);
                    }
                    // Drops the unlock and buy-new subscriptions once bought; the level-up
                    // handlers were added to item, so they survive.
                    disposable.Dispose();
                }
                else
                {
                    // Locked state: the button stays disabled and shows level 1, the unlock text
                    // and the purchase cost.
                    item.clickButton.interactable = false;
                    item.level.text = "LV.1";
                    item.dps.text = ButtonContainerLocalization.GetUnlock(skillModel.SkillType);
                    item.costText.text = NumberDigitsController.GainShowNumbers(skillModel.Cost);
                    item.description.text = Localization.Current.Get("skill.common.unreleased.description");
                    // When the unlock condition is fulfilled, the existing model is registered as
                    // buyable through AddAsBuyable.
                    skillType.UnlockCondition.Fulfilled().Subscribe(_ =>
                    {
                        item.description.text = Localization.Current.Get("skill.common.release.description");
                        var newModel = GameModel.SkillInventory.AddAsBuyable(() =>
                        {
                            return skillModel;
                        });
                        if (skillModel.SkillType.Id == "skill_07")
                        {
                            // skill_07 is bought right away on unlock, with no button press; the
                            // result is not checked.
                            newModel.Buy(goldWallet, false);
                        }
                        else
                        {
                            // The badge stays on while an unlocked skill waits to be bought and is
                            // cleared in InitItemButtonBuyNewModel.
                            ShowBadge(true);
                            // Both subscriptions join the row's disposable, so they stop once the
                            // purchase sets IsBuyCompleted to true.
                            MoneyCheckCanBuyNewModel(newModel, item)
                            .AddTo(disposable);
                            InitItemButtonBuyNewModel(skillModel, () =>
                            {
                                newModel.Buy(goldWallet, false);
                            }, item)
                            .AddTo(disposable);
                        }
                    }).AddTo(disposable);
                }
            }).AddTo(item);

        });

        InitScreenTab();
        // The template is destroyed only after every row has been cloned from it.
        Destroy(uiItemBox.gameObject);
        // The screen builds its rows and then starts hidden; the close button hides it the same
        // way.
        HideModel(true, false);
    }

    /// <summary>
    /// Clones the template under scrollContent and picks the icon by the skill type's Icon key.
    /// </summary>
    private UIItemBox CreateSkillType(SkillType skillType)
    {
        UIItemBox item = Instantiate(uiItemBox);
        item.transform.SetParent(scrollContent.transform, false);
        item.IconSprite = ScreenSprite[skillType.Icon];
        return item;
    }

    /// <summary>
    /// Tapダメージスキルに関するレベルアップ処理
    /// </summary>
    /// <param name="skillModel"></param>
    /// <param name="item"></param>
    /// <param name="disposable"></param>
    private void TapSkillBoundToHeroLevelUp(SkillModel skillModel, UIItemBox item, CompositeDisposable disposable)
    {
        // Sets both damage labels once before any subscription fires.
        tapDamageData.text = NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
        item.dps.text = "DMG:" + NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
        // At max level the description, button and cost label are finalized, and disposing the
        // shared bag also ends this subscription, the click handler and the wallet check.
        skillModel.MaxLevel.Subscribe(max =>
        {
            if (max)
            {
                item.description.text = Localization.Current.Get("skill.common.level.max");
                item.clickButton.interactable = false;
                item.costText.gameObject.SetActive(false);
                disposable.Dispose();
            }
            else
            {
                item.description.text = Localization.Current.Get("skill.common.up.description");
            }
        }).AddTo(disposable);
        // Initial dry run; true tests the purchase without spending gold.
        item.clickButton.interactable = skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful;
        item.costText.text = NumberDigitsController.GainShowNumbers(skillModel.Cost);
        IReadOnlyReactiveProperty<BigInteger> tapDamage = this.GameModel.TapDamageService.TapDamage;
        // Tap-ability changes refresh both damage labels; bound to the row rather than the bag, so
        // this keeps working after max level.
        this.GameModel.AbilityLogicService.TapAbilityAsObservableToMerge().Subscribe(_ =>
        {
            tapDamageData.text = NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
            item.dps.text = "DMG:" + NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
        }).AddTo(item);
        item.clickButton.OnClickAsObservable().Subscribe(_ =>
        {
            // The false flag commits the purchase; the true flag is the dry-run check used to
            // enable the button.
            skillModel.LevelUpAsBuyable().Buy(goldWallet, false);
            item.costText.text = NumberDigitsController.GainShowNumbers(skillModel.Cost);
            item.clickButton.interactable = skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful;
            tapDamageData.text = NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
            item.dps.text = "DMG:" + NumberDigitsController.GainShowNumbers(this.GameModel.MainTapAttacker.TapDamage);
            SoundContainer.Instance.GetEventEffect("button_purchase");
        }).AddTo(disposable);
        // Re-runs the dry run each time the wallet emits, so the button follows the current gold.
        goldWallet.Subscribe(gold =>
        {
            item.clickButton.interactable = skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful;
        }).AddTo(disposable);
    }

    /// <summary>
    /// Sets up a bought skill's level-up row; skill_00 shows damage, any other skill shows its
    /// activation description.
    /// </summary>
    private void InitItemButtonLevelUp(SkillModel skillModel, UIItemBox item)
    {
        item.description.text = Localization.Current.Get("skill.common.up.description");
        if (skillModel.SkillType.Id == "skill_00")
        {
            item.dps.text = "DMG:" + NumberDigitsController.GainShowNumbers(skillModel.Damage);
        }
        else
        {
            item.dps.text = skillModel.Skill.GetActivateDescription(true);
        }
        item.costText.text = NumberDigitsController.GainShowNumbers(skillModel.Cost);
        item.clickButton.interactable = skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful;
        // Each click commits one level, then refreshes the labels and re-tests the next level with
        // a dry run.
        item.clickButton.OnClickAsObservable().Subscribe(_ =>
        {
            skillModel.LevelUpAsBuyable().Buy(goldWallet, false);
            if (skillModel.SkillType.Id == "skill_00")
            {
                item.dps.text = "DMG:" + NumberDigitsController.GainShowNumbers(skillModel.Damage);
            }
            else
            {
                item.dps.text = skillModel.Skill.GetActivateDescription(true);
            }
            item.costText.text = NumberDigitsController.GainShowNumbers(skillModel.Cost);
            item.clickButton.interactable = skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful;
            SoundContainer.Instance.GetEventEffect("button_purchase");
        }).AddTo(item);
    }

    /// <summary>
    /// Called right after InitItemButtonLevelUp so the button also follows gold changes; lifetime
    /// is tied to the row.
    /// </summary>
    private void MoneyCheckCanLevelUp(SkillModel skillModel, UIItemBox item)
    {
        goldWallet.Subscribe(gold =>
        {
            item.clickButton.interactable = skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful;
        }).AddTo(item);
    }

    /// <summary>
    /// Returns the subscription rather than binding it to the row, so the caller can drop it after
    /// the purchase.
    /// </summary>
    IDisposable MoneyCheckCanBuyNewModel(IBuyable<Gold> newModel, UIItemBox item)
    {
        var disposable = goldWallet.Subscribe(gold =>
        {
            bool isSuccess = newModel.Buy(goldWallet, true).IsSuccessful;
            item.clickButton.interactable = isSuccess;
        });
        return disposable;
    }

    private IDisposable InitItemButtonBuyNewModel(SkillModel skillModel, Action buyTotake, UIItemBox item)
    {
        // Take(1) accepts a single click; after it the badge is hidden and the skill bar is
        // refreshed for this skill type.
        var disposable = item.clickButton.OnClickAsObservable().Take(1).Subscribe(_ =>
        {
            SoundContainer.Instance.GetEventEffect("button_purchase");
            buyTotake();
            UICurrentDialogState.Current.RefreshSkillBar(skillModel.SkillType, false);
            ShowBadge(false);
        });
        return disposable;
    }

    /// <summary>
    /// 転生スキルの場合に使われるUIの初期化
    /// </summary>
    /// <param name="skillModel"></param>
    /// <param name="item"></param>
    private void InitRebirthSkill(SkillModel skillModel, UIItemBox item)
    {
        // The container is read once at setup; each click opens the release dialog for this skill.
        var dialogViewContainer = EventCameraPresenter.Current.dialogViewContainer;
        item.clickButton.OnClickAsObservable().Subscribe(_ =>
        {
            SoundContainer.Instance.GetEventEffect("button_purchase");
            dialogViewContainer.CreateReleaseDialog(skillModel);
        }).AddTo(item);
    }

    private SkillModel GetSkillModel(SkillType skillType)
    {
        SkillModel skillModel = this.GameModel.SkillInventory.Items.FirstOrDefault(x => x.SkillType == skillType);
        return skillModel;
    }


    /// <summary>
    /// Each press of the given button opens the player skill dialog; the subscription ends with the
    /// button.
    /// </summary>
    public void CreateDialogSetting(SkillModel skillModel, Button button)
    {
        var dialogContainer = EventCameraPresenter.Current.dialogViewContainer;
        button.onClick.AsObservable().Subscribe(_ =>
        {
            dialogContainer.CreatePlayerSkillDialog(skillModel);
        }).AddTo(button);
    }

    /// <summary>
    /// Sets the tap damage caption and rewrites the gold label on every wallet emission for the
    /// life of the screen.
    /// </summary>
    private void InitScreenTab()
    {
        tapDamageLocaliza.text = Localization.Current.Get("battle.tapDps");
        this.goldWallet.Subscribe(_ =>
        {
            goldText.text = goldWallet.ToString();
        }).AddTo(this);
    }
}
