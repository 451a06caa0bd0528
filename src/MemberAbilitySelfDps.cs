/*
 * Member skill that raises one member's own selfDpsRatio by ratio() on Activate and lowers it by
 * the same call on rebirth, then disposes its rebirth listener. It changes the member model
 * directly rather than a shared total on the game model.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 自分DPS（UniRx版）
/// </summary>
public class MemberAbilitySelfDps : SkillBase
{
    private Func<NervMemberModel> memberModel;
    private Func<double> ratio;

    //破棄用リスト
    private CompositeDisposable disposable = new CompositeDisposable();

    public MemberAbilitySelfDps(Func<NervMemberModel> memberModel, Func<double> ratio)
    {
        this.memberModel = memberModel;
        this.ratio = ratio;
    }

    public MemberAbilitySelfDps(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        // memberModel() is called again in the rebirth handler, so the delegate must keep
        // returning the same member or the subtraction lands on a different one.
        var member = this.memberModel();
        member
            .selfDpsRatio.Value += this.ratio();

        var gameModel = GameModel.Current;

        gameModel.rebirthActive
            .Subscribe(rebirth =>
            {
                if (rebirth)
                {
                    //マイナス
                    this.memberModel()
                        .selfDpsRatio.Value -= this.ratio();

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
        return "Member Ability SelfDps";
    }
}
