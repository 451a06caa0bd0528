/*
 * Runs the card draw screen by tying a draw box and one cloned row per owned card to the currency
 * wallet, so that buttons enable and texts update whenever the balance changes. Start hides the
 * template row, wires the draw box and balance display, builds the rows and then hides the screen.
 * After each draw, rows are added only for cards not yet shown, and a dialog presents the drawn
 * card. Each subscription is added to the view object it updates.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using ScottGarland;

public class GachaScreen : ScreenModelBase {
    public GameObject scrollContent;
    public Button closeButton;
    public GachaBox gachaBox;
    public ArtifactItem artifactItem;
    public Text allDamageData;
    public Text allDamageLocaliza;
    public Text manaText;

    private CompositeDisposable disposables = new CompositeDisposable();

    public override void Refresh() {
    }

    private void Start() {
        allDamageLocaliza.text = Localization.Current.Get("battle.totalDps");
        closeButton.onClick.AsObservable().Subscribe(_ => HideModel(true, true)).AddTo(this);
        // The template stays inactive in the scene and only serves as the clone source in
        // CreateCardType.
        artifactItem.gameObject.SetActive(false);

        InitGachaBox();
        RefreshCards();
        // Everything is built first and the screen is hidden last, so the rows already exist when
        // it opens.
        HideModel(true, false);
    }

    // gacha initialization, set gacha box
    private void InitGachaBox() {
        // Both lambdas below share this variable, and each recomputes it from the current card
        // count before use.
        int cost;

        // subscribe ManaWallet and GachaBox via a disposable
        var gachaDisposable = new CompositeDisposable();

        // This runs on every wallet change. The Buy call with true only supplies IsSuccessful for
        // the button state. The purchase itself happens in the click handler, which calls Buy with
        // false.
        var walletSubscription = GameModel.MoneyInventory.KakeraWallet.AsObservable().Subscribe(kakera => {
            cost = CalculatorContainer.BuyCardToManaCost(GameModel.CardInventory.ItemCount);
            var buyable = GameModel.CardGacha.DrawCardAsBuyable(cost).Buy(GameModel.MoneyInventory.KakeraWallet, true).IsSuccessful;
            gachaBox.clickButton.interactable = buyable;

            // gacha still has card
            if (!GameModel.CardGacha.GachaOver) {
                if (buyable) {
                    gachaBox.description.text = Localization.Current.Get("card.common.gacha");
                } else {
                    gachaBox.description.text = Localization.Current.Get("card.common.gacha.lack");
                }
            }
            // gacha is empty
            else {
                gachaBox.clickButton.interactable = false;
                gachaBox.costText.gameObject.SetActive(false);
                gachaBox.description.text = Localization.Current.Get("card.common.gacha.none");
                // Once the pool is empty, this stops the wallet watch so the box stays disabled.
                // If it runs before the subscription is added below, the later Add still disposes
                // it, because a disposed CompositeDisposable disposes anything added afterwards.
                gachaDisposable.Dispose();
            }
        }).AddTo(gachaBox);
        gachaDisposable.Add(walletSubscription);

        // This sets the initial price text. The wallet handler never rewrites it, so the click
        // handler refreshes it after each draw.
        gachaBox.costText.text = CalculatorContainer.BuyCardToManaCost(GameModel.CardInventory.ItemCount).ToString();

        // create dialog container from Event(Story)
        var dialogContainer = EventCameraPresenter.Current.dialogViewContainer;
        gachaBox.clickButton.onClick.AsObservable().Subscribe(_ => {
            //點擊錢的音效通知撥放 說錢會吵
            SoundContainer.Instance.GetEventEffect("button_purchase");
            // The price is recomputed here because it depends on ItemCount, which each draw can
            // raise.
            cost = CalculatorContainer.BuyCardToManaCost(GameModel.CardInventory.ItemCount);

            GameModel.CardGacha.DrawCardAsBuyable(cost).Buy(GameModel.MoneyInventory.KakeraWallet, false);
            // This adds a row for the drawn card and returns its type, or null, which means no
            // dialog is shown.
            var cardType = RefreshCards();
            if (cardType != null) {
                var dialog = dialogContainer.CreateGachaDialogAnimation(cardType);
                dialog.name.text = cardType.GetName();
                dialog.icon.sprite = ScreenSprite[cardType.Icon];
            }

            gachaBox.costText.text = CalculatorContainer.BuyCardToManaCost(GameModel.CardInventory.ItemCount).ToString();
        }).AddTo(gachaBox);

        InitScreenTab();
    }

    /// <summary>
    /// Rows are created only for cards whose IsShow is false, and each is marked shown so repeated
    /// calls never duplicate a row. The result is reset to null for every skipped card, so it is
    /// non-null only when the last inventory item was new in this call. For example, items A
    /// (shown) then B (new) give B, but B (new) then A (shown) give null.
    /// </summary>
    private CardType RefreshCards() {
        CardType currentCardType = null;
        GameModel.CardInventory.Items.ForEach(cardModel => {
            // Types are matched with ==, and a card with no matching type gets no row.
            currentCardType = GameModel.CardInventory.CardTypeContainer.All.FirstOrDefault(card => {
                return card == cardModel.CardType;
            });
            if (cardModel.IsShow || currentCardType == null) {
                currentCardType = null;
                return;
            }

            cardModel.IsShow = true;
            var artifactItem = CreateCardType();
            artifactItem.IconSprite = ScreenSprite[currentCardType.Icon];
            artifactItem.idText.text = currentCardType.GetName();

            // At max level the label switches and the cost text is hidden.
            cardModel.MaxLevel.Subscribe(max => {
                if (max) {
                    artifactItem.lvUpText.text = Localization.Current.Get("card.common.max");
                    artifactItem.costText.gameObject.SetActive(false);
                } else {
                    artifactItem.lvUpText.text = Localization.Current.Get("card.common.up");
                }
            }).AddTo(artifactItem);

            cardModel.Level.Subscribe(lv => {
                // The model stores the price of the next level. For example, at LV.3 it holds the
                // price for level 4, derived from the type's two cost factors.
                cardModel.Cost = CalculatorContainer.CardToNextOneLevelManaCost(lv + 1, cardModel.CardType.Cost1, cardModel.CardType.Cost2);
                artifactItem.costText.text = NumberDigitsController.GainShowNumbers(cardModel.Cost);
                artifactItem.level.text = "LV." + lv.ToString();
                // AbilityTypes needs at least two entries: the first text is filled with
                // AllDamageRatio and the second with Ratio.
                artifactItem.description.text = string.Format(cardModel.CardType.AbilityTypes[0].GetLocalization(), cardModel.AllDamageRatio);
                artifactItem.description.text += "\n" + string.Format(cardModel.CardType.AbilityTypes[1].GetLocalization(), cardModel.Ratio);
            }).AddTo(artifactItem);

            CardTypeLevelUp(cardModel, artifactItem);
            CreateDialogSetting(cardModel, artifactItem.clickButton);
        });
        return currentCardType;
    }

    /// <summary>
    /// The inactive template is cloned under the scroll content. SetParent with false keeps the
    /// clone's local layout values rather than its world position, and then the clone is activated.
    /// </summary>
    private ArtifactItem CreateCardType() {
        var artifactItem = Instantiate(this.artifactItem);
        artifactItem.transform.SetParent(scrollContent.transform, false);
        artifactItem.gameObject.SetActive(true);
        return artifactItem;
    }

    private void CardTypeLevelUp(CardModel cardModel, ArtifactItem item) {
        // The summed multiplier is shown as a percent with two decimals, so 0.125 gives "+12.50%".
        allDamageData.text = string.Format("+{0:f2}%", GameModel.MemberAllDamageService.GetCardAllDamageMultiplier * 100d);

        // click levelup button
        item.levelUpButton.OnClickAsObservable().Subscribe(_ => {
            // After the purchase, the total bonus is read again and the label is rewritten.
            cardModel.LevelUpAsBuyable().Buy(GameModel.MoneyInventory.KakeraWallet, false);
            allDamageData.text = string.Format("+{0:f2}%", GameModel.MemberAllDamageService.GetCardAllDamageMultiplier * 100d);

            // 點擊錢的音效通知撥放 說錢會吵
            SoundContainer.Instance.GetEventEffect("button_purchase");
        }).AddTo(item);

        // subscribe ManaWallet to update levelUpButton
        GameModel.MoneyInventory.KakeraWallet.Subscribe(_ => {
            // Every row checks again on each balance change, so spending on any card or on a draw
            // updates all rows.
            if (!cardModel.MaxLevel.Value) {
                item.levelUpButton.interactable = cardModel.LevelUpAsBuyable().Buy(GameModel.MoneyInventory.KakeraWallet, true).IsSuccessful;
            } else {
                item.levelUpButton.interactable = false;
            }
        }).AddTo(item);
    }

    // 卡牌浮窗新增確認按鈕
    public void CreateDialogSetting(CardModel cardModel, Button button) {
        var dialogContainer = EventCameraPresenter.Current.dialogViewContainer;
        // The row's own button opens this card's detail dialog, and the subscription is added to
        // the button.
        button.onClick.AsObservable().Subscribe(_ => {
            dialogContainer.CreateCardDialog(cardModel);
        }).AddTo(button);
    }

    // 初始化生成魔力、全體傷害數值
    private void InitScreenTab() {
        allDamageLocaliza.text = Localization.Current.Get("battle.totalDps");
        GameModel.MoneyInventory.KakeraWallet.Subscribe(value => {
            // Every wallet emission rewrites the balance using the same formatter as the card
            // costs.
            manaText.text = NumberDigitsController.GainShowNumbers(value);
        }).AddTo(this);
    }
}
