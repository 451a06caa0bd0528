/*
 * Shows play time, tap count and critical hit count as labels that read the statistics through
 * lambdas.
 */
using RxGui;

public static class StatisticsGui
{
    public static IGuiDrawable ToGui(this Statistics stats)
    {
        var guiList = new GuiContainer();

        GuiDrawable.Label(() => string.Format("Play time: {0:00}:{1:00}:{2:00}",
            (int)stats.PlayTime.Value.TotalHours,
            stats.PlayTime.Value.Minutes,
            stats.PlayTime.Value.Seconds)).AddGuiTo(guiList);
        GuiDrawable.Label(() => string.Format("Tap count: {0}",
            stats.TapCount.Value)).AddGuiTo(guiList);
        GuiDrawable.Label(() => string.Format("Critical hit count: {0}",
            stats.CriticalHitCount.Value)).AddGuiTo(guiList);

        return guiList;
    }
}
