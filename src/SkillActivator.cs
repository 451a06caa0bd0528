/*
 * Activates a skill and binds its returned timer to the shared pause controller, so the skill
 * timer pauses with the game.
 */
#region

using UniRx;

#endregion

public class SkillActivator : DisposableBase
{
    private readonly PauseController pauseController;

    public SkillActivator(PauseController pauseController)
    {
        this.pauseController = pauseController;
    }

    public SkillTimer ActivateSkill(ISkill skill)
    {
        var skillTimer = skill.Activate();
        pauseController.Bind(skillTimer);
        return skillTimer;
    }
}
