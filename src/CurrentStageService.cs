/*
 * Picks the enemy id for the current round and wave from the stage table, and publishes the
 * stage's background number through a reactive property. GetRandomId reads the round, wave and
 * leave state from mainBattleCamp.Progress and looks up stageTypeContainer.AllStage by round. The
 * first-enemy flag starts false and stays true once FinishedFirstEnemy is called.
 */
using System;
using UniRx;
using UnityEngine;

public class CurrentStageService : DisposableBase {
    MainBattleCamp mainBattleCamp;
    StageTypeContainer stageTypeContainer;
    ReactiveProperty<string> stageBaseNumber;
    //==============================================================================
    public CurrentStageService(MainBattleCamp mainBattleCamp, StageTypeContainer stageTypeContainer) {
        this.mainBattleCamp = mainBattleCamp;
        this.stageTypeContainer = stageTypeContainer;
        this.FirstEnmey = false;
    }
    //==============================================================================
    public bool FirstEnmey { get; private set; }
    //==============================================================================
    public IReactiveProperty<string> StageBaseNumber { get {return stageBaseNumber = stageBaseNumber ?? new ReactiveProperty<string>(string.Empty);} }
    //==============================================================================
    public void FinishedFirstEnemy()
    {
        FirstEnmey = true;
    }
    //==============================================================================
    public string GetRandomId() {
        var result = default(string);
        // Rounds above 240 wrap into 1..240: round 241 becomes 1, and round 480 gives 0, which is
        // then mapped to 240.
        var round = mainBattleCamp.Progress.Round.Value;
        if(round > 240) {
                round %= 240;
             if (round == 0 ) {
                round = 240;
             }
        }
        // AllStage is indexed by the round value itself, not by round minus one.
        var getStage = stageTypeContainer.AllStage[round];
        // Set on every call, even when the stage has not changed.
        StageBaseNumber.Value = getStage.StageBgNumber;
        
       
        if(!mainBattleCamp.Progress.Leave)  // ui出場狀態
        {

            // Wave 11 returns the stage boss; this is checked only when Leave is false, so the
            // other branch never yields a boss.
            if(mainBattleCamp.Progress.Wave.Value == 11)
            {
                result = getStage.Boss;
            }
            else
            {
                result = GetRandEnemyId(getStage.Enemys);
            }
        }
        else  //越戰越強狀態
        {
            result = GetRandEnemyId(getStage.Enemys);
        }

        return result;
    }
    //==============================================================================
    string GetRandEnemyId (string[] enemys) {
        // Unity's integer Random.Range excludes the upper bound, so num is a valid index from 0 to
        // Length - 1.
        var num = UnityEngine.Random.Range (0, enemys.Length);
        return enemys[num];
    }
    //==============================================================================
}
