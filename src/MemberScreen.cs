/*
 * Builds the member screen, with one row per member type that has a saved model, and keeps each
 * row in step with gold, level and unlock state through UniRx subscriptions. Start caches the gold
 * wallet, clones the hidden template row for each member and watches IsBuyCompleted. That flag
 * switches the row between an owned state, which handles level-up buying and the +10/+100 buttons,
 * and a locked state, which waits for the unlock condition and then offers the purchase.
 * NextMemberShow reveals the next locked member in order. InitScreenTab binds the header totals.
 */
using System;
using System.Linq;
using ScottGarland;
using SmoothMoves;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row view with an extra image that shows the member's team type mark.
/// </summary>
public class MemberItemBox : UIItemBox
{
    public Image markType;
}

public class MemberScreen : ScreenModelBase
{
    public GameObject scrollContent;
    public Button closeButton;
    public MemberItemBox memberItemBox;
    public Text dpsDamageData;
    public Text dpsDamageLocaliza;
    public Text goldText;
    
    /// <summary>
    /// Cached in Start before any subscription that reads it, since the level-jump handlers and
    /// InitScreenTab both use it.
    /// </summary>
    private Wallet<Gold> goldWallet;
    
    public override void Refresh()
    {
 
    }

    void Start()
    {
        goldWallet = GameModel.MoneyInventory.GoldWallet;
        closeButton.onClick.AsObservable().Subscribe(_ =>
        {
            HideModel(true,true);
        }).AddTo(this);
        
        // The template stays inactive and only serves as the source for Instantiate; each clone is
        // activated in CreateMemberItem.
        memberItemBox.gameObject.SetActive(false);
        // Runs before the rows are built, so the first member with an unmet unlock condition
        // already has IsShow set when its row subscribes to it.
        NextMemberShow();
        
        // Walks member types in container order; a type with no saved model gets no row.
        GameModel.NervMemberInventory.NervMemberTypeContainer.All.ForEach(memberType =>
        {
            //按照存檔序列中的資訊產生隊友物件
            var member = GameModel.NervMemberInventory.Items.FirstOrDefault(x => x.NervMemberType == memberType);
            if (member == null) return;

            //產生隊友介面物件
            var item = CreateMemberItem(memberType);
            //隊友名字
            item.idText.text = ButtonContainerLocalization.GetName(memberType);
            //未解放
            item.lvUpLocaliza.text = Localization.Current.Get("member.common.unreleased");
            //TypeSprite
            item.markType.sprite = SpriteContainerBox.Current.CommonSprite["menu_page_friend_" + member.NervMemberType.TeamType];
            item.markType.SetNativeSize();
            item.level.text = "LV." + member.Level.Value;
            
            // Destroys this screen's own game object, not the row, the first time rebirthActive
            // turns true; the subscription lives as long as the row.
            this.GameModel.rebirthActive.Where(x => x).Take(1).Subscribe(active =>
            {
                Destroy(gameObject);
            }).AddTo(item);
            
            // Holds the subscriptions for the row's current owned or locked state, so a new
            // IsBuyCompleted value can replace them as one set.
            var itemDisposable = new SerialDisposable().AddTo(item);

            member.IsBuyCompleted.Subscribe(isMemberOwned =>
            {
                // Clearing first disposes the previous state's subscriptions, so handlers from the
                // locked and owned states never run at the same time.
                itemDisposable.Disposable = null;
                
                var disposables = new CompositeDisposable();
                var firestlvupButton = item.clickButton.GetComponent<ButtonFirestLevelUp>();

                if (isMemberOwned)
                {
                    MemberItemInit(member, item).AddTo(disposables);//創建 buy 的 物件
                    item.iconImage.color = Color.white;
                    firestlvupButton.ButtonAction = true;
                    member.Level.Subscribe(lv =>
                    {
                        item.level.text = "LV." + lv;
                        item.lvUpLocaliza.text = string.Format("+{0:f1} DPS", NumberDigitsController.GainShowNumbers(member.AddDamage));
                        item.lvUpLocaliza.text += "\n" + Localization.Current.Get("member.common.up");
                    
                        // At max level the +10/+100 buttons and their component are destroyed,
                        // leaving no jump options.
                        if(member.MaxLevel.Value == true)
                        {
                            if(firestlvupButton != null)
                            {
                                firestlvupButton.ButtonAction = false;
                                Destroy(firestlvupButton.levelToTen.gameObject);
                                Destroy(firestlvupButton.levelToHundred.gameObject);
                                Destroy(firestlvupButton);
                            }
                        }
                        else{
                            // A jump is offered only if it stays within MaxLevel; for example, at
                            // lv 95 with max 100, lv+10 is 105, so the +10 button is hidden, while
                            // at lv 80 its cost is priced for levels 81 to 90.
                            int levelToNumber = lv + 10;
                            if(levelToNumber > member.NervMemberType.MaxLevel){
                                if(firestlvupButton.levelToTen.showButton){
                                    firestlvupButton.levelToTen.showButton = false;
                                }
                            }
                            else{
                                firestlvupButton.levelToTen.BigIntCost.Value = GetMemberToLevelCost(member,lv,lv + 10);
                            }

                            levelToNumber = lv + 100;
                            if(levelToNumber > member.NervMemberType.MaxLevel){
                                if(firestlvupButton.levelToHundred.showButton){
                                    firestlvupButton.levelToHundred.showButton = false;
                                }
                            }
                            else{
                                firestlvupButton.levelToHundred.BigIntCost.Value = GetMemberToLevelCost(member,lv,lv + 100);
                            }
                        }
                    }).AddTo(disposables);
                    
                    // The first time max level is reached, the row locks its button and disposes
                    // every owned-state subscription, including this one and the level watcher.
                    member.MaxLevel.Where(x => x).Take(1).Subscribe(max =>
                    {
                        item.costText.gameObject.SetActive(false);
                        
                        item.lvUpLocaliza.text = Localization.Current.Get("member.common.level.max");
                        item.clickButton.interactable = false;
                        disposables.Dispose();
                    }).AddTo(disposables);

                    // Buys up to ten levels at the cost shown on the button, resets the button's
                    // close timer, then refreshes the texts and clickability from the member's new
                    // values.
                    firestlvupButton.levelToTen.onDown.AsObservable()
                    .Subscribe(_ => {
                        member.LevelUpAsBuyableToNum(member.Level.Value + 10,firestlvupButton.levelToTen.BigIntCost.Value)
                        .Buy(goldWallet,false);
                        
                        firestlvupButton.closeSecondCountTimer = 0;
                        item.costText.text = NumberDigitsController.GainShowNumbers(member.Cost);
                        item.dps.text = "DPS:" + NumberDigitsController.GainShowNumbers(member.Damage);
                
                        // The call with true is used here only for its IsSuccessful result, which
                        // decides whether a single level-up can be afforded.
                        item.clickButton.interactable = member.LevelUpAsBuyable().Buy(GameModel.MoneyInventory.GoldWallet, true).IsSuccessful;
                    }).AddTo(disposables);
                    firestlvupButton.levelToHundred.onDown.AsObservable()
                    .Subscribe(_ => {
                        member.LevelUpAsBuyableToNum(member.Level.Value + 100,firestlvupButton.levelToHundred.BigIntCost.Value)
                        .Buy(goldWallet,false);
                        
                        firestlvupButton.closeSecondCountTimer = 0;
                        item.costText.text = NumberDigitsController.GainShowNumbers(member.Cost);
                        item.dps.text = "DPS:" + NumberDigitsController.GainShowNumbers(member.Damage);
                
                        item.clickButton.interactable = member.LevelUpAsBuyable().Buy(GameModel.MoneyInventory.GoldWallet, true).IsSuccessful;
                    }).AddTo(disposables);
                }
                else
                {
                    // A locked member shows its price but cannot be clicked until the unlock
                    // handlers below are attached.
                    firestlvupButton.ButtonAction = false;
                    item.clickButton.interactable = false;
                    item.costText.text = NumberDigitsController.GainShowNumbers(member.Cost);
                    
                    if (Condition.IsFulfilled(member.NervMemberType.UnlockCondition))
                    {
                        member.IsShow.Value = true;
                    }
                    else
                    {
                        // While the condition is unmet, the DPS line shows the condition text
                        // instead of damage.
                        item.dps.text = memberType.UnlockCondition.ToString();
                    }
                    
                    // When the unlock condition fires, the badge is shown, the next locked member
                    // is revealed, and buy handlers are added to this state's set, so they are
                    // disposed with it.
                    member.NervMemberType.UnlockCondition.Fulfilled().Subscribe(_ =>
                    {
                        ShowBadge(true);
                        NextMemberShow();
                        item.lvUpLocaliza.text = string.Format("+{0:f1} DPS\n{1}", NumberDigitsController.GainShowNumbers(member.AddDamage), Localization.Current.Get("member.common.release"));
                        InitUnlockMemberItem(member, item).AddTo(disposables);//創建 unlock 的 物件
                    }).AddTo(disposables);
                    
                    // The row's visibility follows IsShow, which NextMemberShow or a met unlock
                    // condition turns on.
                    member.IsShow.Subscribe(show =>
                    {
                        item.gameObject.SetActive(show);
                    }).AddTo(disposables);
                }

                itemDisposable.Disposable = disposables;
            }).AddTo(item);
            
            // Bound once per row, outside the state switch, so the dialog opens in both owned and
            // locked states.
            CreateDialogSetting(member, item.bodyButton);
        });
        InitScreenTab();
        
        HideModel(true,false);
    }

