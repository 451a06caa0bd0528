/*
 * Base for rewards: SetValue stores the amount and game model, and subclasses override GiveReward,
 * which does nothing here.
 */
using ScottGarland;
using UnityEngine;

public class RewardValueBase : MonoBehaviour
{
    public BigInteger Value { get; private set; }

    // Use this for initialization
    void Start()
    {

    }

    public GameModel gameModel { get; private set; }

    /// <summary>
    /// Must run before GiveReward, since subclasses read gameModel and Value.
    /// </summary>
    public void SetValue(GameModel gameModel, BigInteger value)
    {
        Value = value;
		this.gameModel = gameModel;
    }

    public virtual void GiveReward()
    {

    }
}
