/*
 * Member skill that, on Activate, puts a critical-chance ability into the game model's temporary
 * abilities and removes it on rebirth. The ability gets a closure over ratio() and the member's
 * level changes as a Unit stream. The rebirth listener sits in a private CompositeDisposable, and
 * the handler disposes it right after the removal.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 自分のクリティカル率（UniRx版）
/// </summary>
public class MemberAbilityCriticalChanceAddition : SkillBase
{
    private Func<NervMemberModel> memberModel;
    private Func<double> ratio;

    //破棄用リスト
    private CompositeDisposable disposable = new CompositeDisposable();

    public MemberAbilityCriticalChanceAddition(Func<NervMemberModel> memberModel, Func<double> ratio)
    {
        this.memberModel = memberModel;
        this.ratio = ratio;
    }

    public MemberAbilityCriticalChanceAddition(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var gameModel = GameModel.Current;

        var ability = AbilityIncreaseCriticalChance.Create(() => this.ratio(), () => this.memberModel().Level.AsUnitObservable());

        // The rebirth handler below captures this same instance, which is what lets Remove find it
        // later.
        gameModel.TemporaryAbilities.Add(ability);

        gameModel.rebirthActive
            .Subscribe(rebirth =>
            {
                if (rebirth)
                {
                    //リボーンしている時
                    gameModel.TemporaryAbilities.Remove(ability);

                    //全て破棄
                    disposable.Dispose();
                }
            })
            .AddTo(disposable);

        // No SkillTimer is returned; the ability stays registered until the rebirth handler
        // removes it.
        return null;
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Member Ability CriticalChance Addition";
    }
}
