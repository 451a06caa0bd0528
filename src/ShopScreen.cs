/*
 * Builds the shop in a coroutine with two passes. The first pass adds in-game items paid in
 * diamonds: "shop_item00" pays gold scaled to the current round's monster HP, and "shop_item01"
 * costs a flat 100 and starts a skill refresh, but only after the boss-failed tutorial flag is
 * set. The screen is then hidden and the coroutine waits frame by frame for network access before
 * adding store rows, which it prices from Android in-app purchase data and sends to purchase by
 * store id. Gold-shower purchases are broadcast through a lazily created subject.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ScottGarland;
using UniRx;

public class ShopScreen : ScreenModelBase
{
    public Text titleText;
    public Text diamondText;
    public GameObject scrollContent;
    public Button closeButton;
    /// <summary>
    /// Template row: deactivated after the first pass but kept, and cloned again for store rows,
    /// which must be activated explicitly.
    /// </summary>
    public UIItemBox uiItemBox;
    private Wallet<Diamond> diamondWallet;
    /// <summary>
    /// Stays null until BuyGoldenShwoerAsObservable is called, so purchases made before that are
    /// not broadcast.
    /// </summary>
    private Subject<Unit> buyGoldenShower;
    CompositeDisposable disposables = new CompositeDisposable();


    public override void Refresh()
    {
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine, which allows the network wait
    /// below.
    /// </summary>
    IEnumerator Start()
    {
        diamondWallet = this.GameModel.MoneyInventory.DiamondWallet;
        // Maps each store row to its store id so the click handler can look up which product to
        // request.
        Dictionary<UIItemBox, string> itemBoxDict = new Dictionary<UIItemBox, string>();
        closeButton.onClick.AsObservable().Subscribe(_ =>
        {
            HideModel(true, true);
        }).AddTo(this);

        TutorialInventory tutorialInventory = this.GameModel.TutorialInventory;
        this.GameModel.ShopInventoryGame.ShopTypeGameContainer.All.ForEach(shopType =>
        {
            var item = Instantiate(uiItemBox);
            item.transform.SetParent(scrollContent.transform, false);
            item.IconSprite = ScreenSprite[shopType.Icon];
            Image icon_rect = item.coinImage.GetComponent<Image>();
            // In-game items are paid in diamonds, so the coin slot is resized and given the
            // diamond sprite.
            icon_rect.rectTransform.sizeDelta = new Vector2(35, 30);
            icon_rect.sprite = SpriteContainerBox.Current.CommonSprite["icon_diamond"];
            item.idText.text = ButtonContainerLocalization.GetName(shopType);
            item.lvUpLocaliza.text = Localization.Current.Get("shop.common.buy");

            if (shopType.Id == "shop_item00")
            {
                item.costText.text = NumberDigitsController.GainShowNumbers(shopType.Cost);
                // Captured by the closures below: reward is recomputed on each round change and
                // read at click time, so a purchase pays the current round's amount.
                var hp = new BigInteger(0);
                var reward = new BigInteger(0);
                this.GameModel.MainBattleCamp.Progress.Round.Subscribe(round =>
                {
                    hp = CalculatorContainer.MonsterHp(round);
                    reward = CalculatorContainer.GoldenShower(hp, round);
                    var desc = ButtonContainerLocalization.GetDescription(shopType);
                    item.description.text = NumberDigitsController.GainShowNumbers(reward) + desc;
                }).AddTo(item);


                var shopModelGame = new ShopModelGame(shopType, () => {return shopType.Cost; });
                var buyModel = this.GameModel.ShopInventoryGame.AddAsBuyable(() => { return shopModelGame; });
                // Dry run on each diamond-wallet emission enables the button only when the cost is
                // affordable.
                this.GameModel.MoneyInventory.DiamondWallet.Subscribe(_ =>
                {
                    item.clickButton.interactable = buyModel.Buy(diamondWallet, true).IsSuccessful;
                }).AddTo(item);
                item.clickButton.OnClickAsObservable().Subscribe(_ =>
                {
                    SoundContainer.Instance.GetEventEffect("button_purchase");
                    // The real purchase; only on success does the gold-shower animation fly from
                    // the item icon to the battle coin carrying the reward, followed by the
                    // broadcast.
                    if (buyModel.Buy(diamondWallet, false).IsSuccessful)
                    {
                        Debug.LogWarning("reward " + reward);
                        UICameraPresenter.Current.itemTypeBox.CreateGoldShower(
                            item.iconImage.transform,
                            UICameraPresenter.Current.uiCurrentBattleState.coinImage.transform,
                            reward);
                        OnBuyGoldenShwoer();
                    }
                }).AddTo(item);
            }
            else if (shopType.Id == "shop_item01")
            {
                // The price is fixed at 100 diamonds here, whatever the shop type says.
                var shopModelGame = new ShopModelGame(shopType, () => { return 100; });
                var buyModel = this.GameModel.ShopInventoryGame.AddAsBuyable(() => { return shopModelGame; });
                item.description.text = ButtonContainerLocalization.GetDescription(shopType);
                item.costText.text = shopModelGame.Cost.ToString();
                this.GameModel.MoneyInventory.DiamondWallet.Subscribe(_ =>
                {
                    // Requires both the tutorial flag and an affordable dry run.
                    item.clickButton.interactable = tutorialInventory.bossFailedDialog.Value && buyModel.Buy(diamondWallet, true).IsSuccessful;
                }).AddTo(item);
                // Where plus Take(1) fires once, the first time the flag is true, and re-checks
                // without waiting for a wallet change.
                tutorialInventory.bossFailedDialog.Where(x => x == true).Take(1)
                .Subscribe(_ =>
                {
                    item.clickButton.interactable = buyModel.Buy(diamondWallet, true).IsSuccessful;
                })
                .AddTo(item);
                item.clickButton.OnClickAsObservable().Subscribe(_ =>
                {
                    SoundContainer.Instance.GetEventEffect("button_purchase");
                    if (buyModel.Buy(diamondWallet, false).IsSuccessful)
                    {
                        // On a successful purchase, starts the skills refresh and shows a quick
                        // fade with no wait.
                        this.GameModel.SkillsRefresh.SkillsReFreshStart();
                        var fadeContainer = EventCameraPresenter.Current.dialogViewContainer.CreateFadeInOut();
                        fadeContainer.fadeSpeed = 10;
                        fadeContainer.waitTimer = 0;
                        fadeContainer.Refresh(() =>
                        {
                        }, 2);
                    }

                }).AddTo(item);
            }
        });
        // Deactivating the template hides it from the list while it remains available for cloning.
        uiItemBox.gameObject.SetActive(false);
        titleText.text = Localization.Current.Get("shop.title");
        this.GameModel.MoneyInventory.DiamondWallet.Subscribe(value =>
        {
            diamondText.text = NumberDigitsController.GainShowNumbers(value);
        }).AddTo(this);
        // The screen is hidden before the network wait, so store rows may still be arriving while
        // it is closed.
        HideModel(true, false);
        // Yields one frame at a time; if the network never becomes reachable, no store rows are
        // created.
        while (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return null;
        }
        this.GameModel.ShopInventoryStore.ShopTypeStoreContainer.All.ForEach(shopType =>
        {
            var item = Instantiate(uiItemBox);
            item.gameObject.SetActive(true);
            item.transform.SetParent(scrollContent.transform, false);
            item.IconSprite = ScreenSprite[shopType.Icon];
            itemBoxDict.Add(item, shopType.StoreId);
            item.coinImage.SetActive(false);
            item.lvUpLocaliza.text = Localization.Current.Get("shop.common.buy");

            GoogleProductTemplate _productTemplate = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(shopType.StoreId); //Get Products information by SKU
            // Without product details the row keeps the template's text, yet a click still
            // requests its store id.
            if (_productTemplate != null)
            {
                item.costText.text = _productTemplate.price;
                var position = item.costText.rectTransform.anchoredPosition;
                // The coin image is hidden for store rows, so the price label is moved to x = 0.
                item.costText.rectTransform.anchoredPosition = new Vector2(0, position.y);
                item.idText.text = Localization.Current.Get("shop." + shopType.StoreId);
                item.description.text = _productTemplate.description;
            }

            item.clickButton.OnClickAsObservable().Subscribe(_ =>
            {
                Debug.Log(itemBoxDict[item]);
                SoundContainer.Instance.GetEventEffect("button_purchase");
                AndroidInAppPurchaseManager.instance.purchase(itemBoxDict[item]);   //Request Product Purchase
            }).AddTo(this);
        });
    }

    /// <summary>
    /// Sends only when a subscriber has created the subject.
    /// </summary>
    void OnBuyGoldenShwoer()
    {
        if (buyGoldenShower != null)
            buyGoldenShower.OnNext(Unit.Default);
    }
    public IObservable<Unit> BuyGoldenShwoerAsObservable()
    {
        // ?? creates the subject on first call; later callers get the same instance.
        return buyGoldenShower ?? (buyGoldenShower = new Subject<Unit>());
    }
}
