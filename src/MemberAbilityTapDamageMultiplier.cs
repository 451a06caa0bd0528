/*
 * Member skill with two effects that Activate applies and rebirth undoes. It registers a
 * tap-damage ability in the temporary abilities and adds ratio() to the shared
 * tapAbilityMultiplier total. When AbilityTapDamageMultiplier builds it, ratio returns that type's
 * integer Ratio as a double, so a Ratio of 25 adds 25.0. Rebirth removes the ability, subtracts
 * ratio() and disposes the bag.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// 自分の攻撃力（UniRx版）
/// </summary>
public class MemberAbilityTapDamageMultiplier : SkillBase
{
    private Func<NervMemberModel> memberModel;
    private Func<double> ratio;

    //破棄用リスト
    private CompositeDisposable disposable = new CompositeDisposable();

    public MemberAbilityTapDamageMultiplier(Func<NervMemberModel> memberModel, Func<double> ratio)
    {
        this.memberModel = memberModel;
        this.ratio = ratio;
    }

    public MemberAbilityTapDamageMultiplier(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var gameModel = GameModel.Current;

        var ability = AbilityIncreaseTapDamage.Create(() => this.ratio(), () => Observable.Never<Unit>());

        gameModel.TemporaryAbilities.Add(ability);

        //プラス
        gameModel.AbilityLogicService.tapAbilityMultiplier.Value += this.ratio();

        // The subtraction below cancels the earlier addition only while ratio() keeps returning
        // the same value.
        gameModel.rebirthActive
            .Subscribe(rebirth =>
            {
                if (rebirth)
                {
                    //比例計算削除
                    gameModel.TemporaryAbilities.Remove(ability);

                    //マイナス
                    gameModel.AbilityLogicService.tapAbilityMultiplier.Value -= this.ratio();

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
        return "Member Ability TapDamage Multiplier";
    }
}
