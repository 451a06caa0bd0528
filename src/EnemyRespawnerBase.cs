/*
 * Base for enemy respawners tied to one camp. While the camp is active it listens for the enemy
 * leaving or its HP reaching zero and runs a delayed respawn coroutine. Subclasses supply the next
 * enemy type and may override Respawn and the coroutine.
 */
#region

using System;
using System.Collections;
using ScottGarland;
using UniRx;
using UniRx.Diagnostics;

#endregion

public abstract class EnemyRespawnerBase : DisposableBase
{
    private static readonly Logger logger = new Logger("EnemyRespawnerBase");
    protected bool isRespawning;

    public EnemyRespawnerBase(IEnemyCamp camp)
    {
        Camp = camp;

        // A SerialDisposable disposes the previous subscription on each assignment, so repeated
        // activations never leave stacked listeners.
        var respawnDisposable = new SerialDisposable().AddTo(Disposables);
        Camp.IsActive.Subscribe(x =>
        {
            if (x)
            {
                // A camp that becomes active with no enemy gets one at once, without the
                // coroutine's wait.
                if (Camp.CurrentEnemyType.Value == null)
                {
                    Respawn();
                }

                var isLeave = Camp.IsLeave.SelectMany(_ => RespawnCoroutine().ToObservable());
                // HP at or below zero counts as a kill, so overkill damage that drives HP negative
                // still triggers a respawn.
                var isHp = Camp.EnemyHP.Where(hp => hp <= (BigInteger)0)
                    .SelectMany(_ => RespawnCoroutine().ToObservable());
                respawnDisposable.Disposable = isLeave.Merge(isHp).Subscribe();
            }
            else
            {
                // A respawn stopped during its wait clears the flag, so the next activation respawns.
                respawnDisposable.Disposable = null;
                isRespawning = false;
            }
        }).AddTo(Disposables);
    }

    public IEnemyCamp Camp { get; private set; }

    protected virtual EnemyType NextEnemyType(BigInteger hp)
    {
        return null;
    }

    protected virtual void Respawn()
    {
        Camp.RespawnEnemy(NextEnemyType());
    }

    protected virtual IEnumerator RespawnCoroutine()
    {
        // The flag makes overlapping triggers, such as a leave and a kill together, produce a
        // single respawn. The finally clears it even if Respawn throws.
        if (!isRespawning)
        {
            isRespawning = true;
            yield return new UnityEngine.WaitForSeconds(0.5f);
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

    protected abstract TimeSpan RespawnTime { get; }

    protected abstract EnemyType NextEnemyType();
}
