/// <summary>
/// An ability whose effect is expressed as a double PercentValue.
/// </summary>
public interface IPercentAbility : IAbility
{
    double PercentValue { get; }
}
