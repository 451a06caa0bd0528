/*
 * Builds a GUI listing achievement items. Each item with a known type gets a horizontal row
 * holding a label of its condition count and a button for completing the item.
 */
using RxGui;

public static class AchievementInventoryGui {
	public static IGuiDrawable ToGui(this AchievementInventory achievementInventory) {
		var container = new GuiContainer();
    achievementInventory.Items
      .ForEach(item => {
        // A saved achievement whose id no box holds any more has no row.
        if (item.AchievementType == null) return;
        var horizontalContainer = new GuiHorizontalContainer().AddGuiTo(container);
        GuiDrawable.Label(() => item.AchievementType.ConditionCount).AddGuiTo(horizontalContainer);
        item.CompleteAsDryRunnable().ToGui((buyable, result) => {
          var description = new System.Text.StringBuilder();
          description.Append("Complete");
          // The button caption comes from the result: a failed result adds its reason and extra
          // info in brackets on new lines.
          if (!result.IsSuccessful) description.AppendFormat("\n[{0}:\n{1}]", result.FailureReason, result.AdditionalInfo);
          return description.ToString();
        }).AddGuiTo(horizontalContainer);
      });
		return container;
	}
}
