/*
 * Draws a purchase button for an IBuyable, with its label and enabled state taken from a dry run
 * against the wallet. The string overload builds the label from the given text, the cost and, on a
 * refused dry run, the failure reason, then hands it to the factory overload.
 */
using RxGui;
using System.Text;

public static class BuyableGui
{
    public static IGuiDrawable ToGui<TM>(this IBuyable<TM> buyable, Wallet<TM> wallet, string buttonText) where TM : Money
    {
        return buyable.ToGui(wallet, (self, result) =>
        {
            StringBuilder textBuilder = new StringBuilder();
            textBuilder.AppendFormat("{0} ({1}{2})", buttonText, buyable.Cost, buyable.Cost.Value);
            if (!result.IsSuccessful)
            {
                textBuilder.AppendFormat("\n[{0}]", result.FailureReason);
            }
            return textBuilder.ToString();
        });
    }

    public static IGuiDrawable ToGui<TM>(this IBuyable<TM> buyable, Wallet<TM> wallet, System.Func<IBuyable<TM>, IBuyingResult, string> buttonTextFactory) where TM : Money
    {
        // Shared by the closures below and null until the first draw, so the button must only be
        // drawn through the wrapper returned at the end.
        IBuyingResult result = null;

        var button = GuiDrawable.DisableWhile(GuiDrawable.Button(
            () => buttonTextFactory(buyable, result),
            () => buyable.Buy(wallet)), 
            () => !result.IsSuccessful);

        return GuiDrawable.Create(() =>
        {
            // The dry run comes before the draw so the label and the disabled check see this
            // frame's wallet.
            result = Buyable.DryRun(buyable, wallet);

            button.DrawGui();
        });
    }
}
