/*
 * Attack object that moves toward targetPoint every frame. When enabled it runs one attack: a
 * random delay of up to cooldown, then a full cooldown timer, then damage to target and a pooled
 * hit effect, and finally it destroys itself. Damage and effect are skipped while rebirth is
 * active, but destruction still happens.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using PathologicalGames;
using ScottGarland;
using System;

public class MemberAttackBattleBase : MonoBehaviour
{
    public float speed;
    public float cooldown;
    private GameTimer timer;
    public BigInteger damage;
    public IAttackTarget target;
    public GameObject targetPoint;

    private void OnEnable()
    {
        Observable.FromCoroutine((CompositeDisposable disposables) => AttackLoop(disposables))
           .Take(1)
           .Subscribe();
    }

    private void Update()
    {
        // Slerp with speed times deltaTime covers a fraction of the remaining distance each frame,
        // so the motion slows near the target.
        this.transform.position = Vector3.Slerp(this.transform.position, targetPoint.transform.position, speed * Time.deltaTime);
    }

    private IEnumerator AttackLoop(CompositeDisposable disposables)
    {
        var effect = EffectContainer.Instance;
        // The effect id is the object name before "_atk", for example "dog_atk" gives "dog"; the
        // name must contain "_atk".
        int index = name.IndexOf("_atk");
        var id = name.Substring(0, index);


        yield return Observable.Timer(TimeSpan.FromSeconds(Dice.Roll(Dice.Range(0, cooldown)))).StartAsCoroutine();

        timer = new GameTimer(cooldown).AddTo(disposables);
        yield return timer.StartAsCoroutine();
        if (GameModel.Current.rebirthActive.Value)
        {

        }
        else
        {
            target.TakeDamage(damage);
            //MEMO:ダミードッグの場合は爆発エフェクトしない
            if (id != "dami")
            {
                var prefab = effect.GetDeadEffect(id);

                var go = PoolManager.Pools["AttackDead"].Spawn(prefab.GetComponent<ParticleSystem>(), Vector3.zero, prefab.transform.rotation);
                // The effect is parented without keeping its world position and then moved to the
                // attacker's position, so it appears where the attack ended.
                go.transform.SetParent(transform.parent, false);
                go.transform.position = transform.position;
            }
        }
        Destroy(gameObject);
    }
}
