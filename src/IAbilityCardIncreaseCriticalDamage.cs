/// <summary>
/// A percent ability that additionally exposes an int LeveL.
/// </summary>
public interface IAbilityCardIncreaseCriticalDamage : IPercentAbility
{
    int LeveL { get; }
}
