/*
 * Member skill that registers a critical-damage ability in the temporary abilities when activated
 * and removes it again on rebirth. The ability reads ratio() through a closure and receives the
 * member's level changes, turned into a Unit stream, as its second argument. The rebirth handler
 * works from its own CompositeDisposable and disposes it once the ability is gone.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 自分のクリティカルダメージ（UniRx版）
/// </summary>
public class MemberAbilityCriticalDamageMultiplier : SkillBase
{
    private Func<NervMemberModel> memberModel;
    private Func<double> ratio;

    //破棄用リスト
    private CompositeDisposable disposable = new CompositeDisposable();

    public MemberAbilityCriticalDamageMultiplier(Func<NervMemberModel> memberModel, Func<double> ratio)
    {
        this.memberModel = memberModel;
        this.ratio = ratio;
    }

    public MemberAbilityCriticalDamageMultiplier(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var gameModel = GameModel.Current;

        var ability = AbilityIncreaseCriticalDamage.Create(() => this.ratio(), () => this.memberModel().Level.AsUnitObservable());

        // The local ability variable is captured by the handler below, so the instance removed is
        // the one added here.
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

        // No SkillTimer is returned; the ability lasts until the first true value from
        // rebirthActive.
        return null;
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Member Ability CriticalDamage Multiplier";
    }
}