    /// <summary>
    /// Prices levels lv+1 through toLv, with Cost1 used for levels up to 500 and Cost2 above 500.
    /// For example, lv 495 to 505 adds Cost1 over 496 to 500 and Cost2 over 501 to 505, while lv
    /// 500 to 510 uses only Cost2 from 501.
    /// </summary>
    private BigInteger GetMemberToLevelCost(NervMemberModel memberModel,int lv,int toLv)
    {
        BigInteger cost = 0;
        if(toLv <= 500){
            cost = CalculatorContainer.MemberToLevelCost(memberModel.NervMemberType.Cost1,lv+1,toLv);
        }
        else if (lv >= 500){
            cost = CalculatorContainer.MemberToLevelCost(memberModel.NervMemberType.Cost2,lv+1,toLv);
        }
        else{
            var co1 = CalculatorContainer.MemberToLevelCost(memberModel.NervMemberType.Cost1,lv+1,500);
            var co2 = CalculatorContainer.MemberToLevelCost(memberModel.NervMemberType.Cost2,501,toLv);
            cost = co1 + co2;
        }
        
        return cost;
    }
    
    /// <summary>
    /// Sets IsShow on the first member, in container order, whose unlock condition is not yet met.
    /// The flag only skips the rest of the loop, so at most one member is revealed per call.
    /// </summary>
    private void  NextMemberShow()
    {
        bool show = false;
        GameModel.NervMemberInventory.NervMemberTypeContainer.All.ForEach(memberType =>
        {
            var member = GameModel.NervMemberInventory.Items.FirstOrDefault(x => x.NervMemberType == memberType);
            if (member == null) return;
            if(show == true) return ; 
            
            if(!(Condition.IsFulfilled(member.NervMemberType.UnlockCondition)))
            {
                member.IsShow.Value = true;
                show = true;
            }
        });
    }

