/// <summary>
/// Turns an EvaModel into an IAbility.
/// </summary>
public interface IEvaAbilityType
{
    IAbility ToAbility(EvaModel evaModel);
}
