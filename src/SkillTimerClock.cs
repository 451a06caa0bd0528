/*
 * Tracks one skill's remaining cooldown. CreateTimerMove records the skill id and destroys the
 * object if there is no cooldown timer. Otherwise it wraps the remaining time in a
 * TimerContReactive whose time stream updates ClockTime and whose Disposed event destroys the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class SkillTimerClock : MonoBehaviour {

    ReactiveProperty<TimerContReactive> timerContReactive;
    public string Id { get; private set; }

    float clockTime;

    private void Start()
    {
    }

    /// <summary>
    /// スキルクールタイムのオブジェクトを管理する
    /// </summary>
	public void CreateTimerMove(SkillModel skillModel){

        // Id is set before the null check, so even a clock that destroys itself carries the skill
        // id.
        Id = skillModel.SkillType.Id;

        if (skillModel.SkillCooldownTimer == null)
        {
            Destroy(this.gameObject);
            return;
        }
        float time = skillModel.SkillCooldownTimer.TimeRemaining;

        timerContReactive = new ReactiveProperty<TimerContReactive>(new TimerContReactive(time));

        // A ReactiveProperty pushes its current value to each new subscriber, so this handler runs
        // at once for the timer just created.
        timerContReactive.Subscribe(timeCont =>
        {
            timeCont.TimeAsObservable().Subscribe(timer =>
            {
                clockTime = timer;
            }).AddTo(this);

            timeCont.Disposed.Subscribe(_ =>
            {
                Destroy(this.gameObject);
            }).AddTo(this);
        }).AddTo(this);
	}

    public float ClockTime
    {
        get
        {
            return clockTime;
        }
    }
}
