/*
 * Tracks main battle progress as reactive round, wave and boss values bound to "round", "wave" and
 * "boss" in the source, plus a CanOperation flag that is not saved. NextWave steps through waves 1
 * to 11, then wraps to wave 1 and raises the round, up to 2000. It updates the max-stage statistic
 * on GameModel.Current and disposes any boss timers. A BossBattle with a 30 second cooldown is
 * created on first use and writes its leave flag straight into Boss.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;
using UnityEngine;

/// <summary>
/// メインバトルの進捗状態。
/// </summary>
public class MainBattleProgress : ChangeObservableModelBase
{
    /// <summary>
    /// 現在が何ステージか
    /// </summary>
    public IReactiveProperty<int> Round { get; private set; }

    /// <summary>
    /// 現在がどのWaveか
    /// </summary>
    public IReactiveProperty<int> Wave { get; private set; }

    /// <summary>
    /// <c>true</c> if ボス戦か.
    /// </summary>
    public IReactiveProperty<bool> Boss { get; private set; }

    /// <summary>
    /// <c>true</c> if 攻撃等できるか.
    /// </summary>
    public IReactiveProperty<bool> CanOperation { get; private set; }
    /// <summary>
    /// 次のWaveに進める。
    /// </summary>
    public void NextWave()
    {
        if (Leave)
        {
            return;
        }

        if (!CanOperation.Value)
        {
            return;
        }

        // Wave 11 is the last wave of a round; for example, round 5 wave 11 becomes round 6 wave
        // 1.
        if(Wave.Value == 11)
        {
            Wave.Value = 1;
            // At round 2000 the wave still wraps to 1, but the round stays 2000.
            if (Round.Value < 2000) {
                ++Round.Value;
                // The statistic is only ever raised here, never lowered.
                var stageMax = GameModel.Current.Statistics.StageTotalCount.Value;
                if (Round.Value > stageMax) {
                    // 最大ステージ更新
                    GameModel.Current.Statistics.StageTotalCount.Value = Round.Value;
                }
            }

            // ボスタイマー系dispose
            if(bossBattleReactive != null && bossBattleReactive.Value != null)
            {
                // Reads the field rather than the property, so no BossBattle is created just to be
                // disposed.
                bossBattleReactive.Value.DisposableListForeach();
            }
        }
        else
        {
            ++Wave.Value;
        }
    }

    /// <summary>
    /// 保存対象の<see cref="Boss"/>を呼び出すのは何となく気が進まないのでエイリアス為にpropertyを作っちゃう…
    /// </summary>
    public bool Leave
    {
        // Leave is Boss under another name, so NextWave does nothing while Boss is true.
        get { return Boss.Value; }
        set { Boss.Value = value; }
    }

    ReactiveProperty<BossBattle> CreateBossBattle()
    {
        // Passing Boss lets the battle's LeaveBattle read and write the saved boss flag.
        return new ReactiveProperty<BossBattle>(new BossBattle(30, Boss));
    }

    IReactiveProperty<BossBattle> bossBattleReactive;
    /// <summary>
    /// ボス戦闘管理
    /// </summary>
    public IReactiveProperty<BossBattle> BossBattleReactive
    {
        get
        {
            // Created on first read, and the same instance is returned after that.
            return bossBattleReactive ?? (bossBattleReactive = CreateBossBattle());
        }
    }

    /// <summary>
    ///テスト初期化処理
    /// </summary>
    public void ModelReset()
    {
        //インスタンス初期化 -ローカル保存先のデータはセーブ時に上書きされる
        Wave.Value = 1;
        // Only the three saved values are reset; CanOperation and any existing BossBattle are left
        // as they are.
        Boss.Value = false;
        Round.Value = 1;
    }    
    
    public MainBattleProgress(IDictionary<string, object> source)
    {

        this.Round = new ReactiveProperty<int>(1);
        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, Round, source, "round", null);
        this.ObserveChanges(Round);

        // 初回起動時の振りを見るため
        var stageMax = GameModel.Current.Statistics.StageTotalCount.Value;
        // Checked after binding, so a loaded round higher than the recorded maximum raises the
        // statistic.
        if (Round.Value > stageMax)
        {
            // 最大ステージ更新
            GameModel.Current.Statistics.StageTotalCount.Value = Round.Value;
        }

        this.Wave = new ReactiveProperty<int>(1);
        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, Wave, source, "wave", null);
        this.ObserveChanges(Wave);

        this.Boss = new ReactiveProperty<bool>(false);
        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, Boss, source, "boss", null);
        this.ObserveChanges(Boss);

        // Not bound to the source, so it is true again after every load.
        this.CanOperation = new ReactiveProperty<bool>(true);

        bossBattleReactive = null;

        //過去のバージョンでボス戦がおかしくなってしまった人用
        if (Wave.Value < 11 && Boss.Value)
        {
            // A saved boss flag before wave 11 is treated as invalid and cleared.
            Boss.Value = false;
        }
    }
}
