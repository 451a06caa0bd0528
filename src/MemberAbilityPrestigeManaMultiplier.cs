/*
 * Member skill that adds a mana-multiplier ability to the game model's temporary abilities on
 * Activate and removes it on rebirth. Its second argument is Observable.Never, so nothing is ever
 * signalled on that stream, while ratio() is read through a closure. The rebirth handler removes
 * the captured instance and then disposes its private bag.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 自分名声（UniRx版）
/// </summary>
public class MemberAbilityPrestigeManaMultiplier : SkillBase
{
    private Func<NervMemberModel> memberModel;
    private Func<double> ratio;

    //破棄用リスト
    private CompositeDisposable disposable = new CompositeDisposable();

    public MemberAbilityPrestigeManaMultiplier(Func<NervMemberModel> memberModel, Func<double> ratio)
    {
        this.memberModel = memberModel;
        this.ratio = ratio;
    }

    public MemberAbilityPrestigeManaMultiplier(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var gameModel = GameModel.Current;

        // Removal depends on this exact instance being captured by the handler below.
        var ability = AbilityIncreaseManaMultiplier.Create(() => this.ratio(), () => Observable.Never<Unit>());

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

        return null;
    }

    public override object Serialize(object context)
    {
        return new Dictionary<string, object>();
    }

    public override string ToString()
    {
        return "Member Ability PrestigeMana Multiplier";
    }
}
