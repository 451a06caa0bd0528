/*
 * Builds a scrolling list with one item per story type that has a model, and keeps each item's
 * visibility, hint objects and click handlers in step with its completion and unlock streams.
 * Clicking an open item loads the matching downloaded JSON through the story loader, then covers
 * the screen with a dimmed block and the activity indicator. Loader success removes the block and
 * plays a story player, and loader failure opens a retry dialog. The loader handlers are attached
 * only once the tutorial flag megu emits true, and the screen is hidden at the end of Start.
 */
using System.Linq;
using ObdeNex.AttributeLoader;
using UniRx;

public class StoryScreen : ScreenModelBase
{
    public UnityEngine.GameObject scrollContent;
    public UnityEngine.UI.Button closeButton;
    public StoryItem storyItem;

    CompositeDisposable disposables = new CompositeDisposable();

    [TypeComponent("")]
    EventCameraPresenter eventCameraPresernter;
    [ResourcesObject("Prefabs/Story/StoryPlayer")]
    Story.StoryPlayer storyPlayerPrefab;
    [TagComponent("StoryLoader")]
    StoryLoader storyLoader;
    [TagComponent("DownloadJson")]
    DownloadJson downloadJson;
    [TagComponent("Review")]
    Review review;
    [ResourcesObject("Prefabs/Dialog/StoryDownloadFailedDialog")]
    StoryDownloadFailedDialog dialogPrefab;
    [TypeComponent("EventScreenCanvas")]
    UnityEngine.Canvas canvas;
    [ResourcesObject("Prefabs/Dialog/StoryUnlockDialog")]
    StoryUnlockDialog unlockDialogPrefab;

    UnityEngine.GameObject clickBlock;
    StoryDownloadFailedDialog failedDialog;
    StoryUnlockDialog unlockDialog;

    Story.StoryPlayer storyPlayer;

    public override void Refresh()
    {
    }

    public override void OnAwake()
    {
        base.OnAwake();
        // Runs before Start, which reads the attribute-tagged fields such as storyLoader, canvas
        // and the prefabs.
        AttributeLoader.Load(this);
    }

