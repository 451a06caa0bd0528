/*
 * Binds the battle screen's HUD to reactive model streams: enemy name and HP bar, wave counter,
 * gold, diamond and mana texts, and on wave 11 a leave toggle with a boss countdown. Refresh sets
 * up all the subscriptions. Each new CurrentEnemyType value switches the HUD between the wave
 * display (NormalBattle) and boss mode (LeaveToNormalBattleOrDareBoss). Boss-mode subscriptions go
 * into disposableList, which is cleared when another wave-11 enemy arrives or on rebirth. All
 * other subscriptions end with this component through AddTo(this).
 */
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using ScottGarland;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class UICurrentBattleState : ScreenModelBase {
    public Image enemyHpImage;
    public Text enemyName;
    public Text enemyHpText;
    public GameObject tapTimeOb;
    public Image bossTapTimeImage;
    public Text tapTimeText;
    public Image coinImage;
    public Image diamondImage;
    public Text diamondText;
    public Image manaImage;
    public Text manaText;
    public Text coinText;
    public GameObject waveOb;
    public Image enemyIconImage;
    public Text waveText;
    public Button LeaveButton;
    public StageNumberView stageNumberView;

    SpriteContainerBox spriteContainerBox;

    List<IDisposable> disposableList = new List<IDisposable>();

    private Vector3 diamondStartPos = new Vector3(710, -213, 0);
    private Vector3 manaStartPos = new Vector3(-800, -200, 0);

    void Awake() {
        spriteContainerBox = SpriteContainerBox.Current;

        // Awake places the diamond and mana icons at fixed local offsets before any Refresh runs.
        diamondImage.transform.localPosition = diamondStartPos;
        manaImage.transform.localPosition = manaStartPos;
    }

    public override void HideModel(bool hide, bool sound = true){}
    public override void Refresh () {
        var mainbattlecamp = GameModel.MainBattleCamp;

        //REBIRTHしたら
        GameModel.rebirthActive.Subscribe(active => {
            if (active) {
                // disposableList entries are not tied to this component through AddTo, so they are
                // disposed here before the object is destroyed.
                disposableList.ForEach(d => d.Dispose());
                Destroy(gameObject);
            }
        }).AddTo(this);

        // These locals are shared by the closures below: maxhp is reset for each enemy, and the
        // leave-button handler reads currentHp.
        BigInteger maxhp = (BigInteger) 0;
        BigInteger currentHp = (BigInteger) 0;

        int waveNum = 0;
        // This is subscribed before CurrentEnemyType so waveNum already holds the wave when the
        // enemy handler checks it.
        mainbattlecamp.Progress.Wave.Subscribe(wave => { waveNum = wave; }).AddTo(this);
        var leaveImage = LeaveButton.GetComponent<Image>();

        //敵のスプライト画像をせっとする
        mainbattlecamp.CurrentEnemyType.Subscribe(s => {
            //敵の名前をセットする
            enemyName.text = s.GetName();
            maxhp = s.MaxHP;
            // Wave 11 counts as the boss stage, after the ten normal waves that NormalBattle shows
            // as "n / 10".
            if (waveNum == 11) {

                // This drops the previous boss setup's click and IsLeave handlers so they don't
                // stack up for each boss.
                foreach (var disposable in disposableList) {
                    disposable.Dispose();
                }
                waveOb.SetActive(false);
                LeaveButton.gameObject.SetActive(true);
                SetLeaveButtonImage(leaveImage, mainbattlecamp.Progress.Leave);

                var d =  LeaveButton.onClick.AsObservable().Subscribe(a => {
                    // The leave state only toggles while the enemy still has HP left.
                    if (currentHp != (BigInteger) 0) {
                        var leave = !mainbattlecamp.Progress.Leave;
                        mainbattlecamp.Progress.Leave = leave;
                        SetLeaveButtonImage(leaveImage, leave);

                        if (mainbattlecamp.Progress.CanOperation.Value) {
                            mainbattlecamp.Progress.CanOperation.Value = false;
                        }
                    }
                });

                disposableList.Add(d);

                LeaveToNormalBattleOrDareBoss();
 
            } else {
                NormalBattle(waveNum);
            }

        }).AddTo(this); 

        //敵のHPが変更されたら
        mainbattlecamp.EnemyHP.Subscribe(enemyhp => {
            // Raising maxhp to the incoming HP keeps the fill at or below 1.
            if (maxhp < enemyhp) maxhp = enemyhp;
            currentHp = enemyhp;
            enemyHpText.text = NumberDigitsController.GainShowNumbers(enemyhp);
            // The integer division truncates to a whole percent. For example, 50 HP of 200 gives
            // 5000/200 = 25, so the fill is 0.25.
            enemyHpImage.fillAmount = BigInteger.ToInt32((enemyhp * (BigInteger) 100)/ maxhp)*0.01f;
        }).AddTo(this);

        GameModel.MoneyInventory.GoldWallet.Subscribe(a => {
            // Gold uses the wallet's own ToString, while diamonds and mana go through
            // GainShowNumbers.
            coinText.text = GameModel.MoneyInventory.GoldWallet.ToString();
        }).AddTo(this);

        GameModel.MoneyInventory.DiamondWallet.Subscribe(diamond => {
            diamondText.text = NumberDigitsController.GainShowNumbers(diamond);
        }).AddTo(this);

        GameModel.MoneyInventory.KakeraWallet.Subscribe(Kakera => {
            manaText.text = NumberDigitsController.GainShowNumbers(Kakera);
        }).AddTo(this);

        stageNumberView.Init(GameModel);
    }

    private void NormalBattle (int waveNum) {

        if (!waveOb.activeSelf) waveOb.SetActive(true);
        if (LeaveButton.gameObject.activeSelf) LeaveButton.gameObject.SetActive(false);
        if (tapTimeOb.activeSelf) tapTimeOb.SetActive(false);

        waveText.text = waveNum.ToString() + " / 10";
    }

    private void LeaveToNormalBattleOrDareBoss () {

        var mainbattlecamp = GameModel.MainBattleCamp;
        var bossBattle = mainbattlecamp.BossBattleReactive;

        //leaveがONになったら
        var d1 = mainbattlecamp.IsLeave.Subscribe(leave => {
            //leaveがON
            if (leave) {
                //ボスのタイムカウントを止める
                var d = bossBattle.Subscribe(b => b.DisposableListForeach());
                disposableList.Add(d);
                tapTimeOb.SetActive(false);

            //leaveがoff
            } else {
                tapTimeOb.SetActive(true);

                //あとはボスのタイムが元に戻るようにする
                var d2 = bossBattle.Subscribe(b => {
                    // The countdown is rebuilt from the base BossCooldown scaled by the ability
                    // card's multiplier, then restarted.
                    var plus = AbilityCardIncreaseBossBattleTime.GetCardBattleTimeMultiplier(abilityOwner);
                    b.TemporaryBossCooldown = CalculatorContainer.BossBattleTimer(b.BossCooldown, plus);
                    b.InitTimeAndContStart();

                    // The tick handle is kept on the boss object. The fill is t over
                    // TotalBossCooldown, and the text shows one decimal place, so 12.34 becomes
                    // "12.3".
                    b.AddTimeIDisposable = b.TimeAsObservable().Subscribe(t => {
                        bossTapTimeImage.fillAmount = (float)(t/b.TotalBossCooldown);
                        tapTimeText.text = string.Format("{0:f1}", t);
                    }).AddTo(this);
                });
                disposableList.Add(d2);
            }

        });

        disposableList.Add(d1);

    }

    /// <summary>
    /// When leave is on, the button shows the boss icon, and otherwise the escape icon.
    /// SetNativeSize then resizes the button to fit the new sprite.
    /// </summary>
    private void SetLeaveButtonImage (Image leaveImage, bool leave) {
        if (leave) {
            leaveImage.sprite = spriteContainerBox.CommonSprite["icon_boss"];
        } else {
            leaveImage.sprite = spriteContainerBox.CommonSprite["icon_escape"];
        }

        leaveImage.SetNativeSize();
    }
}
