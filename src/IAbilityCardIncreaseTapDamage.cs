/// <summary>
/// A percent ability that also reports a LeveL as an int.
/// </summary>
public interface IAbilityCardIncreaseTapDamage : IPercentAbility
{
    int LeveL { get; }
}
