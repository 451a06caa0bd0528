/*
 * Models one stage's enemy camp as reactive state: the current enemy type and its HP are bound to
 * the source dictionary under "current_enemy_type" and "enemy_hp", and changes to them are
 * reported to observers. RespawnEnemy sets a type and fills HP from that type's MaxHP.
 * DealDamageToEnemy lowers HP, clamps it at zero and raises EnemyKilled when HP reaches zero. Both
 * methods throw unless IsActive is true. Subclasses supply rewards through NextRewards and can
 * react to kills by subscribing to EnemyKilled.
 */
using ScottGarland;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

/// <summary>
/// 各ステージごとの敵キャンプ基底がこいつだよ
/// </summary>
public abstract class EnemyCampBase : ChangeObservableModelBase, IAttackTarget, IEnemyCamp
{
    /// <summary>
    /// Starts false and is not bound to the source here; subclasses write it through IsLeave.
    /// </summary>
    ReactiveProperty<bool> isLeave = new ReactiveProperty<bool>(false);
    /// <summary>
    /// 現在のステージから脱出しようとしているなら <c>true</c>。
    /// </summary>
    public IReactiveProperty<bool> IsLeave {
        get { return isLeave; }
    }

    /// <summary>
    /// 脱出していないなら <c>true</c>。
    /// </summary>
    public IReactiveProperty<bool> IsActive {
        get { return isActive; }
    }
    /// <summary>
    /// Starts false, so RespawnEnemy and DealDamageToEnemy throw until something sets IsActive to
    /// true.
    /// </summary>
    ReactiveProperty<bool> isActive = new ReactiveProperty<bool>(false);

    /// <summary>
    /// 現在出現している敵種。
    /// </summary>
    public IReadOnlyReactiveProperty<EnemyType> CurrentEnemyType {
        get { return currentEnemyType; }
    }
    ReactiveProperty<EnemyType> currentEnemyType;

    /// <summary>
    /// 現在の敵のHP。
    /// </summary>
    public IReadOnlyReactiveProperty<BigInteger> EnemyHP {
        get { return enemyHP; }
    }
    ReactiveProperty<BigInteger> enemyHP;

    /// <summary>
    /// Stays null until EnemyKilled() is first called, and kills raise no event while it is null.
    /// </summary>
    Subject<EnemyKilledEvent> enemyKilled;
    /// <summary>
    /// 敵を倒したときに発行されるイベント。
    /// </summary>
    public IObservable<EnemyKilledEvent> EnemyKilled()
    {
        // The subject is created on the first call, and every later call returns the same
        // instance.
        return enemyKilled ?? (enemyKilled = new Subject<EnemyKilledEvent>());
    }

    public EnemyCampBase(IDictionary<string, object> source)
    {
        currentEnemyType = new ReactiveProperty<EnemyType>();
        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, currentEnemyType, source, "current_enemy_type", null);
        this.ObserveChanges(currentEnemyType);
        enemyHP = new ReactiveProperty<BigInteger>(0);
        ExplicitTypeSerializer.BindWithDefault(Constants.Serializer, enemyHP, source, "enemy_hp", null);
        this.ObserveChanges(enemyHP);
    }

    /// <summary>
    /// =DealDamageToEnemy
    /// </summary>
    bool IAttackTarget.TakeDamage(BigInteger damage)
    {
        // Callers that hold only IAttackTarget reach the virtual DealDamageToEnemy, so a subclass
        // override applies to them as well.
        return DealDamageToEnemy(damage);
    }
    
    /// <summary>
    /// このステージから脱出できるような状態になったら発行される。
    /// </summary>
    public virtual IEnumerable<RewardBase> NextRewards()
    {
        // The base class yields nothing, so a camp that does not override this gives no rewards.
        yield break;
    }

    /// <summary>
    /// 指定した敵を出現させる。
    /// 複数体は出現出来ません。生存している場合は上書き。
    /// </summary>
    public virtual void RespawnEnemy(EnemyType enemyType)
    {
        if (!isActive.Value)
        {
            throw new InvalidOperationException();
        }
        
        currentEnemyType.Value = enemyType;
        // Any living enemy is replaced and its HP is refilled. For example, at 120 HP, respawning
        // a type whose MaxHP is 500 sets HP to 500.
        enemyHP.Value = currentEnemyType.Value.MaxHP;
    }

    //死亡、次のステージNEXTに行く前に敵HPを攻撃力分削っている
    public void ResetHp(BigInteger hp)
    {
        currentEnemyType.Value.ResetMaxHp(hp);
        // Sets HP directly, with no IsActive check and no kill event, even when hp is zero.
        enemyHP.Value = hp;
    }

    /// <summary>
    /// 現在(のステージ&Wave)の敵を倒す。誰かが叩くたびにそれぞれ呼ぶ形。
    /// </summary>
    /// <returns><c>false</c> if 倒せなかったら.</returns>
    public virtual bool DealDamageToEnemy(BigInteger damage)
    {
        if (!isActive.Value)
        {
            throw new InvalidOperationException();
        }
        
        if (currentEnemyType.Value == null)
        {
            // With no enemy spawned there is nothing to hit, so the damage is ignored.
            return false;
        }
        
        if (enemyHP.Value <= 0)
        {
            // An enemy already at zero HP can't be hit again, which stops a second kill event for
            // the same enemy.
            return false;
        }
        
        // Clamps damage so HP never goes negative. For example, 30 HP and 50 damage gives damage
        // 30 and a new HP of 0.
        if (damage >= enemyHP.Value)
            damage = enemyHP.Value;
        
        var newEnemyHP = enemyHP.Value - damage;
        // Kept so the code can tell afterwards whether a kill subscriber swapped in another enemy
        // type.
        var enemyType = currentEnemyType.Value;
        // The kill event fires before the new HP is stored, so a subscriber still reads the old HP
        // value; an enemy that a subscriber respawned keeps its new HP.
        if (newEnemyHP <= 0 && enemyKilled != null)
        {
            enemyKilled.OnNext(new EnemyKilledEvent());
        }

        // If a subscriber respawned the same type instance, the comparison still matches and HP is
        // then set to the computed 0.
        if (currentEnemyType.Value == enemyType)
            enemyHP.Value = newEnemyHP;
        // Returns true for any hit that lands, fatal or not; false only when there is no enemy or
        // it is already dead.
        return true;
    }
}
