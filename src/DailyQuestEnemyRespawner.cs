/*
 * Respawns daily quest enemies as the fixed dummy type with 1000 HP, after a one second respawn
 * time.
 */
#region

using System;
using ScottGarland;
using UniRx;
using UniRx.Diagnostics;

#endregion

public class DailyQuestEnemyRespawner : EnemyRespawnerBase
{
    public DailyQuestEnemyRespawner(IEnemyCamp camp)
        : base(camp)
    {
    }

    protected override TimeSpan RespawnTime
    {
        get { return TimeSpan.FromSeconds(1); }
    }

    protected override EnemyType NextEnemyType()
    {
        return new EnemyType("dq_dummy", (BigInteger)1000);
    }
}
