/// <summary>
/// Turns a NervMemberModel into an IAbility.
/// </summary>
public interface IMemberAbilityType
{
    IAbility ToAbility(NervMemberModel memberModel);
}