    private void Start()
    {
        closeButton.onClick.AsObservable().Subscribe(_ =>
        {
            HideModel();
        }).AddTo(this);
        // The template stays hidden, and each clone is switched on in CreateStroyItem.
        storyItem.gameObject.SetActive(false);
        // Runs before the list is built, so the first locked story already has IsShow true when
        // its subscription below is made.
        NextStoryShow();
        //ストーリーリスト作成
        GameModel.StoryInventory.StoryTypeContainer.All.ForEach((storyType) =>
        {
            // A story type with no matching model gets no item at all.
            var storyModel = GameModel.StoryInventory.Items.FirstOrDefault(x => x.StoryType == storyType);
            if (storyModel == null)
            {
                return;
            }

            //ストーリーテキスト生成
            var item = CreateStroyItem(storyType);
            // Holds every subscription made while the story is incomplete, including the
            // visibility binding, the unlock handler and the click handlers added on unlock.
            // Disposing it on completion or rebirth removes them all, and the item keeps whatever
            // active state it had last.
            var disposable = new CompositeDisposable();
            //ロボ転生したら
            GameModel.rebirthActive.Subscribe(active =>
            {
                //タップできなくする
                if (active)
                {
                    disposable.Dispose();

                }
            }).AddTo(item);


            // Records that this item was seen incomplete during this screen's life. If it was
            // first false and later completes, ShowBadge(!true) passes false.
            var showBadge = false;
            //フラグで表示非表示
            storyModel.IsCompleted.Subscribe(completed =>
            {
                if (completed)
                {
                    item.newStoryHintObj.SetActive(false);
                    item.lockStoryHintObj.SetActive(false);
                    // A completed item gets a click handler tied to the item itself, so it
                    // outlives the disposal on the next lines.
                    CreateStoryDialog(item).AddTo(item);//作成済　クリック
                    disposable.Dispose();
                    if (showBadge)
                    {
                        ShowBadge(!showBadge);
                    }
                }
                else
                {
                    showBadge = true;
                    // A story that is already unlocked is made visible at once instead of waiting
                    // for the Fulfilled stream.
                    if (Condition.IsFulfilled(storyModel.StoryType.UnlockCondition))
                    {
                        storyModel.IsShow.Value = true;
                    }
                    storyModel.IsShow.Subscribe(show =>
                    {
                        item.gameObject.SetActive(show);
                    }).AddTo(disposable);
                    // On unlock, the dialog opens, the next story is revealed, and the item gets
                    // both click handlers, which are owned by the locked-state disposable.
                    storyModel.StoryType.UnlockCondition.Fulfilled().Subscribe(_ =>
                    {
                        ShowStoryUnlockDialog(storyModel, item); 
                        ShowBadge(showBadge);
                        NextStoryShow();
                        //バッジと新規ロボ紹介を表示
                        CreateStoryDialog(item).AddTo(disposable);
                        NewStoryReadCompleted(storyModel, item).AddTo(disposable);
                        item.newStoryHintObj.SetActive(true);
                        item.lockStoryHintObj.SetActive(false);
                    }).AddTo(disposable);
                   // Story01_01 is added to the inventory straight away while still incomplete,
                   // and ShowStoryUnlockDialog never opens for it.
                   if(storyModel.StoryType.Id == "Story01_01")
                    {
                        GameModel.StoryInventory.AddAsDryRunnable(() => storyModel).Run();
                    }
                }
            }).AddTo(item); 
        });
     
        UniRx.Observable.Where(GameModel.Current.TutorialInventory.megu, (a => a)).Subscribe(____ =>
        {
            //ディレクションの作成終了アクション
            storyLoader.SucceededAsObservable().Subscribe(_ =>
            {
                // This is the overlay that CreateClickBlockObject made on the item click.
                Destroy(clickBlock);
                //クルクルを止める
                UnityEngine.Handheld.StopActivityIndicator();
                storyPlayer = Instantiate(storyPlayerPrefab);

                storyPlayer.transform.SetParent(eventCameraPresernter.transform);
                storyPlayer.transform.localScale = UnityEngine.Vector3.one;
                var rectTransform = storyPlayer.transform as UnityEngine.RectTransform;
                rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
                // With zero offsets, the player takes the anchors its prefab already has under the
                // camera presenter.
                rectTransform.sizeDelta = UnityEngine.Vector2.zero;

                //再生して
                storyPlayer.Play();
                //再生終了まで待って
                storyPlayer.FinishedAsObservable().Subscribe(__ =>
                {
                    Destroy(storyPlayer.gameObject);
                    storyPlayer = null;
                    //アプリの評価
                    if (storyLoader.story != null)
                    {
                        // FindIndex gives -1 when no entry matches, so the review prompt only
                        // comes after stories at index 4 or later, the fifth download entry
                        // onward.
                        var index = downloadJson.list.FindIndex(data => data.name == storyLoader.story.name);
                        if (index >= 4)
                        {
                            review.Show();
                        }
                    }

                }).AddTo(storyPlayer.gameObject);


            }).AddTo(this);

            storyLoader.FailedAsObservable().Subscribe(____1 =>
            {
                //失敗ダイアログ作成
                ShowStoryLoaderFailedDiaog();

            }).AddTo(this);
        }).AddTo(this);
        // The screen starts hidden once all wiring is done.
        HideModel(true, false);
    }

    /// <summary>
    /// Opens at most one unlock dialog at a time, at most once per model through showUnlockDialog,
    /// and never for Story01_01.
    /// </summary>
    void ShowStoryUnlockDialog(StoryModel model,StoryItem item)
    {
        //ダイアログが表示済みなら
        if (model.showUnlockDialog.Value)
        {
            return;
        }
        if (unlockDialog != null)
        {
            return;
        }
        //特定のストーリーなら
        if (model.StoryType.Id == "Story01_01")
        {
            return;
        }
        unlockDialog = Instantiate(unlockDialogPrefab);
        unlockDialog.transform.SetParent(canvas.transform);
        unlockDialog.GetComponent<UnityEngine.RectTransform>().sizeDelta = UnityEngine.Vector2.zero;
        unlockDialog.GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = UnityEngine.Vector3.zero;
        unlockDialog.transform.localScale = UnityEngine.Vector3.one;
        if (storyPlayer != null)
        {
            // Keeps a playing story last among its own siblings.
            storyPlayer.transform.SetAsLastSibling();
        }
        var description = Localization.Current.Get("dialog.tutorial.unlock.description");
        unlockDialog.Initialize(string.Empty, description, string.Empty, string.Empty);
        unlockDialog.OkAsObservable().Subscribe(_ => {
            model.showUnlockDialog.Value = true;
            unlockDialog = null;
            // OK fires the item's button, which runs its click handlers and so starts loading that
            // story.
            item.clickButton.onClick.Invoke();
        });
        unlockDialog.CancelAsObservable().Subscribe(_ =>
        {
            model.showUnlockDialog.Value = true;
            unlockDialog = null;
        });

    }

