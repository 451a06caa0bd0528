/*
 * Shows one button that collects the unplaying income, disabled and showing the reason whenever
 * the collect dry run fails.
 */
using RxGui;

public static class UnplayingIncomeInboxGui
{
    public static IGuiDrawable ToGui(this UnplayingIncomeInbox inbox)
    {
        var guiList = new GuiContainer();

        inbox.CollectAsDryRunnable().ToGui(() => "Collect Unplaying Income").AddGuiTo(guiList);

        return guiList;
    }
}