    private MemberItemBox CreateMemberItem(NervMemberType membertype)
    {
        var item = Instantiate(memberItemBox);
        item.gameObject.SetActive(true);
        item.transform.SetParent(scrollContent.transform, false);
        // The icon is looked up in the screen's sprite table by the member type's Icon key.
        item.IconSprite = ScreenSprite[membertype.Icon];
        
        return item;
    }
    
    /// <summary>
    /// Owned-state bindings: every gold change re-checks whether one level is affordable, and a
    /// click buys one level, then refreshes the cost, DPS and clickability.
    /// </summary>
    private IDisposable MemberItemInit(NervMemberModel member, MemberItemBox item)
    {
        var disposables = new CompositeDisposable();
        
        //金錢控制選擇性按鈕
        GameModel.MoneyInventory.GoldWallet.Subscribe(gold =>
        {
            item.clickButton.interactable = member.LevelUpAsBuyable().Buy(GameModel.MoneyInventory.GoldWallet, true).IsSuccessful;
        }).AddTo(disposables);

        item.dps.text = "DPS:" + NumberDigitsController.GainShowNumbers(member.Damage);
        item.costText.text = NumberDigitsController.GainShowNumbers(member.Cost);

        //升級
        item.clickButton.onClick.AsObservable().Subscribe(_ =>
        {
            member.LevelUpAsBuyable().Buy(GameModel.MoneyInventory.GoldWallet, false);
            item.costText.text = NumberDigitsController.GainShowNumbers(member.Cost);
            item.dps.text = "DPS:" + NumberDigitsController.GainShowNumbers(member.Damage);
            item.clickButton.interactable = member.LevelUpAsBuyable().Buy(GameModel.MoneyInventory.GoldWallet, true).IsSuccessful;
            SoundContainer.Instance.GetEventEffect("button_purchase");
        }).AddTo(disposables);
        
        return disposables;
    }
    
