/*
 * Gives the card gacha view as a container with no rows added.
 */
using RxGui;

public static class CardGachaGui
{
    public static IGuiDrawable ToGui(this CardGacha cardGacha, Wallet<Kakera> kakeraWallet)
    {
        var guiList = new GuiContainer();

        return guiList;
    }
}
