/*
 * Spawns the flying coin, diamond and mana items shown when gold or rewards are earned. Gold entry
 * points compute an amount from the current round and ability multipliers and split it across a
 * few pooled coins. Each coin gets its share through RewardValueBase. Non-reward coins are grouped
 * in a fresh ItemTimerBox kept in itemTimerBoxList. Diamond and mana rewards also slide the
 * matching counter icon into view and back. Init must run before any Create method, since the game
 * model and ability owner come from it.
 */
using ScottGarland;
using PathologicalGames;
using RxTween;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;


public class ItemTypeBox : MonoBehaviour
{
    IAbilityOwner abilityOwner;
    GameObject cointarget = null;
    GameObject diamondtarget = null;
    GameObject manatarget = null;

    /// <summary>
    /// Start point for reward coins. CreateCoinNumSetValue sets it, and it is read when reward
    /// coins are placed, so a reward spawn needs it set beforehand.
    /// </summary>
    Transform startTarget = null;
    /// <summary>
    /// Its local x becomes the horizontal start of non-reward coins. CreateRewardCoin replaces it
    /// when given a transform, and the value then stays for later calls.
    /// </summary>
    Transform coinSupply = null;
    public List<ItemTimerBox> itemTimerBoxList = new List<ItemTimerBox>();
    /// <summary>
    /// First-seen local position of each counter icon, so a slide that starts mid-animation still
    /// returns the icon to its resting place.
    /// </summary>
    Dictionary<GameObject, Vector3> iconReturnPositions = new Dictionary<GameObject, Vector3>();
    public GameModel GameModel { get; private set; }

    /// <summary>
    /// The game model also serves as the ability owner for the gold multipliers.
    /// </summary>
    public void Init(GameModel gameModel)
    {
        GameModel = gameModel;
        abilityOwner = gameModel;
    }

    void Start()
    {
    }

    double GetCardMonsterGoldRatioMultiplier()
    {
        return AbilityCardIncreaseMonsterGoldRatio.GetCardMonsterGoldRatioMultiplier(abilityOwner);
    }

    double GetCardBossGoldRatioMultiplier()
    {
        return AbilityCardIncreaseBossGoldRatio.GetCardBossGoldRatioMultiplier(abilityOwner);
    }

    double GetGoldRatioMultiplier()
    {
        return AbilityIncreaseMonsterGoldRatio.GetMonsterGoldRatioMultiplier(abilityOwner);
    }

    /// <summary>
    /// Pays the given gold as a single coin.
    /// </summary>
    public void CreateToTapMobCoin(BigInteger feliceLaStellaGold)
    {
        CreateMultipleCoin(1, feliceLaStellaGold);
    }

    public void CreateMobCoin()
    {
        var hp = GameModel.MainBattleCamp.CurrentEnemyType.Value.MaxHP;
        var round = GameModel.MainBattleCamp.Progress.Round.Value;
        BigInteger gold = CalculatorContainer.MobGold(round, GetGoldRatioMultiplier(), GetCardMonsterGoldRatioMultiplier());
        // Raises an amount of zero to one, so a mob drop is worth at least one gold.
        if (gold == 0)
        {
            gold++;
        }

        CreateCoinNumSetValue(gold);
    }

    public void CreateBossCoin()
    {
        var hp = GameModel.MainBattleCamp.CurrentEnemyType.Value.MaxHP;
        var round = GameModel.MainBattleCamp.Progress.Round.Value;
        BigInteger gold = CalculatorContainer.BossGold(round, GetGoldRatioMultiplier(), GetCardBossGoldRatioMultiplier());

        CreateCoinNumSetValue(gold);
    }

    public void CreateRewardCoin(int multiplier = 1, Transform transform = null)
    {
        var round = GameModel.MainBattleCamp.Progress.Round.Value;

        // The base gold of a stage at the current round is derived from its monster HP, then
        // multiplied by multiplier.
        var unitHp = CalculatorContainer.MonsterHp(round);
        var gold = CalculatorContainer.StageBaseGold(unitHp, round);

        if (gold == 0)
        {
            gold = 1;
        }

        if (transform != null)
        {
            coinSupply = transform;
        }

        CreateCoinNumSetValue(gold.Multiply(multiplier), "coin");
    }

    public void CreateGoldShower(Transform startPoint, Transform targetPoint, BigInteger value)
    {
        // The whole value is credited here at once, and the 20 coins spawned next carry zero, so
        // they are only visual.
        GameModel.Current.MoneyInventory.GoldWallet.Add(value);

        CreateMultipleRewardItems(20, value, startPoint, targetPoint);
    }

    public void CreateRewardDiamond(int amount = 0, Transform transform = null)
    {
        // Each unit of amount becomes one diamond worth 1. With the default of 0 no diamond
        // spawns, but the icon still slides and an empty timer box is created.
        CreateRewardsNumSetValue(new BigInteger(amount), "diamond", transform);
    }

    public void CreateRewardMana(int value)
    {
        CreateMultipleMana(value);
    }

