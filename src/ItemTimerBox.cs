/*
 * Refresh waits waitTimer seconds (3 after Awake), then flies each coin in coinList to the battle
 * coin image and grants its reward on arrival. Coins that are already claimed are skipped, and all
 * coins are skipped during rebirth. The box then destroys itself, while the flights already
 * started keep running.
 */
using UnityEngine;
using UniRx;
using System;
using System.Collections.Generic;
using ScottGarland;

public class ItemTimerBox : MonoBehaviour
{
    float waitTimer;
    public List<CoinUI> coinList = new List<CoinUI>();

    void Awake()
    {
        waitTimer = 3;
    }

    public void Refresh()
    {
        var target = UICameraPresenter.Current.uiCurrentBattleState.coinImage.gameObject;

        //コールーチンを使用せず
        TimerAsToObservable.Take(1).Subscribe(_ =>
        {
            coinList.ForEach(x =>
            {
                if (x.stopCountDown || GameModel.Current.rebirthActive.Value) return;

                x.MoveToAsync(target.transform).Take(1).Subscribe(__=>
                {
                    x.GetComponent<RewardValueBase>().GiveReward();
                });
            });
            Destroy(gameObject);

        }).AddTo(this);
    }

    /// <summary>
    /// Each read builds a new timer from waitTimer's current value.
    /// </summary>
    public IObservable<Unit> TimerAsToObservable
    {
        get
        {
            return Observable.Timer(TimeSpan.FromSeconds(waitTimer)).AsUnitObservable();
        }
    }
}