    /// <summary>
    /// Only one failure dialog can exist. Retry clears the reference and leaves the overlay and
    /// indicator up for the next attempt, while Cancel removes both.
    /// </summary>
    void ShowStoryLoaderFailedDiaog()
    {
        if (failedDialog != null)
        {
            return;
        }
        failedDialog = Instantiate(dialogPrefab);
        failedDialog.Initialize(canvas.transform);
        failedDialog.RetryAsObservable().Subscribe(_ =>
        {
            this.failedDialog = null;
            storyLoader.Retry();
        });


        failedDialog.CancelAsObservable().Subscribe(_ =>
        {

            this.failedDialog = null;
            Destroy(clickBlock);
            UnityEngine.Handheld.StopActivityIndicator();

        });


    }

    //ストーリーアイテム作成
    StoryItem CreateStroyItem(StoryType storytype)
    {
        var item = Instantiate(storyItem);
        item.gameObject.SetActive(true);
        item.transform.SetParent(scrollContent.transform, false);
        item.tileText.text = ButtonContainerLocalization.GetName(storytype);
        item.descriptionText.text = ButtonContainerLocalization.GetDescription(storytype);
        item.Id = storytype.Id;
        // The unlock text is a format string with the story type's stage put in.
        item.lockText.text = string.Format(ButtonContainerLocalization.GetStoryCommonUnlock(item), storytype.Stage);
        return item;
    }

    /// <summary>
    /// Walks the types in container order and shows only the first one that has a model and an
    /// unfulfilled unlock condition. For A fulfilled, B and C not, only B gets IsShow true.
    /// </summary>
    void NextStoryShow()
    {
        var show = false;

        GameModel.StoryInventory.StoryTypeContainer.All.ForEach(storyType =>
        {
            //特定のロボを発見した後の次のロボのストーリーを見る時
                var storyModel = GameModel.StoryInventory.Items.FirstOrDefault(x => x.StoryType == storyType);
                if (storyModel == null)
                {
                    return;
                }
                //show変数がtrueなら次以降のものは見れないので飛ばす
                if (show)
                {
                    return;
                }

                if (!Condition.IsFulfilled(storyModel.StoryType.UnlockCondition))
                {
                    storyModel.IsShow.Value = true;
                    show = true;
                }
            
        });
    }

    System.IDisposable CreateStoryDialog(StoryItem item)
    {
        var dis = item.clickButton.onClick.AsObservable().Subscribe(_ =>
        {
            SoundContainer.Instance.GetEventEffect("button_common");
            // Matches by substring, taking the first download entry whose json text contains the
            // item Id.
            var json = downloadJson.list.Where(one => one.json.IndexOf(item.Id) != -1).First();
            storyLoader.Load(json);
            // The overlay is created after Load is called, and the succeeded or failed handlers
            // remove it.
            this.CreateClickBlockObject();

            UnityEngine.Debug.Log("create dialog");
        });
        return dis;
    }

    //ストーリーを読み込んだ時に呼ばれる
    System.IDisposable NewStoryReadCompleted(StoryModel storyModel, StoryItem item)
    {
        //ダイアログが作成される前にするようにする
        var dispose = item.clickButton.onClick.AsObservable().Subscribe(_ =>
        {
            //フラグを更新
            GameModel.StoryInventory.AddAsDryRunnable(() => storyModel).Run();
            UnityEngine.Debug.Log("NewStoryReadCompleted");
        });
        // The caller adds this to the locked-state disposable, so marking the story read stops
        // when that is disposed.
        return dispose;
    }

    /// <summary>
    /// The anchors 0 to 1 with zero offsets stretch the block over the camera presenter. Its
    /// half-transparent black Image lies over the screen, and its Button is non-interactive with no
    /// transition. On Android the system spinner style is set to DontShow before the indicator
    /// starts.
    /// </summary>
    void CreateClickBlockObject()
    {
        this.clickBlock = new UnityEngine.GameObject("click block");
        this.clickBlock.transform.SetParent(this.eventCameraPresernter.transform);
        this.clickBlock.transform.localScale = UnityEngine.Vector3.one;
        var rectTransform = this.clickBlock.AddComponent<UnityEngine.RectTransform>();
        rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
        rectTransform.sizeDelta = UnityEngine.Vector2.zero;
        rectTransform.anchorMin = UnityEngine.Vector2.zero;
        rectTransform.anchorMax = UnityEngine.Vector2.one;
        var image = this.clickBlock.AddComponent<UnityEngine.UI.Image>();
        image.color = new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.5f);
        var button = this.clickBlock.AddComponent<UnityEngine.UI.Button>();
        button.interactable = false;
        button.transition = UnityEngine.UI.Selectable.Transition.None;
        UnityEngine.Handheld.SetActivityIndicatorStyle(UnityEngine.AndroidActivityIndicatorStyle.DontShow);
        UnityEngine.Handheld.StartActivityIndicator();
    }
}
