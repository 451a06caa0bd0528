/*
 * Fills a mission row. The name shows the target count, and the description follows the statistics
 * counter that matches the mission type, showing current progress against that target.
 */
using UnityEngine.UI;
using UniRx;
using UnityEngine;
using ScottGarland;

public class UIItemBox : UIInfoBase
{
    public Text level;
    public Text dps;
    public Button bodyButton;
    public GameObject coinImage;
    public Text lvUpLocaliza;

    private IReactiveProperty<int> count;
    public override void InitText(IIdInfo info)
    {
        SkillType skill = (SkillType)info;
        base.InitText(info);
    }

    /// <summary>
    /// The name text gets ConditionCount as {0}. The description gets the current counter as {0}
    /// and ConditionCount as {1}. A null model logs a warning and leaves the texts as they are.
    /// </summary>
    public void SelectMissionMessage(AchievementModel model, string missionType)
    {
        if (model == null)
        {
            Debug.LogWarning("mission is null");
            return;
        }
        string text = Localization.Current.Get(missionType + ".name");
        idText.text = string.Format(text, model.AchievementType.ConditionCount);
        text = Localization.Current.Get(missionType + ".description");

        // The first substring match wins, so a type containing both "tap" and "stage" uses
        // TapCount. Types matching none of these fall back to SupplyCount.
        if (missionType.IndexOf("tap") != -1)
        {
            count = GameModel.Current.Statistics.TapCount;
        }
        else if (missionType.IndexOf("monster") != -1)
        {
            count = GameModel.Current.Statistics.MonsterDefeatCount;
        }
        else if (missionType.IndexOf("stage") != -1)
        {
            count = GameModel.Current.Statistics.StageTotalCount;
        }
        else if (missionType.IndexOf("reincarnation") != -1)
        {
            count = GameModel.Current.Statistics.RebirthCount;
        }
        else if (missionType.IndexOf("card") != -1)
        {
            count = GameModel.Current.Statistics.CardCount;
        }
        else
        {
            count = GameModel.Current.Statistics.SupplyCount;
        }

        // The description updates on every counter change for as long as the row exists.
        count.Subscribe(x =>
        {
            description.text = string.Format(text, x, model.AchievementType.ConditionCount);
        }).AddTo(this);
    }
}
