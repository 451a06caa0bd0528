/*
 * Grants one mana each time the main battle reaches a round of 50 or more that is a multiple of
 * 10, such as 50 or 60, but not 40 or 55.
 */
using System;
using ScottGarland;
using UniRx;
using UnityEngine;

public class RewardManaBox : MonoBehaviour
{
	private GameModel gameModel;

	private void Awake(){
		gameModel = GameModel.Current;
	}

	private void Start ()
	{
		// Round更新してから1マナ
		gameModel.MainBattleCamp.Progress.Round
			.Subscribe (round => {

				// 50以上で10の倍数
				if(round >= 50 && round % 10 == 0){
					
					// 報酬受け取り済みではない場合
					if(!gameModel.Statistics.StageManaTake.Value){
						// The flag is set before granting, so a repeat emission of the same round
						// grants nothing. Any other round clears it for the next qualifying one.
						gameModel.Statistics.StageManaTake.Value = true;
						UICameraPresenter.Current.itemTypeBox.CreateRewardMana(1);
					}
					
				} else {
						
					// 10の倍数じゃなかったら、変わるたびにフラグ変更してあげる
					if(gameModel.Statistics.StageManaTake.Value){
						gameModel.Statistics.StageManaTake.Value = false;
					}
				}
			
			})
			.AddTo (this);
	}
}
