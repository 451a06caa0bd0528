/*
 * Builds the debug GUI once the game model has loaded. Each inventory, gacha, battlefield and
 * statistics object becomes an RxGui drawable placed in panels, which are nested into tab controls
 * and finally attached to the drawer field. The outermost tabs are Members, Cards and Menu. Menu
 * holds the battlefield view followed by Achievements, Stats and Activity tabs, and Activity has
 * its own tabs for auto attackers and abilities. Labels take lambdas, so their text is read from
 * the model when RxGui evaluates them rather than formatted here.
 */
using UniRx;
using UnityEngine;
using AldeVan.Models.Reactive.Events;
using AldeVan.Extension;
using RxGui;

/// <summary>
/// Relies on GameModelPresenterBase to call OnLoaded after gameModel reports loaded, so gameModel
/// must be assigned before Awake runs.
/// </summary>
public class DrawerGuiPresenter : GameModelPresenterBase {
    /// <summary>
    /// デバッグ用 GUIを描画する Drawerです。
    /// </summary>
    public DebugGuiDrawer drawer;


    /// <summary>
    /// OnLoaded()は抽象クラス内で宣言されている抽象メソッドを、
    /// 派生クラスである DrawerGuiPresenter内でオーバーライドさせます。
    /// </summary>
    protected override void OnLoaded() {
        // CreateDrawers
        RxGui.GuiPanel panel_members = new RxGui.GuiPanel();
        // Both member and hero views receive the gold wallet; the card views below receive the
        // kakera and diamond wallets instead.
        RxGui.GuiDrawable.AddGuiTo(this.gameModel.NervMemberInventory.ToGui(this.gameModel.MoneyInventory.GoldWallet), panel_members);
        RxGui.GuiDrawable.AddGuiTo(this.gameModel.HeroInventory.ToGui(this.gameModel.MoneyInventory.GoldWallet), panel_members);

        RxGui.GuiPanel panel_cards = new RxGui.GuiPanel();
        RxGui.GuiDrawable.AddGuiTo(this.gameModel.CardGacha.ToGui(this.gameModel.MoneyInventory.KakeraWallet), panel_cards);
        // The card inventory view is the only one given two wallets: diamonds first, then kakera.
        RxGui.GuiDrawable.AddGuiTo(this.gameModel.CardInventory.ToGui(this.gameModel.MoneyInventory.DiamondWallet, this.gameModel.MoneyInventory.KakeraWallet), panel_cards);

        RxGui.GuiPanel panel_achievements = new RxGui.GuiPanel();
        RxGui.GuiDrawable.AddGuiTo(this.gameModel.AchievementInventory.ToGui(), panel_achievements);

        RxGui.GuiPanel panel_showingdata = new RxGui.GuiPanel();
        RxGui.GuiDrawable.AddGuiTo(RxGui.GuiDrawable.Label(() => string.Format("Tap damage: {0}", this.gameModel.TapDamageService.TapDamage.Value)), panel_showingdata);
        RxGui.GuiDrawable.AddGuiTo(RxGui.GuiDrawable.Label(() => string.Format("Critical hit multiplier: {0}", this.gameModel.CriticalHitService.Multiplier.Value)), panel_showingdata);
        // Probability is treated as a fraction. For example, 0.25 is multiplied to 25 and shown as
        // "25%", and the ##0 format rounds away any decimals.
        RxGui.GuiDrawable.AddGuiTo(RxGui.GuiDrawable.Label(() => string.Format("Critical hit probability: {0:##0}%", this.gameModel.CriticalHitService.Probability.Value * 100)), panel_showingdata);
        RxGui.GuiDrawable.AddGuiTo(this.gameModel.Statistics.ToGui(), panel_showingdata);

        RxGui.GuiPanel panel_abilities = new RxGui.GuiPanel();
        RxGui.GuiPanel panel_abilities_auto_attackers = new RxGui.GuiPanel();
        // The auto attacker list is read inside the factory passed to Create, not at OnLoaded
        // time. That factory builds one label per attacker in a fresh container.
        RxGui.GuiDrawable.AddGuiTo(RxGui.GuiDrawable.Create(() => {
            RxGui.GuiContainer container = new RxGui.GuiContainer();
            this.gameModel.AutoAttackerContainer.AutoAttackers.ForEach(x => {
                RxGui.GuiDrawable.AddGuiTo(RxGui.GuiDrawable.Label(() => {
                    // Bar length is the remaining fraction of the cooldown in tenths, truncated.
                    // For example, 2.5 remaining of a 5 cooldown gives (int)(0.5 * 10) = 5 bars,
                    // and an attacker with nothing remaining gives 0.
                    int barCount = (int)(x.RemainingCooldown / x.AutoAttackAbility.Cooldown * 10f);
                    string text;
                    if (barCount > 0)
                    {
                        text = new string('|', barCount);
                    }
                    else
                    {
                        // Zero or negative counts show no bars, since new string with a negative
                        // count would throw.
                        text = string.Empty;
                    }
                    return string.Format("{0} ({1} dmg/{2} sec) {3}", x.AutoAttackAbility.DamageSource, x.AutoAttackAbility.Damage, x.AutoAttackAbility.Cooldown, text);
                }), container);
            });
            return container;
        }), panel_abilities_auto_attackers);
        RxGui.GuiPanel panel_abilities_abilities = new RxGui.GuiPanel();
        // Abilities are listed the same way, one label per ability showing its ToString.
        RxGui.GuiDrawable.AddGuiTo(RxGui.GuiDrawable.Create(() => {
            RxGui.GuiContainer container = new RxGui.GuiContainer();
            this.gameModel.Abilities.ForEach(x => {
                RxGui.GuiDrawable.AddGuiTo(RxGui.GuiDrawable.Label(() => x.ToString()), container);
            });
            return container;
        }), panel_abilities_abilities);
        // The two Activity sub-panels become tabs inside the Activity panel.
        RxGui.GuiDrawable.AddGuiTo(new RxGui.GuiTabControl(new RxGui.GuiTabPage[] {
            panel_abilities_auto_attackers.ToTabPage("Auto Attackers"),
            panel_abilities_abilities.ToTabPage("Abilities")
        }), panel_abilities);

        RxGui.GuiPanel panel = new RxGui.GuiPanel();
        RxGui.GuiDrawable.AddGuiTo(this.gameModel.Battlefield.ToGui(), panel);
        // The Menu panel gets the battlefield view first, then the Achievements, Stats and
        // Activity tabs added after it.
        RxGui.GuiDrawable.AddGuiTo(new RxGui.GuiTabControl(new RxGui.GuiTabPage[] {
            panel_achievements.ToTabPage("Achievements"),
            panel_showingdata.ToTabPage("Stats"),
            panel_abilities.ToTabPage("Activity")
        }), panel);


        // 3種類にパネルを分割 members / cards / other
        RxGui.GuiDrawable.AddGuiTo(new RxGui.GuiTabControl(new RxGui.GuiTabPage[] {
            panel_members.ToTabPage("Members"),
            panel_cards.ToTabPage("Cards"),
            panel.ToTabPage("Menu")
        }), this.drawer);
    }
}
