/*
 * Builds the battlefield screen as one GUI list. It has a row of buttons that go to the main and
 * daily quest screens, a tall tap button that forwards to the battlefield, and a camp view chosen
 * from the current battle.
 */
using RxGui;
using UnityEngine;

public static class BattlefieldGui
{
    public static RxGui.IGuiDrawable ToGui(this Battlefield battlefield)
    {
        var guiList = new RxGui.GuiContainer();
        new RxGui.GuiHorizontalContainer(new[]
        {
            RxGui.GuiDrawable.Button(() => "Main", () => battlefield.GoToMain()),
            RxGui.GuiDrawable.Button(() => "Daily Quest", () => battlefield.GoToDailyQuest()),
        }).AddGuiTo(guiList);
        RxGui.GuiDrawable.Create(() =>
        {
            // GUILayout.Button is true only on the frame the click lands, so each click calls
            // OnTap once.
            if (GUILayout.Button("Tap", GUILayout.Height(100)))
            {
                battlefield.OnTap();
            }
        }).AddGuiTo(guiList);
        RxGui.GuiDrawable.Create(() =>
        {
            // The camp is read inside the factory, so a change of battle picks the matching view.
            // A MainBattleCamp gets its round and wave view, and any other camp gets the plain
            // enemy view.
            var camp = battlefield.CurrentBattle.Value.EnemyCamp;
            if (camp is MainBattleCamp)
            {
                return MainBattleCampGui.ToGui((MainBattleCamp)camp);
            }
            else
            {
                return EnemyCampGui.ToGui(camp);
            }
        }).AddGuiTo(guiList);
        return guiList;
    }
}
