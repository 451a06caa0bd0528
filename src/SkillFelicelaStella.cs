/*
 * Timed skill that starts the Felicela Stella camera event and sets its effect flag for ActionTime
 * plus addActionTimer, and clears the flag when the SkillTimer ends. On activation it also
 * computes a gold figure from the current round's monster gold scaled by Ratio percent. In this
 * class that figure feeds only the activation description.
 */
using System.Collections.Generic;
using ScottGarland;
using UniRx;

public class SkillFelicelaStella : SkillBase
{
    private SkillModel skillModel;

    private float time = 30f;

    private BigInteger feliceLaStellaGold = 0;

    public SkillFelicelaStella(SkillModel skillModel, float time)
    {
        this.skillModel = skillModel;
        this.time = time;
        // Only this constructor fills the gold field up front; the others leave it at 0 until
        // Activate runs.
        this.feliceLaStellaGold =  SetFeliceLaStellaGold();
    }

    public SkillFelicelaStella(SkillModel skillModel)
    {
        this.skillModel = skillModel;
        this.time = skillModel.SkillType.ActionTime;
    }

    public SkillFelicelaStella(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        GameModel mainModel = GameModel.Current;

        // Recomputed on each activation, so the description matches the round at that moment.
        feliceLaStellaGold = SetFeliceLaStellaGold();

        SkillEventContainer skillEventContainer = EventCameraPresenter.Current.skillEventContainer;
        // The camera event gets the same length as the SkillTimer.
        skillEventContainer.SkillEventFelicelaStellaStart(time + AddActionTimer);

        mainModel.SkillEffectEventService.SkillFelicelaStella.Value = true;

        return new SkillTimer(time + AddActionTimer, () =>
        {
            mainModel.SkillEffectEventService.SkillFelicelaStella.Value = false;
        });
    }

    private BigInteger SetFeliceLaStellaGold()
    {
        GameModel mainModel = GameModel.Current;
        int roundV = mainModel.MainBattleCamp.Progress.Round.Value;
        var multiplierRatio = AbilityIncreaseMonsterGoldRatio.GetMonsterGoldRatioMultiplier(mainModel);
        var cardMultiplierRatio = AbilityCardIncreaseMonsterGoldRatio.GetCardMonsterGoldRatioMultiplier(mainModel);
        // Example: if MobGold returns 1000 and Ratio is 30, the result is 1000 × 0.3 = 300.
        return CalculatorContainer.MobGold(roundV, multiplierRatio, cardMultiplierRatio).Multiply((skillModel.Ratio * 0.01));
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Skill Felicela Stella";
    }

    public override string GetActivateDescription(bool ratio = false)
    {
        // With ratio true the text shows the percent; otherwise it shows the gold from the last
        // computation.
        if (ratio)
        {
            var ratiostr = Localization.Current.Get("SkillFelicelaStella.activate.ratio.description");
            return string.Format(ratiostr, (int)skillModel.Ratio);
        }

        var str = Localization.Current.Get("SkillFelicelaStella.activate.gold.description");
        return string.Format(str, NumberDigitsController.GainShowNumbers(feliceLaStellaGold));
    }

    private float AddActionTimer { get { return (float)skillModel.addActionTimer; } }
}
