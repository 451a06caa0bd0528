/// <summary>
/// タイプ基底クラス
/// </summary>
[DynamicCustomSerializable]
public abstract class MemberAbilityTypeBase : IMemberAbilityType, ICustomSerializable
{
    /// <summary>
    /// Each subclass turns its deserialized settings into an ability bound to the given member.
    /// </summary>
    public abstract IAbility ToAbility(NervMemberModel memberModel);

    public abstract object Serialize(object context);
}
