/*
 * Turns taps on the play area into pickups and effects. Awake publishes the instance as Current
 * and finds the UI camera, and Init must run before the first tap. While the pointer hovers, a
 * press becomes a world point, and coins under it fly to a counter icon and pay out. A pooled
 * effect and sound then play there, and onDown is raised.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PathologicalGames;
using System;
using UniRx;
using UnityEngine.UI;
using UniRx.Triggers;
using UnityEngine.Events;

/// <summary>
/// タップ処理
/// </summary>
public class TapButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Camera uiCamera;

    private GameObject normalSound_tap_1;
    private GameObject normalSound_tap_2;
    private GameObject skillSound_tap;

    private GameObject normalTapPrefab;
    private GameObject skillTapPrefab;

    /// <summary>
    /// Invoked once at the end of every tap, after the effect starts.
    /// </summary>
    public UnityEvent onDown= new UnityEvent();
    public Vector3 PressPosition { get; private set; }

    public static TapButton Current
    {
        get; private set;
    }
    void Awake()
    {
        Current = this;
        // Needs an active object named "UI Camera"; if none exists, Find returns null and the
        // chained GetComponent throws.
        uiCamera = GameObject.Find("UI Camera").GetComponent<Camera>();
    }

    private GameModel GameModel { get; set; }

    /// <summary>
    /// Set by the pointer enter and exit callbacks; Update polls input only while it is true, so
    /// presses outside this object are ignored.
    /// </summary>
    private bool isPointerHover;
    public void OnPointerEnter(PointerEventData pointer)
    {
        this.isPointerHover = true;
    }

    public void OnPointerExit(PointerEventData pointer)
    {
        this.isPointerHover = false;
    }

    public void Init(GameModel gameModel)
    {
        this.GameModel = gameModel;

        // Effect prefabs are fetched only while unset, but the three sounds are fetched again on
        // every Init.
        if (this.normalTapPrefab == null)
            this.normalTapPrefab = EffectContainer.Instance.GetTapEffect(string.Empty);

        if (this.skillTapPrefab == null)
            this.skillTapPrefab = EffectContainer.Instance.GetSkillEventEffect("FelicelaStella_Firework");

        this.normalSound_tap_1 = SoundContainer.Instance.GetHitEffect("tap_0");
        this.normalSound_tap_2 = SoundContainer.Instance.GetHitEffect("tap_1");
        this.skillSound_tap = SoundContainer.Instance.GetHitEffect("skill_feliceLaStella");
    }

    private void NormalTapSoundRand()
    {
        // The int overload of Random.Range excludes its maximum, so it returns -50..49; 50 of the
        // 100 values are negative, and each sound plays about half the time.
        if (UnityEngine.Random.Range(-50, 50) < 0)
            PoolManager.Pools["Se"].Spawn(normalSound_tap_1.GetComponent<AudioSource>());
        else
            PoolManager.Pools["Se"].Spawn(normalSound_tap_2.GetComponent<AudioSource>());
    }

    void Update()
    {
        if (this.isPointerHover)
        {
            HandleInput();
        }
    }

    void HandleInput()
    {
        // The editor reads the left mouse button. Devices read touches, and only the first touch
        // that began this frame becomes a tap, because the break drops the rest.
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnTap((Vector2)Input.mousePosition);
            }
        }
        else
        {
            foreach (var touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    OnTap(touch.position);
                    break;
                }
            }
        }
    }

    private void OnTap(Vector2 position)
    {
        var worldPosition = uiCamera.ScreenToWorldPoint(position);

        //分かりやすくするためアイテムを変数に格納
        var takeItems = TakeItems(worldPosition);
        if(takeItems != null)
            CoinTapCheck(takeItems);

        // Depth is set only after the collider lookup, which uses x and y alone; the effect then
        // sits at z 1.
        worldPosition.z = 1;

        //タップエフェクト
        ParticleSystem effect = null;
        // While SkillFelicelaStella is on, taps use the firework effect and its sound instead of
        // the normal effect with a random tap sound.
        if(this.GameModel.SkillEffectEventService.SkillFelicelaStella.Value)
        {

            effect = PoolManager.Pools["Effect"].Spawn(skillTapPrefab.GetComponent<ParticleSystem>(),
                                                           Vector3.zero,
                                                           skillTapPrefab.transform.rotation);

            PoolManager.Pools["Se"].Spawn(skillSound_tap.GetComponent<AudioSource>());
        }
        else
        {
            effect = PoolManager.Pools["Effect"].Spawn(normalTapPrefab.GetComponent<ParticleSystem>(),
                                                            Vector3.zero,
                                                            normalTapPrefab.transform.rotation);
            NormalTapSoundRand();
        }

        // SetParent with false keeps the local values from the spawn, and the next two lines
        // replace them with the tap point and unit scale.
        effect.transform.SetParent(this.transform.parent.parent, false);
        effect.transform.position = worldPosition;
        effect.transform.localScale = Vector3.one;

        // Stop before Play restarts a pooled system that may still be playing from an earlier
        // spawn.
        effect.Stop();
        effect.Play();


        this.onDown.Invoke();

    }
    /// <summary>
    /// Each hit coin in every timed item box flies to the icon picked from its targetName and
    /// grants its reward when the move emits.
    /// </summary>
    private void CoinTapCheck(Collider2D[] takeItems)
    {
        GameObject target = UICameraPresenter.Current.uiCurrentBattleState.coinImage.gameObject;
        GameObject diamondtarget = UICameraPresenter.Current.uiCurrentBattleState.diamondImage.gameObject;
        GameObject manatarget = UICameraPresenter.Current.uiCurrentBattleState.manaImage.gameObject;

        GameObject targetPoint = target;

        var itemTimerBoxList = UICameraPresenter.Current.itemTypeBox.itemTimerBoxList;


        itemTimerBoxList.ForEach(item =>
        {
            if (item != null)
            {
                item.coinList.ForEach(x => {

                    var check = x.ItemCheck(takeItems);
                    if (check == true)
                    {
                        // This is a substring test with Diamond checked first, so a name holding
                        // both Diamond and Mana goes to the diamond icon.
                        if(x.targetName.IndexOf("Diamond") != -1)
                        {
                            targetPoint = diamondtarget;
                        }
                        else if(x.targetName.IndexOf("Mana") != -1)
                        {
                            targetPoint = manatarget;
                        }
                        else
                        {
                            targetPoint = target;
                        }

                        // GiveReward runs for each value MoveToAsync emits and expects a
                        // RewardValueBase on the coin; AddTo ties the subscription to the coin's
                        // lifetime.
                        x.MoveToAsync(targetPoint.transform).Subscribe(d =>
                        {
                            
                                x.GetComponent<RewardValueBase>().GiveReward();
                        }).AddTo(x);
                    }
                });
            }
        });

    }

    /// <summary>
    /// タップした場所にあるアイテムを探し、配列にして返す。
    /// </summary>
    private Collider2D[] TakeItems(Vector3 aTapPoint)
    {
        // OverlapPointAll ignores z and returns every 2D collider at the point, or an empty array
        // when there are none.
        var items = Physics2D.OverlapPointAll(aTapPoint);
        return items;
    }
}
