/*
 * Shows each of the gold, diamond and kakera wallets as a balance label above a row of buttons
 * that add fixed amounts, and stacks the three sections in one list. The labels read the wallet
 * through lambdas, so a press shows up without rebuilding the view.
 */
using RxGui;

public static class MoneyInventoryGui
{
    public static IGuiDrawable ToGui(this MoneyInventory moneyInventory)
    {
        var guiList = new GuiContainer();

        moneyInventory.ToGoldGui().AddGuiTo(guiList);
        moneyInventory.ToDiamondGui().AddGuiTo(guiList);
        moneyInventory.ToKakeraGui().AddGuiTo(guiList);

        return guiList;
    }

    public static IGuiDrawable ToGoldGui(this MoneyInventory moneyInventory)
    {
        var guiList = new GuiContainer();

        GuiDrawable.Label(() => "Gold: " + moneyInventory.GoldWallet.Value).AddGuiTo(guiList);
        // AddGuiTo returns the added row, so the buttons on the next lines can be put into it.
        var buttonGroup = new GuiHorizontalContainer().AddGuiTo(guiList);
        GuiDrawable.Button("+100", () => moneyInventory.GoldWallet.Add(100)).AddGuiTo(buttonGroup);
        // 10^19 is above long's maximum of about 9.22 × 10^18 but below ulong's maximum of about
        // 1.84 × 10^19, so the literal is typed ulong, as the suffix makes explicit.
        GuiDrawable.Button("+10000000000000000000", () => moneyInventory.GoldWallet.Add(10000000000000000000ul)).AddGuiTo(buttonGroup);

        return guiList;
    }

    public static IGuiDrawable ToDiamondGui(this MoneyInventory moneyInventory)
    {
        var guiList = new GuiContainer();

        GuiDrawable.Label(() => "Diamond: " + moneyInventory.DiamondWallet.Value).AddGuiTo(guiList);
        var buttonGroup = new GuiHorizontalContainer().AddGuiTo(guiList);
        GuiDrawable.Button("+100", () => moneyInventory.DiamondWallet.Add(100)).AddGuiTo(buttonGroup);
        // Diamond and kakera use the same two amounts, 100 and 1000000.
        GuiDrawable.Button("+1000000", () => moneyInventory.DiamondWallet.Add(1000000)).AddGuiTo(buttonGroup);

        return guiList;
    }

    public static IGuiDrawable ToKakeraGui(this MoneyInventory moneyInventory)
    {
        var guiList = new GuiContainer();

        GuiDrawable.Label(() => "Kakera: " + moneyInventory.KakeraWallet.Value).AddGuiTo(guiList);
        var buttonGroup = new GuiHorizontalContainer().AddGuiTo(guiList);
        GuiDrawable.Button("+100", () => moneyInventory.KakeraWallet.Add(100)).AddGuiTo(buttonGroup);
        GuiDrawable.Button("+1000000", () => moneyInventory.KakeraWallet.Add(1000000)).AddGuiTo(buttonGroup);

        return guiList;
    }
}
