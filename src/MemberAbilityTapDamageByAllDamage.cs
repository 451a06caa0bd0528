/*
 * Member skill with two effects that Activate applies and rebirth undoes. It registers a
 * tap-damage-from-all-damage ability in the temporary abilities and adds ratio() to the shared
 * tapAbilityByAllDamage total. The rebirth handler removes the same ability instance, subtracts
 * ratio() again and disposes its private bag, so both effects are removed together.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// AD値をタップDamageに追加（UniRx版）
/// </summary>
public class MemberAbilityTapDamageByAllDamage : SkillBase
{
    private Func<NervMemberModel> memberModel;
    private Func<double> ratio;

    //破棄用リスト
    private CompositeDisposable disposable = new CompositeDisposable();

    public MemberAbilityTapDamageByAllDamage(Func<NervMemberModel> memberModel, Func<double> ratio)
    {
        this.memberModel = memberModel;
        this.ratio = ratio;
    }

    public MemberAbilityTapDamageByAllDamage(IDictionary<string, object> source, object context)
    {
    }

    public override SkillTimer Activate()
    {
        var gameModel = GameModel.Current;

        var ability = AbilityIncreaseTapDamageByAllDamage.Create(() => this.ratio(), () => Observable.Never<Unit>());

        gameModel.TemporaryAbilities.Add(ability);

        //プラス
        gameModel.AbilityLogicService.tapAbilityByAllDamage.Value += this.ratio();

        // Both undo steps rely on state from Activate: the captured ability variable, and a
        // ratio() that must return the same value it did when it was added.
        gameModel.rebirthActive
            .Subscribe(rebirth =>
            {
                if (rebirth)
                {
                    //比例計算削除
                    gameModel.TemporaryAbilities.Remove(ability);

                    //マイナス
                    gameModel.AbilityLogicService.tapAbilityByAllDamage.Value -= this.ratio();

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
        return "Member Ability TapDamage ByAllDamage";
    }
}
