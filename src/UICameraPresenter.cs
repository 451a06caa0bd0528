/*
 * Builds the main game UI once loading is done. OnLoaded waits for the event camera presenter to
 * report loaded; Load then waits for the tutorial story flag and instantiates the prefab list. It
 * picks the battle state, state switch box and player camp components out of the new objects and
 * initializes them with the game model. It also creates one switch button and one screen per
 * configured button. When this presenter's own IsLoad turns true, it sets the event presenter's
 * flag back to false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Linq;

public class UICameraPresenter : GameModelPresenterBase
{
    public EventCameraPresenter eventCameraPresenter;
	public UICurrentBattleState uiCurrentBattleState;
    public UICurrentDialogState normalScreen;
    public PlayerCampContainer playerCamp;
    public UIStateSwitchingBox uiStatebox;
    public TapButton tapButton;

    public IReactiveProperty<bool> IsLoad = new ReactiveProperty<bool>(false);
    public string path;
    public ItemTypeBox itemTypeBox;
    public GameObject[] prefabs;
    public static UICameraPresenter Current { get; private set; }

    protected override void Awake()
    {
        // Both are assigned before base.Awake runs, so they are already set during the base
        // class's Awake.
        gameModel = GameModel.Current;
        Current = this;

        base.Awake();
    }

    //Json読み込みが終わってからでないと呼び出せない
    protected override void OnLoaded()
    {
        // Each true value from the event presenter's IsLoad calls Load; false values are ignored.
        eventCameraPresenter.IsLoad.Subscribe(isload =>
        {
            if (isload)
            {
                this.Load();
            }
        }).AddTo(this);

        this.IsLoad.Subscribe(isload =>
        {
            if (isload)
            {
                // Resetting the event presenter's flag means a later true from it starts another
                // Load.
                eventCameraPresenter.IsLoad.Value = false;
            }
        }).AddTo(this);
    }

    /// <summary>
    /// Waits until the tutorial story flag is true, then builds once; each Load builds again,
    /// instantiating the prefabs again.
    /// </summary>
    private void Load()
    {

        // Where plus Take(1) react only to the first true value from story; the subscription then
        // completes.
        GameModel.Current.TutorialInventory.story
        .Where(a => a)
        .Take(1)
        .Subscribe(_ =>
        {
            List<GameObject> objs = new List<GameObject>();

            foreach (GameObject prefab in prefabs)
            {
                GameObject ob = Instantiate(prefab);
                ob.transform.SetParent(this.transform, false);
                objs.Add(ob);
            }

            // Each lookup gets the current field and the new objects, and its result replaces that
            // field.
            uiCurrentBattleState = MyLibrary.GetCompType.GetType<UICurrentBattleState>(uiCurrentBattleState, objs);
            uiStatebox = MyLibrary.GetCompType.GetType<UIStateSwitchingBox>(uiStatebox, objs);
            playerCamp = MyLibrary.GetCompType.GetType<PlayerCampContainer>(playerCamp, objs);

            // The list was only needed to find those components; the objects stay parented under
            // this transform.
            objs.Clear();

            // normalScreen and tapButton come from the player camp, so playerCamp must have been
            // found above.
            normalScreen = playerCamp.normalScreen;
            tapButton = playerCamp.tapButton;

            // Switch buttons are created before the normal screen and battle state are initialized
            // and refreshed.
            tapButton.Init(gameModel);
            itemTypeBox.Init(gameModel);
            CreateSwitchButtons();

            normalScreen.Init(gameModel);
            normalScreen.Refresh();
            uiCurrentBattleState.Init(gameModel);
            uiCurrentBattleState.Refresh();


            // Moves the leave button under the event presenter's dialog container and keeps its
            // local layout, since worldPositionStays is false.
            uiCurrentBattleState.LeaveButton.transform.SetParent(eventCameraPresenter.dialogViewContainer.transform, false);

            if (ObjectSetActive.Current != null)
            {
                ObjectSetActive.Current.ActiveChange();
            }

            // Setting this to true also fires the OnLoaded handler that resets the event
            // presenter's flag.
            IsLoad.Value = true;
        }).AddTo(this);
    }

    private void CreateSwitchButtons()
    {
        // All is used as a loop here: the lambda returns true for every button, so each one is
        // processed.
        gameModel.ButtonContainerBox.buttons.All(b =>
        {
            //一旦呼び出したボタンのオブジェクトのactiveをtrueにする
            this.uiStatebox.buttonPrefab.gameObject.SetActive(true);

            // Game Model に設定されたボタンを生成していく
            Button go = Instantiate(uiStatebox.buttonPrefab);
            // The template was activated just before cloning, so this copy starts active; it is
            // then placed under the switch box content.
            go.transform.SetParent(this.uiStatebox.content.transform, false);
            go.image.sprite = uiStatebox[b.Icon_off];
            go.onClick.AsObservable().Subscribe(_ =>
            {
                // A click stores this button's Id as the current one in the button container.
                gameModel.ButtonContainerBox.IsCurrentReactiveId = b.Id;

                SoundContainer.Instance.GetEventEffect("switch_0");
            })
            .AddTo(go);

            // オブジェクトを生成していないならば生成する
            GameObject prefab = null;
            ScreenModelBase screencomp = null;
            // Subscribed before the screen is created below, so any value that arrives while
            // prefab is null is ignored. Later changes swap the on/off icon and show or hide the
            // screen.
            b.IsReactive.Subscribe(reactive =>
            {
                if (prefab != null)
                {
                    if (reactive)
                    {
                        go.image.sprite = uiStatebox[b.Icon_on];
                    }
                    else
                    {
                        go.image.sprite = uiStatebox[b.Icon_off];
                    }
                    screencomp.HideObject(!reactive);
                }
            }).AddTo(go);

            // prefab is always null at this point, so every button gets its own screen under the
            // player camp. Each screen is initialized with the model and its button and given the
            // sprite set named after the prefab.
            if (prefab == null)
            {
                prefab = Instantiate(b.Prefab);
                prefab.transform.SetParent(this.playerCamp.transform, false);

                screencomp = prefab.GetComponent<ScreenModelBase>();
                screencomp.Init(gameModel, b);
                screencomp.LoadSprite(b.Prefab.name);
            }

            //　gachaにNEW!を作る
            ChildGameObjects childOb = go.GetComponent<ChildGameObjects>();

            // The first child object serves as the marker, shown while IsNewItem is true and
            // hidden otherwise.
            b.IsNewItem
            .Subscribe(newItem =>
            {
                if (newItem)
                {
                    childOb.childOb[0].SetActive(true);
                }
                else
                {
                    childOb.childOb[0].SetActive(false);
                }
            }).AddTo(go);

            //生成したボタンのオブジェクトのactiveをfalseにする。
            this.uiStatebox.buttonPrefab.gameObject.SetActive(false);
            return true;
        });

        //最後にメインを表示させる
        this.gameModel.ButtonContainerBox.IsReactive.Subscribe(reactive =>
        {
            // The container-wide flag hides the normal screen when true and shows it when false.
            if (reactive)
            {
                normalScreen.HideObject(true);
            }
            else
            {
                normalScreen.HideObject(false);
            }
        }).AddTo(this);
    }
}
