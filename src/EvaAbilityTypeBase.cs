/// <summary>
/// Base of the ability types an Eva carries, read from data by "class".
/// </summary>
[DynamicCustomSerializable]
public abstract class EvaAbilityTypeBase : IEvaAbilityType, ICustomSerializable
{
    public abstract IAbility ToAbility(EvaModel evaModel);

    public abstract object Serialize(object context);
}
