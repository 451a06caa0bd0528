/*
 * Member skill that adds a dropped-gold ability to the temporary abilities on Activate and removes
 * that same instance on rebirth. The level-bound skills pass a level stream, but this ability's
 * second argument is Observable.Never, a stream on which nothing ever arrives. The rebirth
 * listener is disposed together with this instance's bag.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 自分のドロップゴールド（UniRx版）
/// </summary>
public class MemberAbilityDroppedGoldMultiplier : SkillBase
{
    private Func<NervMemberModel> memberModel;
    private Func<double> ratio;

    //破棄用リスト
    private CompositeDisposable disposable = new CompositeDisposable();

    public MemberAbilityDroppedGoldMultiplier(Func<NervMemberModel> memberModel, Func<double> ratio)
    {
        this.memberModel = memberModel;
        this.ratio = ratio;
    }

    public MemberAbilityDroppedGoldMultiplier(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var gameModel = GameModel.Current;

        var ability = AbilityIncreaseMonsterGoldRatio.Create(() => this.ratio(), () => Observable.Never<Unit>());

        gameModel.TemporaryAbilities.Add(ability);

        // The first true from rebirthActive removes the ability and disposes the bag, and
        // disposing the bag also ends this subscription.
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
        return "Member Ability DroppedGold Multiplier";
    }
}
