/// <summary>
/// A percent ability that also carries an integer LeveL.
/// </summary>
public interface IAbilityCardIncreaseMonsterGoldRatio : IPercentAbility
{
    int LeveL { get; }
}
