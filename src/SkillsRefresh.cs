/*
 * Re-enables finished skills on request. SkillsReFreshStart sets a flag, and its subscriber sets
 * SkillRefresh on every skill that is bought but cannot activate now, then puts the flag back to
 * false. The false emitted on subscribe is ignored, and the subscription is released with this
 * object's Disposables.
 */
using System.Collections.Generic;
using UniRx;

public class SkillsRefresh :DisposableBase{

    private SkillInventory skillInventory;
    private Statistics statistics;
    private List<System.IDisposable> disposableList = new List<System.IDisposable>();
    private ReactiveProperty<bool> skillRefresh = new ReactiveProperty<bool>(false);

    public SkillsRefresh(SkillInventory skillInventory,Statistics statistics)
    {
        this.skillInventory = skillInventory;
        this.statistics = statistics;

        //再使用可能の時に使用可能になるように(アセットが止められないバグを防ぐ)
        this.skillRefresh.Subscribe(refresh =>
        {
            if(refresh)
            {
                this.skillInventory.Items.ForEach(skillModel =>
                {
                    if (skillModel.IsBuyCompleted.Value && skillModel.SkillCanActive.Value == false)
                    {
                        skillModel.SkillRefresh.Value = true;
                    }
                });
                // ReactiveProperty only notifies when the value changes, so without this reset a
                // second start request would be dropped.
                this.skillRefresh.Value = false;
            }
        }).AddTo(this.Disposables);

    }

    public void SkillsReFreshStart()
    {
        this.skillRefresh.Value = true;
    }
}