    public CoinUI CreateDiamond(Transform transform = null)
    {
        GameObject g = CreateItem("diamond", transform);
        CoinUI coin = g.GetComponent<CoinUI>();

        return coin;
    }

    public CoinUI CreateMana(Transform transform = null)
    {
        GameObject g = CreateItem("mana", transform);
        CoinUI coin = g.GetComponent<CoinUI>();

        return coin;
    }

    GameObject CreateItem(string name, Transform targetTranform = null)
    {
        GameObject itemPrefab = PrefabDictionary.Load("Prefabs/Items/" + name);

        // SetParent below keeps the world transform by default, which rescales the item under this
        // object, so the local scale is then reset to 1.
        GameObject itemTemp = PoolManager.Pools["Items"].Spawn(itemPrefab, Vector3.zero, itemPrefab.transform.rotation).gameObject;

        // transformを設定する前にsetparent
        itemTemp.transform.SetParent(this.transform);

        // 局所スケールを1にする
        itemTemp.transform.localScale = Vector3.one;

        return itemTemp;
    }

    ItemTimerBox CreateItemTimerBox()
    {
        var prefab = PrefabDictionary.Load("Prefabs/Items/ItemTimerBox");
        // The timer box is instantiated fresh rather than taken from the pool, and is parented
        // under this object.
        var g = Instantiate(prefab);
        g.transform.SetParent(this.transform);
        return g.GetComponent<ItemTimerBox>();
    }

    public void CreateCoinNumSetValue(BigInteger value, string typeName = null, Transform startTarget = null, bool reward = false)
    {
        // Unity's integer Range excludes the maximum, so 3 to 6 coins are drawn before
        // CoinNumberReset caps the count.
        int coinCount = UnityEngine.Random.Range(3, 7);
        coinCount = CoinNumberReset(coinCount, value);

        BigInteger moneySmall = value;

        if (coinCount > 1) {
            // Example: 100 gold over 5 coins gives 20 each. BigInteger division truncates, so 10
            // over 3 coins gives 3 each.
            moneySmall /= coinCount;
        }

        // A start point given is kept for this and every later reward spawn until another is given.
        if (startTarget != null) {
            this.startTarget = startTarget;
        }

        CreateMultipleCoin(coinCount, moneySmall, typeName, reward);
    }

    public void CreateRewardsNumSetValue(BigInteger value, string typeName = null, Transform targetTransform = null)
    {
        // The count is value converted to an int, and each spawned item carries 1.
        int count = BigInteger.ToInt32(value);

        CreateMultipleRewardItems(count, 1, typeName, targetTransform);
    }

    /// <summary>
    /// Lowers num one step at a time until it no longer exceeds value. Example: num 5 and value 2
    /// give 2, and value 0 gives 0, so no coin spawns.
    /// </summary>
    int CoinNumberReset(int num, BigInteger value)
    {
        int res = num;

        while (true) {
            if (value >= res) {
                break;
            } else {
                res--;
            }
        }

        return res;
    }

    CoinUI CreateCoin(Transform transform = null)
    {
        GameObject g = CreateItem("coin", transform);
        CoinUI coin = g.GetComponent<CoinUI>();

        return coin;
    }

    void CreateMultipleCoin(int num, BigInteger value, string typeName = null, bool reward = false, Transform transform = null)
    {
        // During an active rebirth no coin spawns and no value is handed out.
        if (GameModel.Current.rebirthActive.Value) return;

        if(cointarget == null) {
            cointarget = UICameraPresenter.Current.uiCurrentBattleState.coinImage.gameObject;
        }

        // Drops entries whose timer box was destroyed, since Unity objects compare equal to null
        // once destroyed.
        itemTimerBoxList.RemoveAll(item => item == null);


        ItemTimerBox itemTimerBox = null;
        // Reward coins skip the timer box, fly from startTarget and pay out when their move
        // finishes. The others join the timer box, which Refresh handles after the loop.
        if (!reward)
        {
            itemTimerBox = CreateItemTimerBox();
            itemTimerBoxList.Add(itemTimerBox);
        }
        for (int i = 0; i < num; i++)
        {
            var coin = CreateCoin();

            var rewardComp = coin.GetComponent<RewardValueBase>();

            rewardComp.SetValue(GameModel, value);

            if (!reward) {
                float localPositionX = 0;

                if (coinSupply != null)
                {
                    localPositionX = coinSupply.transform.localPosition.x;
                }
                else
                {
                    localPositionX = 0;
                }
                coin.Init(cointarget.transform, localPositionX);

                itemTimerBox.coinList.Add(coin);
            } else {
                coin.transform.position = startTarget.position;
                // GiveReward runs on the move's notification, and AddTo ties the subscription to
                // the coin's lifetime.
                coin.MoveToAsync(cointarget.transform).Subscribe(x =>
                {
                    rewardComp.GiveReward();
                }).AddTo(coin);
            }
        }

        if (!reward){
            itemTimerBox.Refresh();
        }
    }

