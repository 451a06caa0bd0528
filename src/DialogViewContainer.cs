/*
 * Creates dialogs and effects by instantiating prefabs loaded from Resources under a fixed path
 * prefix plus an id. The loaded prefabs are cached. Each Create method parents the new object,
 * fetches a component, optionally calls Init with the model passed in, and returns the component
 * or the object to the caller. Pressing Escape opens the input_back dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using RxTween;
using UniRx;
using TMPro;
using DG.Tweening;
using ScottGarland;

public class DialogViewContainer : MonoBehaviour
{

    /// <summary>
    /// An id is appended to this prefix. For example, "skill" becomes
    /// "Prefabs/Dialog/dialog_skill".
    /// </summary>
    string headPath = "Prefabs/Dialog/dialog_";

    /// <summary>
    /// Caches prefab assets by full path, not instances. Every Create call still instantiates a new
    /// copy.
    /// </summary>
    Dictionary<string, GameObject> dialogPrefab;

    /// <summary>
    /// Only index 0 is read here, as the parent for tap damage text and battle hint dialogs.
    /// </summary>
    public GameObject[] priority;

    void Awake()
    {
        dialogPrefab = new Dictionary<string, GameObject>();
    }

    // The device back key asks whether to quit.
    void Update()
    {
        // Every press instantiates another dialog. This method does not look for one that is
        // already open.
        if (Input.GetKeyDown(KeyCode.Escape)) CreateInputBackDialog();
    }

    /// <summary>
    /// Each Create method in this group instantiates the prefab under this container, then calls
    /// Init on the prefab's component with the given model.
    /// </summary>
    public void CreatePlayerSkillDialog(SkillModel skillModel)
    {
        string id = "skill";
        GameObject obj = GetPrefab(id);
        SkillModelDialogBox skillDialog_s = obj.GetComponent<SkillModelDialogBox>();
        skillDialog_s.Init(skillModel);
    }

    public void CreateMemberDialog(NervMemberModel nervMemberModel)
    {
        string id = "member";
        GameObject obj = GetPrefab(id);
        MemberModelDialogListBox nervMemberDialog_s = obj.GetComponent<MemberModelDialogListBox>();
        nervMemberDialog_s.Init(nervMemberModel);
    }

    public void CreateCardDialog(CardModel cardModel)
    {
        string id = "card";
        GameObject obj = GetPrefab(id);
        CardModelDialogBox cardDialog_s = obj.GetComponent<CardModelDialogBox>();
        cardDialog_s.Init(cardModel);
    }

    public void CreateStoryDialog(StoryModel storyModel)
    {
        string id = "story";
    }

    public void CreateAchievementDialog(AchievementModel ahicevementModel)
    {
        string id = "achievement";
    }

    public void CreateReleaseDialog(SkillModel skillModel)
    {
        string id = "release";
        GameObject obj = GetPrefab(id);
        ReleaseDialogBox releaseDialog = obj.GetComponent<ReleaseDialogBox>();
        releaseDialog.Init(skillModel);
    }

    /// <summary>
    /// Returns the component without calling Init, so the caller drives the animation.
    /// </summary>
    public NormalDialog CreateGachaDialogAnimation(CardType cardType)
    {
        string id = "gacha_animation";
        GameObject obj = GetPrefab(id);
        NormalDialog animationDialog = obj.GetComponent<NormalDialog>();
        return animationDialog;
    }

    /// <summary>
    /// Returns the whole GameObject rather than the component.
    /// </summary>
    public GameObject CreateAdRewardDialog(Controller.RewardItem rewardItem)
    {
        string id = "ad";
        GameObject obj = GetPrefab(id);
        AdRewardDialogBox adRewardDialog_s = obj.GetComponent<AdRewardDialogBox>();
        adRewardDialog_s.Init(rewardItem);
        return obj;
    }

    /// <summary>
    /// 確認文　はい/いいえ　用生成関数
    /// </summary>
    public InputBackDialog CreateInputBackDialog()
    {
        string id = "input_back";
        GameObject obj = GetPrefab(id);
        InputBackDialog inputDialog = obj.GetComponent<InputBackDialog>();
        // Init runs before the dialog is returned, so the caller receives a ready dialog.
        inputDialog.Init();
        return inputDialog;
    }

    /// <summary>
    /// Returned without Init. The caller is expected to start the fade.
    /// </summary>
    public FadeInOutBase CreateFadeInOut()
    {
        string id = "fadeInOut";
        GameObject obj = GetPrefab(id);
        FadeInOutBase fadeEffect = obj.GetComponent<FadeInOutBase>();
        return fadeEffect;
    }

    public TextFadeInOutBase CreateBattleTapDamageText(Vector3 pos)
    {
        string id = "tap_damage";
        // The object is created unparented and then attached to priority[0] with
        // worldPositionStays false, so pos is a local position in that layer.
        GameObject obj = GetPrefab(id, false);
        obj.transform.SetParent(priority[0].transform, false);
        obj.transform.localPosition = pos;

        TextFadeInOutBase textComp = obj.GetComponent<TextFadeInOutBase>();
        // fadeSpeed starts at 10. The callback passed to Refresh sets it to 2 when
        // TextFadeInOutBase invokes it.
        textComp.fadeSpeed = 10;
        textComp.Refresh(() => textComp.fadeSpeed = 2);
        return textComp;
    }

    public GoldWhenResumeDialog CreateGoldWhenResumeDialog()
    {
        string id = "gold_when";
        GameObject obj = GetPrefab(id);
        GoldWhenResumeDialog obj_s = obj.GetComponent<GoldWhenResumeDialog>();
        return obj_s;
    }

    /// <summary>
    /// The caller supplies the id suffix directly, and the object goes into the priority[0] layer.
    /// </summary>
    public void CreateBattleHintDialog(string id)
    {
        GameObject obj = GetPrefab(id, false);
        obj.transform.SetParent(priority[0].transform, false);
    }

    public FadeInOutBase CreateSkillThunderboltLight()
    {
        string id = "thunderbolt_light";
        GameObject obj = GetPrefab(id);
        FadeInOutBase fadeEffect = obj.GetComponent<FadeInOutBase>();
        return fadeEffect;
    }

    /// <summary>
    /// Loads and caches the prefab on first use, then instantiates it. If Resources.Load finds
    /// nothing, no entry is stored and the dictionary lookup below throws KeyNotFoundException.
    /// </summary>
    GameObject GetPrefab(string id,bool setParent = true)
    {
        var key = headPath + id;
        if (!dialogPrefab.ContainsKey(key))
        {
            var asset = Resources.Load(key) as GameObject;

            if (asset != null)
            {
                dialogPrefab[key] = asset;
            }
        }
        GameObject obj = Instantiate(dialogPrefab[key]);

        if (setParent)
        {
            // worldPositionStays false keeps the prefab's own local position and scale under this
            // container.
            obj.transform.SetParent(transform, false);
        }
        return obj;
    }
}
