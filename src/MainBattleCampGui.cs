/*
 * Shows the main battle's round and wave above the plain enemy camp view. The wave total in the
 * text is a fixed 11, not read from the camp.
 */
using RxGui;

public static class MainBattleCampGui
{
    public static IGuiDrawable ToGui(this MainBattleCamp mainBattleCamp)
    {
        var guiList = new GuiContainer();

        GuiDrawable.Label(() =>
            string.Format("Round {0}, Wave {1}/{2}", mainBattleCamp.Progress.Round, mainBattleCamp.Progress.Wave, 11))
            .AddGuiTo(guiList);
        EnemyCampGui.ToGui(mainBattleCamp).AddGuiTo(guiList);

        return guiList;
    }
}
