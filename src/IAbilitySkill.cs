/// <summary>
/// An ability that carries an ISkill, which links abilities to skills.
/// </summary>
public interface IAbilitySkill : IAbility
{
    ISkill Skill { get; }
}
