/*
 * Builds the on-screen camp of bought NERV members once Init supplies the game model. For each
 * member type that has an inventory model, it waits for the purchase and instantiates the matching
 * position prefab. It then loads the member's bone-animation prefab asynchronously and hands its
 * AnimationBase and the battle target point to the model. While the berserk chariot skill is
 * active, each bought member also shows a light-wall effect. The container destroys itself when
 * rebirth becomes active. Subscriptions are tied either to this object or to each position
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using UniRx;

public class MemberCampContainer : MonoBehaviour
{
    /// <summary>
    /// At most four member prefab loads run at once; further load coroutines wait frame by frame.
    /// </summary>
    private const int MAX_MEMBER_PREFAB_LOADING_COUNT = 4;

    /// <summary>
    /// The notifier only counts loads in flight; its int.MaxValue limit leaves
    /// MAX_MEMBER_PREFAB_LOADING_COUNT as the effective cap.
    /// </summary>
    private CountNotifier loadingCount = new CountNotifier(int.MaxValue);
    public GameObject targetPoint;
    public GameObject[] memberPos;

    private void Refresh()
    {

        var memberInventory = GameModel.NervMemberInventory; ;

        this.GameModel.rebirthActive.Subscribe(active =>
        {
            if (active)
            {
                Destroy(this.gameObject);
            }
        }).AddTo(this);

        // The light-wall prefab is fetched on first use and shared by every member's subscription.
        GameObject berserkChariotPrefab = null;

        memberInventory.NervMemberTypeContainer.All.ForEach(memberType =>
        {
            var memberModel = memberInventory.Items.FirstOrDefault(model => model.NervMemberType == memberType);

            // Member types without a model in the inventory get no slot.
            if (memberModel == null)
            {
                return;
            }

            memberModel.IsBuyCompleted.Subscribe(buy =>
            {
                if (buy)
                {
                    var posPrefab = CreateMemberPosPrefab(memberType.Id);

                    // Parenting without keeping world position places the slot by its local
                    // transform inside the container.
                    posPrefab.transform.SetParent(transform, false);

                    Observable.FromCoroutine<ResourceRequest>((observer) =>
                                               LoadMemberPrefab(observer, memberType.Prefab)
                ).Subscribe(request =>
                {
                    GameObject go = (GameObject)Instantiate(request.asset);
                    go.transform.SetParent(posPrefab.transform, false);
                    memberModel.AnimationBase = go.GetComponent<AnimationBase>();
                    // The animation component is set on the model before InitBuyCompletedActive
                    // runs with the battle camp and target point.
                    memberModel.InitBuyCompletedActive(GameModel.MainBattleCamp, targetPoint);
                }
                ).AddTo(posPrefab);

                GameObject berserkChariotGo = null;
                GameModel.SkillEffectEventService.SkillBerserkChariot.Subscribe(active =>
                {
                    if (active)
                    {
                        if (berserkChariotPrefab == null)
                        {
                            berserkChariotPrefab = EffectContainer.Instance.GetSkillEventEffect("BerserkChariot_CircularLightWall");
                        }
                        berserkChariotGo = GameObject.Instantiate(berserkChariotPrefab);
                        berserkChariotGo.transform.SetParent(posPrefab.transform, false);
                    }
                    else
                    {
                        if (berserkChariotGo != null)
                        {
                            GameObject.Destroy(berserkChariotGo);
                        }
                    }
                }).AddTo(posPrefab);
                }
            }).AddTo(this);
            }
        );
    }

    public void Init(GameModel gameModel)
    {
        GameModel = gameModel;
        // Refresh reads GameModel, so it only works after Init has assigned it.
        Refresh();
    }

    private GameModel GameModel { get; set; }

    private IEnumerator LoadMemberPrefab(System.IObserver<ResourceRequest> observer, string memberName)
    {
        while (loadingCount.Count >= MAX_MEMBER_PREFAB_LOADING_COUNT)
        {
            yield return null;
        }
        // Increment's disposable lowers the count when the block ends, after the finished request
        // has been passed on.
        using (loadingCount.Increment())
        {
            var request = Resources.LoadAsync<GameObject>("Prefabs/BoneAnimation/" + memberName);
            yield return request;
            observer.OnNext(request);
        }
    }

    private GameObject CreateMemberPosPrefab(string id)
    {
        var prefab = MemberPosPrefab(id);
        return Object.Instantiate(prefab);
    }

    GameObject MemberPosPrefab(string id)
    {
        // First throws unless some memberPos entry has a name equal to the id, so every bought
        // member type needs one.
        return memberPos.First(p => p.name == id);
    }
}
