using RxGui;
using ScottGarland;

public static class EnemyCampGui
{
    public static IGuiDrawable ToGui(this IEnemyCamp camp)
    {
        var guiList = new GuiContainer();

        // Draws up to ten bars scaled to current HP over max HP, e.g. 37 of 100 HP gives 370/100 =
        // 3 bars.
        GuiDrawable.Label(() =>
            camp.CurrentEnemyType.Value == null ?
                "HP: N/A" :
                string.Format("Enemy HP: {0} {1}/{2}",
                    new string(
                        '|',
                        BigInteger.ToInt32(camp.EnemyHP.Value * 10 / camp.CurrentEnemyType.Value.MaxHP)),
                    camp.EnemyHP.Value,
                    camp.CurrentEnemyType.Value.MaxHP))
            .AddGuiTo(guiList);
        // Damage is a fraction of max HP, with integer division, so a max HP of 15 gives 1 for
        // "-10%"; with no enemy (N/A) the buttons do nothing.
        new GuiHorizontalContainer(new[]
        {
            GuiDrawable.Button("-10%", () => { if (camp.CurrentEnemyType.Value != null) camp.DealDamageToEnemy(camp.CurrentEnemyType.Value.MaxHP / 10); }),
            GuiDrawable.Button("-50%", () => { if (camp.CurrentEnemyType.Value != null) camp.DealDamageToEnemy(camp.CurrentEnemyType.Value.MaxHP / 2); }),
            GuiDrawable.Button("-100%", () => { if (camp.CurrentEnemyType.Value != null) camp.DealDamageToEnemy(camp.CurrentEnemyType.Value.MaxHP); }),
        }).AddGuiTo(guiList);

        return guiList;
    }
}
