/*
 * Builds the card inventory screen: a header with card count against capacity and a diamond-paid
 * capacity button, then one row per known card type. Each row is chosen by its factory, so it
 * shows the card's level and a kakera-paid level-up once a card of that type is owned, and nothing
 * before.
 */
using RxGui;
using System.Linq;

public static class CardInventoryGui
{
    public static IGuiDrawable ToGui(this CardInventory cardInventory, Wallet<Diamond> diamondWallet, Wallet<Kakera> kakeraWallet)
    {
        var guiList = new GuiContainer();

        new GuiHorizontalContainer(new[]
        {
            GuiDrawable.Label(() => string.Format("Cards: {0}/{1}", cardInventory.ItemCount, cardInventory.Capacity.Value)),
            cardInventory.AddCapacityAsBuyable().ToGui(diamondWallet, "Add Capacity"),
        }).AddGuiTo(guiList);

        cardInventory.CardTypeContainer.All.ForEach(cardType =>
        {
            GuiDrawable.Create(() =>
            {
                // Only the first card of a type is shown; further cards of the same type get no
                // row.
                var cardModel = cardInventory.Items.FirstOrDefault(x => x.CardType == cardType);
                if (cardModel != null)
                {
                    var cardGroup = new GuiHorizontalContainer();

                    GuiDrawable.Label(() => string.Format("{0} Lv.{1}", cardType.Id, cardModel.Level.Value)).AddGuiTo(cardGroup);
                    cardModel.LevelUpAsBuyable().ToGui(kakeraWallet, "+1").AddGuiTo(cardGroup);

                    return cardGroup;
                }
                else
                {
                    return GuiDrawable.Empty();
                }
            }).AddGuiTo(guiList);
        });

        return guiList;
    }
}
