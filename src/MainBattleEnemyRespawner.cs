/*
 * Respawns main battle enemies with a random stage enemy id and HP scaled to the current round.
 * The coroutine draws the id before its wait and waits longer for the first enemy of a new stage.
 * The stage service is fetched from GameModel.Current on first use and then cached.
 */
#region

using System;
using System.Collections;
using ScottGarland;
using UniRx;

#endregion

public class MainBattleEnemyRespawner : EnemyRespawnerBase
{
    private CurrentStageService CurrentStageService { get; set; }
    private float defualtTimerSpeed = 0.5f;
    /// <summary>
    /// Set by the coroutine or by Respawn, then read by both NextEnemyType overloads.
    /// </summary>
    private string currentEnemyId = string.Empty;
    /// <summary>
    /// Starts empty, so the first coroutine run always records the current stage as new.
    /// </summary>
    private string lastStageNumber = string.Empty;

    public MainBattleEnemyRespawner(IEnemyCamp camp)
        : base(camp)
    {
    }

    protected override TimeSpan RespawnTime
    {
        get { return TimeSpan.FromSeconds(1); }
    }

    protected override EnemyType NextEnemyType()
    {
        return new EnemyType(currentEnemyId, (BigInteger)1000);
    }

    protected override EnemyType NextEnemyType(BigInteger hp)
    {
        return new EnemyType(currentEnemyId, hp);
    }

    protected override void Respawn()
    {
        if (CurrentStageService == null)
        {
            CurrentStageService = GameModel.Current.CurrentStageService;
        }

        // When FirstEnmey is false, Respawn draws its own id, replacing any id drawn before the
        // coroutine's wait.
        if (CurrentStageService.FirstEnmey == false)
        {
            currentEnemyId = CurrentStageService.GetRandomId();
        }

        // HP comes from the camp's current round, so it grows with round progress, not with the
        // stage number.
        var hp = CalculatorContainer.MonsterHp(GameModel.Current.MainBattleCamp.Progress.Round.Value);
        Camp.RespawnEnemy(NextEnemyType(hp));
    }

    protected override IEnumerator RespawnCoroutine()
    {
        if (!isRespawning)
        {
            isRespawning = true;
            //必須將隨機id寫在這裡取得 否則會比原respawner還要慢一步
            if (CurrentStageService == null)
            {
                CurrentStageService = GameModel.Current.CurrentStageService;
            }

            currentEnemyId = CurrentStageService.GetRandomId();

            var stageNumber = CurrentStageService.StageBaseNumber.Value;
            // Defaults to 0.5 s. Example: the stage goes from "1" to "2" while FirstEnmey is true,
            // so the wait becomes 1.0 s.
            var time = defualtTimerSpeed;
            // The stage is recorded whether or not FirstEnmey is set, so the longer wait can
            // happen only on the first respawn after a stage change.
            if (lastStageNumber != stageNumber)
            {
                lastStageNumber = stageNumber;
                if (CurrentStageService.FirstEnmey) time = defualtTimerSpeed * 2.0f;
            }
            yield return new UnityEngine.WaitForSeconds(time);
            try
            {
                Respawn();
            }
            finally
            {
                isRespawning = false;
            }
        }
    }
}
