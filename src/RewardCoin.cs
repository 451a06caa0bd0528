using UnityEngine;

public class RewardCoin : RewardValueBase
{
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Pays the set value into the gold wallet.
	/// </summary>
	public override void GiveReward ()
	{
		gameModel.MoneyInventory.GoldWallet.Add (Value);
	}
}