    /// <summary>
    /// Unlock-state bindings around a buyable that wraps the member. The button is enabled while
    /// the wallet can cover the purchase, and a click buys it, shows the member's damage and clears
    /// the badge raised when the unlock fired.
    /// </summary>
    private IDisposable InitUnlockMemberItem(NervMemberModel member, MemberItemBox item)
    {
        var disposables = new CompositeDisposable();
        
        // Shown as zero until the purchase, because an unbought member adds no damage.
        item.dps.text = "DPS:0";
        
        var buyableMember = GameModel.NervMemberInventory.AddAsBuyable(() => member);

        //金錢控制選擇性按鈕
        GameModel.MoneyInventory.GoldWallet.Subscribe(_ =>
        {
            var isInteractable = buyableMember.Buy(GameModel.MoneyInventory.GoldWallet, true).IsSuccessful;
            item.clickButton.interactable = isInteractable;
        }).AddTo(disposables);

        item.clickButton.onClick.AsObservable().Subscribe(_ =>
        {
            buyableMember.Buy(GameModel.MoneyInventory.GoldWallet, false);
            item.dps.text = "DPS:" + NumberDigitsController.GainShowNumbers(member.Damage);
            SoundContainer.Instance.GetEventEffect("member_appear");
            ShowBadge(false);
        }).AddTo(disposables);
        
        return disposables;
    }

    /// <summary>
    /// The subscription is tied to the button's lifetime, so each row's dialog binding ends when
    /// that row is destroyed.
    /// </summary>
    public void CreateDialogSetting(NervMemberModel nervMemberModel, Button button)
    {
        var dialogContainer = EventCameraPresenter.Current.dialogViewContainer;

        button.onClick.AsObservable().Subscribe(_ =>
        {
            dialogContainer.CreateMemberDialog( nervMemberModel);
        }).AddTo(button);
    }

    /// <summary>
    /// Header bindings for the member DPS label, the total member damage per second and the gold
    /// amount, all tied to the screen's lifetime.
    /// </summary>
    private void InitScreenTab()
    {
        dpsDamageLocaliza.text = Localization.Current.Get("battle.memberDps");
        
        GameModel.CurrentAllDamageService.MemberSecondAllDamage.Subscribe(damage => {
            dpsDamageData.text = NumberDigitsController.GainShowNumbers(damage);
        }).AddTo(this);
        goldWallet.Subscribe(_ => {
            goldText.text = goldWallet.ToString();
        }).AddTo(this);
    }
}
