/*
 * Builds the nerv member and hero screens with the same pattern: one row per known type, chosen by
 * its factory from what the inventory holds. An owned member or hero shows its localized name and
 * level with a gold-paid level-up. A type not yet held shows a gold-paid add button labeled with
 * its name. Only the first item of a type in the inventory is shown.
 */
using RxGui;
using System.Linq;

public static class NervMemberInventoryGui
{
    public static IGuiDrawable ToGui(this NervMemberInventory nervMemberInventory, Wallet<Gold> goldWallet)
    {
        var guiList = new GuiContainer();

        nervMemberInventory.NervMemberTypeContainer.All.ForEach(nervMemberType =>
        {
            GuiDrawable.Create(() =>
            {
                // A null result means no member of this type is held, which switches the row to
                // the add button.
                var nervMember = nervMemberInventory.Items.FirstOrDefault(x => x.NervMemberType == nervMemberType);
                if (nervMember != null)
                {
                    var nervMemberGroup = new GuiHorizontalContainer();

                    GuiDrawable.Label(() => string.Format("{0} Lv.{1}",
                        NervMemberLocalization.Name(nervMemberType),
                        nervMember.Level.Value))
                        .AddGuiTo(nervMemberGroup);

                    nervMember.LevelUpAsBuyable().ToGui(goldWallet, "+1").AddGuiTo(nervMemberGroup);

                    return nervMemberGroup;
                }
                else
                {
                    // The label text is formatted once when the row is built; BuyableGui appends
                    // the cost and any failure reason on each draw.
                    var addButton = nervMemberInventory.AddAsBuyable(() => new NervMemberModel(nervMemberType, 1))
                        .ToGui(goldWallet, string.Format("Add {0}",
                            NervMemberLocalization.Name(nervMemberType)));

                    return addButton;
                }
            }).AddGuiTo(guiList);
        });

        return guiList;
    }

    /// <summary>
    /// Same layout as the nerv member screen, reading heroes from the hero inventory and their
    /// names through HeroLocalization.GetName.
    /// </summary>
    public static IGuiDrawable ToGui(this HeroInventory heroInventory, Wallet<Gold> goldWallet)
    {
        var guiList = new GuiContainer();

        heroInventory.HeroTypeContainer.All.ForEach(heroType =>
        {
            GuiDrawable.Create(() =>
            {
                var hero = heroInventory.Items.FirstOrDefault(x => x.HeroType == heroType);
                if (hero != null)
                {
                    var heroGroup = new GuiHorizontalContainer();

                    GuiDrawable.Label(() => string.Format("{0} Lv.{1}",
                        HeroLocalization.GetName(heroType),
                        hero.Level.Value))
                        .AddGuiTo(heroGroup);

                    hero.LevelUpAsBuyable().ToGui(goldWallet, "+1").AddGuiTo(heroGroup);

                    return heroGroup;
                }
                else
                {
                    var addButton = heroInventory.AddAsBuyable(() => new HeroModel(heroType, 1))
                        .ToGui(goldWallet, string.Format("Add {0}",
                            HeroLocalization.GetName(heroType)));

                    return addButton;
                }
            }).AddGuiTo(guiList);
        });

        return guiList;
    }
}
