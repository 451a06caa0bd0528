/*
 * Drives the battle panel. Refresh clones one skill button per skill type from a hidden template
 * and binds each button's timers, refresh effect and click to its skill model. It also keeps the
 * total, tap and team damage-per-second labels bound to the game model. Labels are localized in
 * Start, with this object as the id source under Id "battle". Button subscriptions end with their
 * button; label subscriptions end with the screen.
 */
using DG.Tweening;
using RxTween;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ScottGarland;

public class UICurrentDialogState : ScreenModelBase, IIdInfo
{
    public string Id { get; private set; }
    public static UICurrentDialogState Current { get;  private set; }

    public Text battleDpsLocalization;
    public Text battleDps;

    public Text tapDpsLocalization;
    public Text tapDps;

    public Text memberDpsLocalization;
    public Text memberDps;

    public GameObject skillContent;
    public UISkillItem uiSkillItem;

    public List<UISkillItem> skillItemList;

    public SpriteDictionary screenSprite;

    public GameObject skillRefreshEffectPrefab_0;
    public GameObject skillRefreshEffectPrefab_1;

    /// <summary>
    /// Assigns the base ScreenSprite before any Refresh, since RefreshSkillBar looks skill icons up
    /// in it.
    /// </summary>
    private void Awake()
	{
        ScreenSprite = screenSprite;
    }

    void Start()
    {
        Current = this;
        Id = "battle";
        battleDpsLocalization.text = ButtonContainerLocalization.GetBattleDps(this);

        tapDpsLocalization.text = ButtonContainerLocalization.GetTapDps(this);

        memberDpsLocalization.text = ButtonContainerLocalization.GetMemberDps(this);

        // The click handler below only starts a cut-in, so the skill is activated, with
        // Run(false), only after the cut-in finishes.
        Views.Cutin.Instance.FinishedAsObservable().Subscribe(_ =>
        {
            Views.Cutin.Instance.Skill.ActivateSkillAsDryRunnable(null).Run(false);
        }).AddTo(this);
    }

    public override void Refresh()
    {
        CreateSkillButton();
        InitScreenTab();
    }

