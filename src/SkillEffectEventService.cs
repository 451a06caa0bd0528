/*
 * Holds the signals that skill activations raise for effect displays. Thunderbolt uses a Subject,
 * since it is an event with no state. Each timed skill has a bool ReactiveProperty, which the
 * skill classes set true on Activate and false when the timer ends. Each signal is created on
 * first access.
 */
using ScottGarland;
using UniRx;

public class SkillEffectEventService : DisposableBase
{
    private Subject<Unit> skillThunderbolt;
    private ReactiveProperty<bool> skillLightningBind;
    private ReactiveProperty<bool> skillDivineAssassin;
    private ReactiveProperty<bool> skillLaevateinn;
    private ReactiveProperty<bool> skillBerserkChariot;
    private ReactiveProperty<bool> skillFelicelaStella;
    private SkillInventory skillInventory;

    public SkillEffectEventService(SkillInventory skillInventory)
    {
        this.skillInventory = skillInventory;
    }

    /// <summary>
    /// Lazy creation with ?? means listeners and skills share the same object, whichever of them
    /// reads it first.
    /// </summary>
    public Subject<Unit> SkillThunderbolt { get { return skillThunderbolt ?? (skillThunderbolt = new Subject<Unit>()); } }
    public ReactiveProperty<bool> SkillLightningBind { get { return skillLightningBind ?? (skillLightningBind = new ReactiveProperty<bool>(false)); } }
    public ReactiveProperty<bool> SkillDivineAssassin { get { return skillDivineAssassin ?? (skillDivineAssassin = new ReactiveProperty<bool>(false)); } }
    public ReactiveProperty<bool> SkillLaevateinn { get { return skillLaevateinn ?? (skillLaevateinn = new ReactiveProperty<bool>(false)); } }
    public ReactiveProperty<bool> SkillBerserkChariot { get { return skillBerserkChariot ?? (skillBerserkChariot = new ReactiveProperty<bool>(false)); } }
    public ReactiveProperty<bool> SkillFelicelaStella { get { return skillFelicelaStella ?? (skillFelicelaStella = new ReactiveProperty<bool>(false)); } }
}
