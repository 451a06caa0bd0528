/*
 * Member skill that raises the shared all-damage bonus by ratio() on Activate and takes it back on
 * rebirth. Activate adds to memberAbilityAllDamage and then listens to rebirthActive. On the first
 * true value it subtracts the same call's result and disposes its private subscription bag, which
 * ends the listener.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 自分のAll攻撃力（UniRx版）
/// </summary>
public class MemberAbilityAllDamageMultiplier : SkillBase
{
    private Func<NervMemberModel> memberModel;
    private Func<double> ratio;

    //破棄用リスト
    private CompositeDisposable disposable = new CompositeDisposable();

    public MemberAbilityAllDamageMultiplier(Func<NervMemberModel> memberModel, Func<double> ratio)
    {
        this.memberModel = memberModel;
        this.ratio = ratio;
    }

    /// <summary>
    /// Constructor in the shape the deserializer expects; it reads nothing from source and leaves
    /// both delegates unset.
    /// </summary>
    public MemberAbilityAllDamageMultiplier(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var gameModel = GameModel.Current;

        //プラス
        gameModel.AbilityLogicService.memberAbilityAllDamage.Value += this.ratio();

        // ratio() is called again on removal, so the total returns to its earlier value only if
        // ratio() yields the same number both times.
        gameModel.rebirthActive
            .Subscribe(rebirth =>
            {
                if (rebirth)
                {
                    //マイナス
                    gameModel.AbilityLogicService.memberAbilityAllDamage.Value -= this.ratio();

                    //全て破棄
                    disposable.Dispose();
                }
            })
            .AddTo(disposable);
            
        return null;
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Member Ability AllDamage Multiplier";
    }
}
