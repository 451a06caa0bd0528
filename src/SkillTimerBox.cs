/*
 * Keeps one cooldown clock per skill id under this transform. CreateTimerClock drops destroyed
 * clocks, skips ids that are already present and otherwise instantiates the clock prefab.
 * GetTotalTimer sums the remaining times of the live clocks. Both call Remove first, so clocks
 * that destroyed themselves are neither matched nor counted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class SkillTimerBox : MonoBehaviour
{

    /// <summary>
    /// Loaded from Resources when the first clock is created, then reused.
    /// </summary>
    GameObject prefab;

    List<SkillTimerClock> skillTimerClock = new List<SkillTimerClock>();
    ReactiveProperty<float> totalTimer = new ReactiveProperty<float>(0);

    private void Awake()
    {
    }

    public void CreateSkillTimerClock(SkillModel skillModel)
    {
        Remove();

        bool canCreate = true;

        // The return inside the lambda only ends the call for that element; the scan goes on, but
        // canCreate stays false.
        skillTimerClock.ForEach(x =>
        {
            if (x.Id == skillModel.SkillType.Id)
            {
                canCreate = false;
                return;
            }
        });

        //作れない
        if (!canCreate)
        {
            return;
        }

        if (prefab == null)
        {
            //　プレハブを読み込んで生成
            prefab = Resources.Load("Prefabs/SkillEvent/SkillTimerClock") as GameObject;
        }

        GameObject skillClock = Instantiate(prefab);
        skillClock.transform.SetParent(this.transform, false);

        SkillTimerClock skillTimerClockScript = skillClock.GetComponent<SkillTimerClock>();
        // The clock may destroy itself here if the skill has no cooldown timer. It is still added,
        // and a later Remove drops it once Unity treats it as null.
        skillTimerClockScript.CreateTimerMove(skillModel);

        skillTimerClock.Add(skillTimerClockScript);
    }

    /// <summary>
    /// 常に値をチェックして数値をMoneyAdConttainer送る
    /// </summary>
    /// <value>The get total timer.</value>
    public float GetTotalTimer
    {
        get
        {
            // Example: clocks at 12.5 and 30 give 42.5.
            float totalTimer = 0;
            Remove();
            skillTimerClock.ForEach(clock =>
            {
                totalTimer += clock.ClockTime;
            });

            return totalTimer;
        }
    }

    /// <summary>
    /// TotalTimerItmeを生成した際送信する処理
    /// </summary>
    public IObservable<float> TotalTimerAsObservable()
    {
        return totalTimer.AsObservable();
    }

    private void Remove()
    {
        // Relies on Unity's overloaded equality, under which a destroyed component compares equal
        // to null.
        skillTimerClock.RemoveAll(clock =>
        {
            return clock == null;
        });
    }
}
