/*
 * Runs once at load when the player returns from an absence, or when an earlier amount is still
 * recorded. It computes the gold earned while away from the main battle's current round and enemy
 * and the members' per-second damage, stores it in GoldWhenResumeCount and may show a dialog. It
 * then clears the return time and destroys its own object.
 */
using System;
using System.Linq;
using UniRx;
using ScottGarland;
using UnityEngine;

/// <summary>
/// 離席後再開した際の参加させる「ゴールド」
/// </summary>
public class GoldWhenResume : MonoBehaviour
{
	private GameModel gameModel;

	private void Awake ()
	{
		gameModel = GameModel.Current;
		OnLoaded ();
	}

	private void OnLoaded ()
	{
		var time = gameModel.Statistics.ComeBackTime.Value;
		
		// 初めてのお戻りでない場合は削除
		if(time == null && gameModel.Statistics.GoldWhenResumeCount.Value == 0){
			Destroy(gameObject);
			return;
		}
		// Elapsed seconds since leaving, measured in UTC so it matches a time stored in UTC; none when
		// only an unclaimed amount is left from before.
		TimeSpan totalTime = time == null ? TimeSpan.Zero : DateTime.UtcNow - time.Value;
	
		var timeCalc = new BigInteger (1);

		// The amount stored by the previous run is fed into the calculation together with the new
		// elapsed time.
		var count = gameModel.Statistics.GoldWhenResumeCount.Value;

		// 現在のバトルで使用するモンスター

		var mainBattleCamp = gameModel.MainBattleCamp;
		
		//メンバーの秒間ダメージを取得する
		var allDamage = gameModel.CurrentAllDamageService.MemberSecondAllDamage.Value;
	
		// 経過時間,離席前所持金、使用するモンスター（今はメインバトルのみ）
		mainBattleCamp.CurrentEnemyType
			.Take(1)
			.Subscribe(enemy => {
				var round = mainBattleCamp.Progress.Round.Value;

				var monsterHp = CalculatorContainer.MonsterHp (round);

				var baseRewardGold = CalculatorContainer.StageBaseGold (monsterHp, round);
			
				var rewardGold = CalculatorContainer.GoldWhenResume (count, baseRewardGold, enemy.MaxHP, timeCalc.Multiply (totalTime.TotalSeconds), allDamage);
				
				// The computed reward replaces the stored count rather than adding to it.
				gameModel.Statistics.GoldWhenResumeCount.Value = rewardGold;

				// The dialog appears only when the megu tutorial flag is set and only for a
				// nonzero amount.
				if(gameModel.TutorialInventory.megu.Value && rewardGold != 0)
				{
					var dialog = EventCameraPresenter.Current.dialogViewContainer.CreateGoldWhenResumeDialog();
					dialog.Init(rewardGold);
				}
			})
			.AddTo (this);
		
		gameModel.Statistics.ComeBackTime.Value = null;
		Destroy(gameObject);
	}
}
