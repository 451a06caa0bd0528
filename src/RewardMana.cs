/*
 * Reward that, when given, adds its stored amount to the KakeraWallet.
 */
using UnityEngine;

public class RewardMana : RewardValueBase {
	public override void GiveReward ()
	{
		// 数量分報酬
		gameModel.MoneyInventory.KakeraWallet.Add (Value);
	}
}
