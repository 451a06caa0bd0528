/*
 * A pop-up showing a skill's icon, its activation text and the remaining time. It destroys itself
 * when the skill's timer is disposed, or after a fixed 3 seconds for SkillThunderbolt, which shows
 * no countdown.
 */
using UnityEngine;
using ObdeNex.AttributeLoader;
using System;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

namespace Views
{
    public class SkillActivateDescription : AttributeLoaderBaseBehaviour
    {
        [ChildComponent(IsRecursive=false)]
        Image icon;//スキルアイコン

        [ChildComponent(Name="Description", IsRecursive=false)]
        Text description;//説明文

        [ChildComponent(Name="Time", IsRecursive= false)]
        Text time;
        

        public void Initialize(ISkill skill, SkillModel model, TimerContReactive timer)
        {
            
            icon.sprite = SpriteContainerBox.Current.PlayerSkillSprite[model.SkillType.Icon];
            description.text = skill.GetActivateDescription(false);
            string text = Localization.Current.Get("skill.activate.description.time");

            if(model.SkillType.Id == "SkillThunderbolt") {
                Destroy(time.gameObject);
                Observable.Timer(TimeSpan.FromSeconds(3d)).Subscribe(_ => Destroy(gameObject)).AddTo(this);
                
            } else {
            // The remaining time is truncated before formatting, so 4.7 seconds shows as 4.
            timer.TimeAsObservable().Subscribe(remain => time.text = string.Format(text, (int)remain)).AddTo(this);

            timer.Disposed.Subscribe(_ => Destroy(gameObject)).AddTo(this);
            }
            // Moving to the last sibling every frame keeps this drawn above any UI siblings added
            // later.
            this.UpdateAsObservable().Subscribe(_ => 
                transform.SetAsLastSibling()).AddTo(this);
        }
    }
}