    void CreateSkillButton()
    {
        GameModel.SkillInventory.SkillTypeContainer.All.ForEach(skillType =>
        {
            UISkillItem skillItem = null;
            // skill_00 and skill_07 get no button but still pass through RefreshSkillBar. There
            // skill_00 binds the tap DPS label and skill_07 returns.
            if (skillType.Id != "skill_00" && skillType.Id != "skill_07")
            {
                skillItem = CreateItem(uiSkillItem);
            }
            RefreshSkillBar(skillType, true, skillItem);
        });

        // The template is only a clone source, so it is hidden after cloning; CreateItem activates
        // each clone.
        uiSkillItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each time SkillTimerActiveCheck emits, its time stream fills the image with the share of
    /// CooldDown not yet used and shows the time in the skill.common.action text. Outer and inner
    /// subscriptions go into disposable, so disposing it stops all of them.
    /// </summary>
    CompositeDisposable SkillTimerActive(SkillModel skill, UISkillItem skillItem, CompositeDisposable disposable = null)
    {

        var timerActive = skill.SkillTimerActiveCheck.Subscribe(activecheck =>
        {
            var time = activecheck.TimeAsObservable().Subscribe(ti =>
            {
                skillItem.coolDownTimer.fillAmount = (activecheck.CooldDown - ti) / activecheck.CooldDown;
                skillItem.timerText.text = string.Format(Localization.Current.Get("skill.common.action"), ti);
            });
            if (disposable != null)
            {
                disposable.Add(time);
            }
        });
        if (disposable != null)
        {
            disposable.Add(timerActive);
        }
        return disposable;
    }

    /// <summary>
    /// Same pattern for the cooldown: the fill is the tick over the skill's coolDownTimer. With
    /// coolDownTimer 60 and a tick of 15, the fill is 15 / 60f = 0.25.
    /// </summary>
    CompositeDisposable SkillCooldownTimer(SkillModel skill, UISkillItem skillItem, CompositeDisposable disposable = null)
    {
        SkillEventContainer skillEvents = EventCameraPresenter.Current.skillEventContainer;
        var timerActive = skill.SkillCooldownTimerCheck.Subscribe(coolcheck =>
        {
            var time = coolcheck.TimeAsObservable().Subscribe(ti =>
            {
                skillItem.coolDownTimer.fillAmount = ti / (float)skill.coolDownTimer;
                skillItem.timerText.text = string.Format(Localization.Current.Get("skill.common.cooldown"), ti);
            });
            if (disposable != null)
            {
                disposable.Add(time);
            }
        });
        if (disposable != null)
        {
            disposable.Add(timerActive);
        }
        return disposable;
    }

    /// <summary>
    /// Called with a new item while building buttons, or with no item to update the icon of a
    /// button already in skillItemList. A new item is registered before the skill lookup, so it
    /// joins the list even when no owned skill matches. With init false, only the icon visibility
    /// is updated.
    /// </summary>
    public void RefreshSkillBar(SkillType skilltype, bool init = true, UISkillItem item = null)
    {
        var skill = GameModel.SkillInventory.Items.FirstOrDefault(x => x.SkillType == skilltype);

        if (item != null)
        {
            item.Init(skilltype.Id);
            item.itemImage.sprite = ScreenSprite[skilltype.MaskedIcon];
            item.itemImage.gameObject.SetActive(false);
            skillItemList.Add(item);
        }

        if (skill == null)
        { 
            return;
        }
        // This skill has no button. Level changes and merged tap ability events both recompute the
        // tap DPS label from TapDamage.
        if (skill.SkillType.Id == "skill_00")
        {
            skill.Level.Subscribe(_ =>
            {
                tapDps.text = NumberDigitsController.GainShowNumbers(GameModel.MainTapAttacker.TapDamage);
            }).AddTo(this);

            GameModel.AbilityLogicService.TapAbilityAsObservableToMerge().Subscribe(_ =>
            {
                tapDps.text = NumberDigitsController.GainShowNumbers(GameModel.MainTapAttacker.TapDamage);
            }).AddTo(this);
            return;
        }

        if (skill.SkillType.Id == "skill_07")
        {
            return;
        }

        if (init)
        {
            // Gives the skill a factory for a fresh cooldown binding on this button, disposed with
            // the button.
            skill.InitSkillCooldownActive(() =>
            {
                return SkillCooldownTimer(skill, item, new CompositeDisposable()).AddTo(item);
            });

            skill.SkillCanActive.Subscribe(can =>
            {
                if (can)
                {
                    item.timerText.text = string.Empty;
                    item.coolDownTimerFlag.SetActive(false);
                }
                else
                {
                    item.coolDownTimerFlag.SetActive(true);
                }
            }).AddTo(item);

            SkillTimerActive(skill, item, new CompositeDisposable()).AddTo(item);
            SkillCooldownTimer(skill, item, new CompositeDisposable()).AddTo(item);
            SkillRefreshEffectEvent(skill, item);

            // SkillCanActive is read at click time, so clicks during cooldown do nothing.
            item.clickButton.onClick.AsObservable().Subscribe(_ =>
            {
                if (skill.SkillCanActive.Value)
                {
                    Views.Cutin.Instance.Play(skill, item);
                }
            }).AddTo(item);
        }

        // First throws if no button with this skill's id was registered, so a later call without
        // an item must follow the build pass.
        UISkillItem itemInList = skillItemList.First(s => s.SkillId == skill.SkillType.Id);
        itemInList.itemImage.gameObject.SetActive(skill.IsBuyCompleted.Value);
    }

    UISkillItem CreateItem(UISkillItem skillItem)
    {
        UISkillItem item = Instantiate(skillItem);
        item.transform.SetParent(skillContent.transform, false);
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>
    /// While SkillRefresh is true, one prefab_0 effect sits under the button. When SkillRefresh
    /// turns false while that effect exists, the effect is destroyed and a prefab_1 effect is
    /// spawned under the button.
    /// </summary>
    void SkillRefreshEffectEvent(SkillModel skillModel, UISkillItem skillItem)
    {
        GameObject effectGo = null;
        skillModel.SkillRefresh.Subscribe(refresh =>
        {
            if (refresh)
            {
                if (effectGo == null) 
                {
                    effectGo = Instantiate(skillRefreshEffectPrefab_0);
                    effectGo.transform.SetParent(skillItem.transform, false);
                }
            }
            else
            {
                if (effectGo != null)
                {
                    Destroy(effectGo);
                    GameObject effectGo_1 = Instantiate(skillRefreshEffectPrefab_1);
                    effectGo_1.transform.SetParent(skillItem.transform, false);
                }
            }
        }).AddTo(skillItem);
    }
    void InitScreenTab()
    {
        GameModel.CurrentAllDamageService.MemberSecondAllDamage.Subscribe(damage =>
        {
            memberDps.text = NumberDigitsController.GainShowNumbers(damage);
        }).AddTo(this);

        GameModel.CurrentAllDamageService.TotalSecondAllDamage.Subscribe(damage =>
        {
            battleDps.text = NumberDigitsController.GainShowNumbers(damage);
        }).AddTo(this);
    }

    public override void HideModel(bool hide, bool sound = true)
    {
    }
}
