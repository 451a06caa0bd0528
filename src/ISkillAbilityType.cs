/// <summary>
/// Turns a SkillModel into an IAbility for a skill type.
/// </summary>
public interface ISkillAbilityType
{
    IAbility ToAbility(SkillModel skillModel);
}
