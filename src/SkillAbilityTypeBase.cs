/*
 * Abstract skill ability type that turns a SkillModel into an ability and serializes itself.
 */
using ScottGarland;
using UniRx;

[DynamicCustomSerializable]
public abstract class SkillAbilityTypeBase : DisposableBase, ISkillAbilityType, ICustomSerializable
{
    public abstract IAbility ToAbility(SkillModel skillModel);

    public abstract object Serialize(object context);
}
