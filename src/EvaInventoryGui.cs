/*
 * Builds one row per known Eva type. An owned Eva shows its name and level, a skill button for its
 * first skill ability if it has one, and a gold-paid level-up. An Eva not yet owned shows a
 * gold-paid add button whose label gives name, cost and, on a refused dry run, the failure reason
 * with its extra info. The skill button keeps one timer per type, started through the skill
 * activator.
 */
using RxGui;
using System.Linq;
using System.Text;
using UniRx;

public static class EvaInventoryGui
{
    public static IGuiDrawable ToGui(this EvaInventory evaInventory, Wallet<Gold> goldWallet, SkillActivator skillActivator)
    {
        var guiList = new GuiContainer();

        evaInventory.EvaTypeContainer.All.ForEach(evaType =>
        {
            // Declared outside the row factory, so the timer survives redraws and each type has
            // its own.
            SkillTimer skillTimer = null;

            GuiDrawable.Create(() =>
            {
                var evaModel = evaInventory.Items.FirstOrDefault(x => x.EvaType == evaType);
                if (evaModel != null)
                {
                    var evaGroup = new GuiHorizontalContainer();

                    GuiDrawable.Label(() => string.Format("{0} Lv.{1}", EvaTypeLocalization.Name(evaType), evaModel.Level.Value)).AddGuiTo(evaGroup);

                    var skillAbility = evaModel.Abilities
                           .OfType<IAbilitySkill>()
                           .FirstOrDefault();
                    if (skillAbility != null)
                    {
                        GuiDrawable.Button(
                            () => skillTimer != null && skillTimer.TimeRemaining > 0 ?
                                string.Format("{0:#0} sec", skillTimer.TimeRemaining) :
                                "Skill",
                            () =>
                            {
                                // Presses toggle: with no timer the skill is activated, and with
                                // one it is disposed and cleared. Once the time runs out the label
                                // reads Skill again but the timer is still held, so that press
                                // only disposes it and the next press activates.
                                if (skillTimer == null)
                                {
                                    skillTimer = skillActivator.ActivateSkill(skillAbility.Skill);
                                }
                                else
                                {
                                    skillTimer.Dispose();
                                    skillTimer = null;
                                }
                            }).AddGuiTo(evaGroup);
                    }

                    evaModel.LevelUpAsBuyable().ToGui(goldWallet, "+1").AddGuiTo(evaGroup);

                    return evaGroup;
                }
                else
                {
                    var addButton = evaInventory.AddAsBuyable(() => new EvaModel(evaType, 1)).ToGui(goldWallet, (buyable, result) =>
                    {
                        StringBuilder textBuilder = new StringBuilder();
                        textBuilder.AppendFormat("Add {0} ({1}{2})", EvaTypeLocalization.Name(evaType), buyable.Cost, buyable.Cost.Value);
                        if (!result.IsSuccessful)
                        {
                            // Unlike the shared BuyableGui label, the failure text adds
                            // AdditionalInfo after the reason.
                            textBuilder.AppendFormat("\n[{0}: {1}]", result.FailureReason, result.AdditionalInfo);
                        }
                        return textBuilder.ToString();
                    });

                    return addButton;
                }
            }).AddGuiTo(guiList);
        });

        return guiList;
    }
}
