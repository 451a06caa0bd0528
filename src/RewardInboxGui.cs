/*
 * Lists the rewards in an inbox under a header, each with its reward text and a Collect button, or
 * shows an Empty label when the count is zero. The list is built from the inbox's current items
 * when the factory runs.
 */
using RxGui;
using System;

public static class RewardInboxGui
{
    public static IGuiDrawable ToGui(this RewardInbox inbox)
    {
        var guiList = new GuiContainer();

        GuiDrawable.Label(() => "Reward Inbox").AddGuiTo(guiList);
        GuiDrawable.Create(() =>
        {
            if (inbox.ItemCount >= 1)
            {
                var list = new GuiContainer();
                inbox.Items.ForEach(rewardModel => 
                {
                    rewardModel.ToGui(inbox).AddGuiTo(list);
                });
                return list;
            }
            else
            {
                return GuiDrawable.Label("Empty");
            }
        }).AddGuiTo(guiList);

        return guiList;
    }

    /// <summary>
    /// Builds one reward row; the label reads the reward through its lambda each time it is drawn.
    /// </summary>
    public static IGuiDrawable ToGui(this RewardModel rewardModel, RewardInbox inbox)
    {
        var group = new GuiHorizontalContainer();
        GuiDrawable.Label(() => rewardModel.ToReward().ToString()).AddGuiTo(group);
        // A false result from Collect throws InvalidOperationException out of the click handler
        // instead of being ignored.
        GuiDrawable.Button("Collect", () => { if (!inbox.Collect(rewardModel)) throw new InvalidOperationException(); }).AddGuiTo(group);
        return group;
    }
}
