/*
 * Reward that, when given, adds its stored amount to the diamond wallet.
 */
using UniRx;
using UnityEngine;

public class RewardDiamond : RewardValueBase
{
    public override void GiveReward()
    {
        gameModel.MoneyInventory.DiamondWallet.Add(Value);
    }
}