    void CreateMultipleRewardItems(int num, BigInteger value, string type = null, Transform transform = null)
    {
        // Any type other than diamond is treated as mana, and the icon target is fetched again on
        // each call.
        if(type == "diamond") {
            diamondtarget = UICameraPresenter.Current.uiCurrentBattleState.diamondImage.gameObject;
            ShowRewardTypeIcon(diamondtarget);
        } else {
            manatarget = UICameraPresenter.Current.uiCurrentBattleState.manaImage.gameObject;
            ShowRewardTypeIcon(manatarget);
        }

        // Every item in this batch starts at the given transform's local x, or at 0 without one.
        float localPositionX = transform != null ? transform.localPosition.x : 0;

        itemTimerBoxList.RemoveAll(item => item == null);
        ItemTimerBox itemTimerBox = CreateItemTimerBox();
        itemTimerBoxList.Add(itemTimerBox);
        for (int i = 0; i < num; i++)
        {
            CoinUI coin;

            if(type == "diamond") {
                coin = CreateDiamond();
            } else {
                coin = CreateMana();
            }

            var rewardComp = coin.GetComponent<RewardValueBase>();
            
            rewardComp.SetValue(GameModel, value);

            itemTimerBox.coinList.Add(coin);

            if(type == "diamond") {
                coin.Init(diamondtarget.transform, localPositionX);
            } else {
                coin.Init(manatarget.transform, localPositionX);
            }
        }
        itemTimerBox.Refresh();
    }

    void CreateMultipleMana(int num)
    {
        if (manatarget == null)
        {
            manatarget = UICameraPresenter.Current.uiCurrentBattleState.manaImage.gameObject;
        }

        ShowRewardTypeIcon(manatarget);

        for (int i = 0; i < num; i++)
        {
            CoinUI coin = CreateMana();

            var rewardComp = coin.GetComponent<RewardValueBase>();

            rewardComp.SetValue(GameModel, 1);

            // Each mana is worth 1 and uses the shower flight toward the mana icon, with no timer
            // box.
            coin.ShowerInit(manatarget.transform, -1);
        }
    }

    /// <summary>
    /// Used by the gold shower. Value is only logged, since each coin is set to zero and flies
    /// toward targetPoint.
    /// </summary>
    void CreateMultipleRewardItems(int num, BigInteger value, Transform startPoint, Transform targetPoint)
    {
        for (int i = 0; i < num; i++)
        {
            CoinUI coin = CreateCoin();

            Debug.LogWarning("value " + value);

            var rewardComp = coin.GetComponent<RewardValueBase>();

            rewardComp.SetValue(GameModel, 0);

            coin.ShowerInit(targetPoint, 1);
        }
    }

    /// <summary>
    /// Slides the counter icon to a fixed x, 230 when the name contains "Diamond" and -310
    /// otherwise, then back after a delay to where it stood before its first slide.
    /// </summary>
    void ShowRewardTypeIcon(GameObject icon)
    {
        if (!iconReturnPositions.ContainsKey(icon))
        {
            iconReturnPositions[icon] = icon.transform.localPosition;
        }
        Vector3 returnPos = iconReturnPositions[icon];
        Vector3 targetPos;

        if (icon.name.IndexOf("Diamond") != -1) {
            targetPos = new Vector3(230, returnPos.y, 0);
        } else {
            targetPos = new Vector3(-310, returnPos.y, 0);
        }

        // The slide starts from the icon's present position, so a repeated call continues from
        // wherever a running slide left it.
        var curve = new RxTween.BezierCurve(new Vector3[] { icon.transform.localPosition, targetPos });

        var tween = Tweenable.Create<Vector2>(new System.Action<Vector2>(v =>
        {
            // Starting from returnPos keeps its z, and only x and y come from the tween.
            var newValue = returnPos;

            newValue.x = v.x;
            newValue.y = v.y;

            icon.transform.localPosition = newValue;
        })).ToTween(curve.ToCurve<Vector3, Vector2>(v => v)).AddTo(this);

        // When the slide ends, the return toward the recorded x is scheduled.
        tween.Done()
            .Take(1)
            .Subscribe(_ =>
            {
                CloseRewardTypeIcon(icon, returnPos.x);
            });

        tween.Duration = 0.4f;
    }

    void CloseRewardTypeIcon(GameObject icon, float targetPos = 0)
    {
        // Waits 4 seconds, then slides back to targetPos on x while keeping the icon's current y,
        // over 0.4 seconds.
        Observable.Timer(System.TimeSpan.FromSeconds(4)).Take(1).Subscribe(_ =>
        {
            var targetPos1 = new Vector3(targetPos, icon.transform.localPosition.y, 0);

            var curve = new RxTween.BezierCurve(new Vector3[] { icon.transform.localPosition, targetPos1 });

            var tween = Tweenable.Create<Vector2>(new System.Action<Vector2>(v =>
            {
                var newValue = icon.transform.localPosition;

                newValue.x = v.x;
                newValue.y = v.y;

                icon.transform.localPosition = newValue;

            })).ToTween(curve.ToCurve<Vector3, Vector2>(v => v));
            tween.Duration = 0.4f;
        });
    }
}
