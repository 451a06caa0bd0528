/*
 * Draws an action button for an IDryRunnable and redoes its dry run before each draw. The label
 * can then show the failure reason, and the button stays disabled while the dry run fails;
 * pressing it calls Run. The Func overload evaluates its text on every draw.
 */
using RxGui;
using System.Text;

public static class DryRunnableGui
{
    public static IGuiDrawable ToGui(this IDryRunnable dryRunnable, System.Func<string> buttonText)
    {
        return dryRunnable.ToGui((self, result) =>
        {
            StringBuilder textBuilder = new StringBuilder();
            textBuilder.Append(buttonText());
            if (!result.IsSuccessful)
            {
                textBuilder.AppendFormat("\n[{0}]", result.FailureReason);
            }
            return textBuilder.ToString();
        });
    }

    public static IGuiDrawable ToGui(this IDryRunnable dryRunnable, System.Func<IDryRunnable, IDryRunResult, string> buttonTextFactory)
    {
        // Null until the wrapper's first draw assigns it; the button reads it for both its label
        // and its disabled check.
        IDryRunResult result = null;

        var button = GuiDrawable.DisableWhile(GuiDrawable.Button(
            () => buttonTextFactory(dryRunnable, result),
            () => dryRunnable.Run()),
            () => !result.IsSuccessful);

        return GuiDrawable.Create(() =>
        {
            result = DryRunnable.DryRun(dryRunnable);

            button.DrawGui();
        });
    }
}
