/*
 * Runs the first-play tutorial as a series of steps, each gated by a flag in the saved
 * TutorialInventory. Start waits for the game model, starts the story step, then waits for the
 * main UI, looks up its components and arms the other steps. A step whose flag is already set
 * returns at once. Each step waits on a reactive stream, then blocks input, enables one state
 * button, shows an arrow and a localized dialog. When the player acts, the step sets its flag and
 * disposes its subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ObdeNex.AttributeLoader;
using ScottGarland;
using UniRx;
using UnityEngine.UI;
using Story;

 
public class Tutorial : AttributeLoaderBaseBehaviour
{
  /// <summary>
  /// These are found in Start once the main UI has loaded and stay null until then. FirstDialog and
  /// the cancel handler check blocker for that reason.
  /// </summary>
  private UIStateSwitchingBox stateSwitingBox;
  private PlayerScreen playerScreen;
  private MemberScreen memberScreen;
  private GachaScreen gachaScreen;
  private ShopScreen shopScreen;
  private PlayerCampContainer playerCampContainer;
  private Controller.SuppliesSpawnController suppliesSpawnController;
  private TutorialBlocker blocker;

  /// <summary>
  /// GetButtons fills these by matching sprite names. A button whose sprite matches no name stays
  /// null.
  /// </summary>
  private Button playerButton;
  private Button memberButton;
  private Button gachaButton;
  private Button shopButton;

  private TutorialInventory tutorialInventory;

  /// <summary>
  /// Set to true once the story has already been seen or has started playing. Outside code reads it
  /// through ReadyStory.
  /// </summary>
  private BoolReactiveProperty readyStory = new BoolReactiveProperty();

  public IReadOnlyReactiveProperty<bool> ReadyStory => readyStory;

  public StoryLoader storyLoader;
  public DownloadJson downloadJson;
  public TutorialDialog dialogPrefab;
  public GameObject arrowPrefab;
  public StoryDownloadFailedDialog downloadFailedDialogPrefab;
  public Story.StoryPlayer storyPlayerPrefab;
  private StoryDownloadFailedDialog downloadFailedDialog;
  /// <summary>
  /// Holds the open tutorial dialogs, newest on top. Dialog pushes each new dialog and pops one on
  /// close, then brings the dialog beneath it to the front.
  /// </summary>
  private Stack<TutorialDialog> dialogStack = new Stack<TutorialDialog>();

  // コルーチン処理
  private IEnumerator Start()
  {
    // Polls once per frame until a game model exists and reports that it has loaded, because every
    // tutorial flag is read from its TutorialInventory.
    while (GameModel.Current == null || !GameModel.Current.IsLoaded.Value)
    {
      yield return null;
    }
    Debug.Log(GameModel.Current + " " + GameModel.Current.IsLoaded.Value + " " + GameModel.Current.TutorialInventory);
    this.tutorialInventory = GameModel.Current.TutorialInventory;

    // The story step runs before the main UI exists, because it needs only the download and story
    // components.
    this.Story();
    // Mainシーン起動まで待つ
    while (UICameraPresenter.Current == null || UICameraPresenter.Current.IsLoad == null || !UICameraPresenter.Current.IsLoad.Value)
    {
      yield return null;
    }
 
    // GetComponentsInChildren(true)[0] also finds inactive objects, but it throws if none exists.
    stateSwitingBox = UICameraPresenter.Current.GetComponentInChildren<UIStateSwitchingBox>();
    playerCampContainer = UICameraPresenter.Current.GetComponentsInChildren<PlayerCampContainer>(true)[0];
    suppliesSpawnController = UICameraPresenter.Current.GetComponentsInChildren<Controller.SuppliesSpawnController>(true)[0];
    blocker = UICameraPresenter.Current.GetComponentInChildren<TutorialBlocker>();

    // Input starts unblocked. GetButtons must run before any step that uses the four state
    // buttons.
    BlockDisable();
    GetButtons();
    // This call and the story's finish handler both call FirstDialog. Only a call made after both
    // the story and these lookups are done shows the dialog.
    FirstDialog();
    TapDamage();
    Megu();
    Mana();
    BossFailedDialog();

  }

  // 各状態に切り替えられるボタンを取得
  private　void GetButtons()
  {
    // Buttons are told apart by substrings of their sprite names, tested in the order player,
    // member, gacha, shop. The first match decides.
    foreach (var button in stateSwitingBox.GetComponentsInChildren<Button>())
		{
      Image image = button.GetComponent<Image>();
			if (image.sprite.name.IndexOf("player") != -1)
			{
        playerButton = button;
			}
      else if (image.sprite.name.IndexOf("member") != -1)
			{
        memberButton = button;
			}
      else if (image.sprite.name.IndexOf("gacha") != -1)
			{
        gachaButton = button;
			}
      else if (image.sprite.name.IndexOf("shop") != -1)
			{
        shopButton = button;
			}
		}
  }

  /// <summary>
  /// Only the alpha channel changes, so alpha 0 makes the image invisible while it keeps its
  /// layout.
  /// </summary>
  private void ImageColorAlpha(Image image, float alpha)
  {
      Color color = image.color;
      image.color = new Color(color.r, color.g, color.b, alpha);
  }

  // ボタンを触れるようにする
  private void ButtonEnable(Button button)
  {
    Image image = button.gameObject.GetComponent<Image>();
    button.interactable = true;
    ImageColorAlpha(image, 1);
  }
  // ボタンを触れないようにする
  private void ButtonDisable(Button button)
  {
    Image image = button.gameObject.GetComponent<Image>();
    button.interactable = false;
    // A disabled button is hidden as well as made non-interactable.
    ImageColorAlpha(image, 0);
  }

  // ステート切り替えボタンを全て触れるようにする
  private void AllButtonEnable()
  {
    foreach (var button in stateSwitingBox.GetComponentsInChildren<Button>())
		{
      ButtonEnable(button);
		}
    // Inactive images are included, so "newItem" badges are matched even when their objects are
    // inactive. Only their alpha is changed.
    foreach(var image in stateSwitingBox.GetComponentsInChildren<Image>(true))
    {
      if (image.name == "newItem")
      {
        ImageColorAlpha(image, 1);
      }
    }
  }
  // ステート切り替えボタンを全て触れるようにしない
  private void AllButtonDisable()
  {
    foreach (var button in stateSwitingBox.GetComponentsInChildren<Button>())
		{
      ButtonDisable(button);
		}
    foreach(var image in stateSwitingBox.GetComponentsInChildren<Image>(true))
    {
      if (image.name == "newItem")
      {
        ImageColorAlpha(image, 0);
      }
    }
  }

  // ボタンの上に矢印を付ける
  private void ArrowEnable(GameObject target)
  {
    // Uses the first TutorialArrow under target, including inactive ones, and throws if target has
    // none.
    target.GetComponentsInChildren<TutorialArrow>(true)[0].gameObject.SetActive(true);
  }

  private void ArrowDisable(GameObject target)
  {
    target.GetComponentsInChildren<TutorialArrow>(true)[0].gameObject.SetActive(false);
  }

  // 操作をブロックする
  private void BlockEnable()
  {
    // Later siblings draw on top. After these moves the supplies spawner sits under the blocker,
    // while the camp and the state buttons stay above it. Disabling the tap button's Image stops
    // it from drawing and from receiving raycasts.
    blocker.gameObject.SetActive(true);
    playerCampContainer.tapButton.GetComponent<UnityEngine.UI.Image>().enabled = false;
    suppliesSpawnController.transform.SetAsLastSibling();
    blocker.transform.SetAsLastSibling();
    playerCampContainer.transform.SetAsLastSibling();
    stateSwitingBox.transform.SetAsLastSibling();
  }
  private void BlockDisable()
  {
    blocker.gameObject.SetActive(false);
    playerCampContainer.tapButton.GetComponent<UnityEngine.UI.Image>().enabled = true;
    blocker.transform.SetAsLastSibling();
    playerCampContainer.transform.SetAsLastSibling();
    stateSwitingBox.transform.SetAsLastSibling();
    // Moving the spawner last here puts it back above the camp and the state box.
    suppliesSpawnController.transform.SetAsLastSibling();
  }

  private void Story()
    {
      // If the story was already seen, it is marked ready and the download is skipped.
      if (this.tutorialInventory.story.Value)
      {
        readyStory.Value = true;
        return;
      }
      // Only a true success value loads the first downloaded entry. A true failure value offers a
      // retry. Both subscriptions live as long as this component.
      downloadJson.SucceededAsObservable()
          .Where(a => a)
          .Subscribe(_ => { this.storyLoader.Load(this.downloadJson.list[0]); })
          .AddTo(this);
      downloadJson.FailedAsObservable()
          .Where(a => a)
          .Subscribe(_ =>
          {
            this.ShowDownloadFailedDialog(() => { this.downloadJson.Retry(); });
          })
          .AddTo(this);

      // The success and failure subscriptions of the story loader share this disposable. The
      // success handler disposes it, so neither event is handled after the first success.
      var disposable = new CompositeDisposable();
      this.storyLoader.SucceededAsObservable()
          .Subscribe(_ =>
          {
            LoadingAnimation.Current.isDestory = true;
  
            // The player is parented under the event camera. Its anchored position and size delta
            // are then reset relative to its anchors.
            var storyPlayer = Instantiate(storyPlayerPrefab);
            storyPlayer.transform.SetParent(EventCameraPresenter.Current.transform);
            var rectTransform = (RectTransform)storyPlayer.transform;
            rectTransform.anchoredPosition = Vector2.zero;
            rectTransform.sizeDelta = Vector2.zero;
            storyPlayer.Play();
            readyStory.Value = true;
            // When playback ends, the story flag is saved, the player object is destroyed and
            // FirstDialog is tried again. This subscription ends with the player's object.
            storyPlayer.FinishedAsObservable()
                      .Subscribe(__ =>
                      {
                        tutorialInventory.story.Value = true;
                        Destroy(storyPlayer.gameObject);
                        FirstDialog();
                      })
                      .AddTo(storyPlayer);
            disposable.Dispose();
          })
          .AddTo(disposable);
      this.storyLoader.FailedAsObservable()
          .Subscribe(_ => { this.ShowDownloadFailedDialog(() => { this.storyLoader.Retry(); }); })
          .AddTo(disposable);
    }

  private void ShowDownloadFailedDialog(Action retry)
    {
      // At most one failure dialog exists at a time. Failures while it is open are ignored until
      // retry or cancel clears the field.
      if (this.downloadFailedDialog != null) return;

      this.downloadFailedDialog = Instantiate(this.downloadFailedDialogPrefab);
      // While a loading animation exists, the dialog goes under its canvas at local z -300.
      // Otherwise it goes under the event camera.
      if(LoadingAnimation.Current != null)
      {
        downloadFailedDialog.Initialize(LoadingAnimation.Current.GetComponentInChildren<Canvas>().transform);
        downloadFailedDialog.transform.localPosition = new Vector3(0, 0, -300);
      }
      else
      {
        this.downloadFailedDialog.Initialize(EventCameraPresenter.Current.transform);
      }
      this.downloadFailedDialog.RetryAsObservable()
          .Subscribe(_ =>
          {
            // The field is cleared before retry runs, so a failure reported after the retry can
            // open a new dialog.
            this.downloadFailedDialog = null;
            retry();
          });
      this.downloadFailedDialog.CancelAsObservable()
          .Subscribe(_ =>
          {
            this.downloadFailedDialog = null;
            // Cancel gives up on the download and frees input; before Start has found the main
            // scene's UI nothing is blocked yet, and Start unblocks it itself.
            if (blocker != null) this.BlockDisable();
          });
    }

    // 普通のダイアログ
    private void Dialog(string localizeId)
          {
            this.Dialog(localizeId, () => { });
          }

    // closedは、dialogのボタンが押された後に実行する動作を書く
    private void Dialog(string localizeId, Action closed)
    {
  
      // The dialog is placed under the blocker's parent and then moved last, so it draws above the
      // blocker. Start must already have found the blocker.
      var Dialog = Instantiate(dialogPrefab);
      Dialog.transform.SetParent(blocker.transform.parent, false);
      var description = Localization.Current.Get(localizeId);
      Dialog.Initialize(string.Empty, description, string.Empty, 0.5f);
      Dialog.Show();    
      Dialog.transform.SetAsLastSibling();
      this.dialogStack.Push(Dialog);
      // On close, the caller's action runs first. The stack is then popped and the next dialog
      // down is brought to the front. The null check skips a dialog whose object has been
      // destroyed.
      Dialog.ClosedAsObservable()
                      .Subscribe(_ =>
                      {
                        closed();

                        this.dialogStack.Pop();
                        if(dialogStack.Count != 0)
                        {
                          TutorialDialog peekDialog = dialogStack.Peek();
                          if (peekDialog != null)
                          {
                            peekDialog.transform.SetAsLastSibling();
                          }
                        }
                        
                      })
                      .AddTo(Dialog);
    }

  // はじめから
  private void FirstDialog()
    {
      // Waits for the story and for Start's UI lookups; the story's finish handler calls back
      // here before those lookups, and Start calls it again after them.
      if(!tutorialInventory.story.Value || blocker == null)
      {
        return; 
      }
      // The flag is set when the dialog closes, so it is shown only once across runs.
      if(tutorialInventory.firstDialog.Value)
      {
        return;
      }
      BlockEnable();
      // Closing the dialog unblocks input but hides every state button. The player stays on the
      // main view until a later step enables a button.
      this.Dialog("dialog.tutorial.first.description", () =>{
        tutorialInventory.firstDialog.Value = true;
        this.BlockDisable();
        this.AllButtonDisable();
      }
      );

    }

  // tapdamage
  private void TapDamage()
    {
      // This step runs only until its flag is saved. Start calls it on every run until then.
      if(tutorialInventory.tapDamage.Value)
      {
        return; 
      }
      this.AllButtonDisable();
      var disposable = new CompositeDisposable();
      // Looks for skill types whose first ability is exactly SkillAbilityTypeTapDamage. For each
      // match, three subscriptions share one disposable.
      GameModel.Current.SkillInventory.SkillTypeContainer.All
                  .ForEach(skillType =>
                  {
                    var skillModel = GameModel.Current.SkillInventory.Items.FirstOrDefault(x => x.SkillType == skillType);
                    var goldWallet = GameModel.Current.MoneyInventory.GoldWallet;
                    if (skillType.AbilityTypes[0].GetType() == typeof(SkillAbilityTypeTapDamage))
                    {
                      // On each emission of the gold wallet, this tries Buy(goldWallet, true) on
                      // the skill's level-up and passes only if it succeeds. Take(1) prompts the
                      // player at the first such moment.
                      goldWallet.Where(_ => skillModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful)
                            .Take(1)
                            .Subscribe(_ =>
                                {
                                  this.BlockEnable();
                                  this.ButtonEnable(playerButton);
                                  this.ArrowEnable(playerButton.gameObject);
                                  this.Dialog("dialog.tutorial.tapdamage.description");
                                })
                            .AddTo(disposable);
                      // A level above 1 ends the step. It saves the flag, unblocks input, starts
                      // the Megu step and disposes all three subscriptions. playerScreen must have
                      // been found by then.
                      skillModel.Level
                            .Where(level => level > 1)
                            .Subscribe(level =>
                            {
                              tutorialInventory.tapDamage.Value = true;
                              this.BlockDisable();
                              this.ButtonDisable(playerButton);
                              this.ArrowDisable(playerScreen.gameObject);
                              this.Megu();
                              disposable.Dispose();
                              this.Dialog("dialog.tutorial.tapdamageafter.description");

                            })
                            .AddTo(disposable);
                      // Clicking the player button moves the arrow from the button to the player
                      // screen once that screen appears.
                      playerButton.OnClickAsObservable()
                            .Subscribe(_ =>
                              {
                                this.ArrowDisable(playerButton.gameObject);
                                this.StartCoroutine(GetPlayerScreen());
                              })
                            .AddTo(disposable);
                    }
                  });
    }
  private IEnumerator GetPlayerScreen()
    {
      // Polls every frame until the screen is found. Unity's bool test also treats a destroyed
      // screen as missing.
      while (!this.playerScreen)
      {
        this.playerScreen = UICameraPresenter.Current.GetComponentInChildren<PlayerScreen>();
        yield return null;
      }
      this.ArrowEnable(playerScreen.gameObject);
    }

  // megu
  private void Megu()
    {
      // Requires a finished TapDamage step. It is called from Start and again when TapDamage
      // completes, which sets the flag first.
      if(!tutorialInventory.tapDamage.Value)
      {
        return; 
      }
      if(tutorialInventory.megu.Value)
      {
        return;
      }
      this.AllButtonDisable();
      this.ButtonEnable(playerButton);
      var disposable = new CompositeDisposable();
      GameModel.Current.NervMemberInventory.NervMemberTypeContainer.All
                  .ForEach(memberType =>
                  {
                    var memberModel = GameModel.Current.NervMemberInventory.Items.FirstOrDefault(x => x.NervMemberType == memberType);
                    var goldWallet = GameModel.Current.MoneyInventory.GoldWallet;
                    // Only the member type whose Number is "1" drives this step.
                    if (memberType.Number == "1")
                    {
                      goldWallet.Where(_ => memberModel.LevelUpAsBuyable().Buy(goldWallet, true).IsSuccessful)
                            .Take(1)
                            .Subscribe(_ =>
                                {
                                  this.BlockEnable();
                                  this.ButtonEnable(memberButton);
                                  // playerScreen is still null if the player screen has not been
                                  // found yet, so hiding its model is skipped.
                                  if(playerScreen)
                                  {
                                    this.playerScreen.HideModel(true, true);
                                  }
  
                                  this.ButtonDisable(playerButton);
                                  this.ArrowEnable(memberButton.gameObject);
                                  this.Dialog("dialog.tutorial.member.description");
                                })
                            .AddTo(disposable);   
                      // A completed purchase ends the step. It saves the flag, re-enables every
                      // state button and disposes the step's subscriptions. memberScreen must have
                      // been found by then.
                      memberModel.IsBuyCompleted
                            .Where(a => a)
                            .Subscribe(_ =>
                            {
                              tutorialInventory.megu.Value = true;
                              this.BlockDisable();
                              this.ArrowDisable(memberScreen.gameObject);
                              this.AllButtonEnable();
                              disposable.Dispose();
                              this.Dialog("dialog.tutorial.memberafter.description");
                            })
                            .AddTo(disposable);
                      memberButton.OnClickAsObservable()
                            .Subscribe(_ =>
                              {
                                this.ArrowDisable(memberButton.gameObject); 
                                this.StartCoroutine(GetMemberScreen());
                              })
                            .AddTo(disposable);
                    }
                  });
    }
  private IEnumerator GetMemberScreen()
    {
      while (!this.memberScreen)
      {
        this.memberScreen = UICameraPresenter.Current.GetComponentInChildren<MemberScreen>();
        yield return null;
      }
      this.ArrowEnable(memberScreen.gameObject);
    }

  // Mana
  private void Mana()
    {
      if(tutorialInventory.mana.Value)
      {
        return; 
      }
      // Waits for the first positive KakeraWallet value, then leads the player to the gacha
      // button. The click subscription goes into the same disposable, which GetGachaScreen
      // disposes.
      var disposable = new CompositeDisposable();
      GameModel.Current.MoneyInventory.KakeraWallet
                  .AsObservable()
                  .Where(a => a > 0)
                  .Take(1)
                  .Subscribe(_ =>
                  {
                    this.AllButtonDisable();
                    this.BlockEnable();
                    this.ButtonEnable(gachaButton);
                    gachaButton.interactable = true;
                    this.ArrowEnable(gachaButton.gameObject);
                    this.Dialog("dialog.tutorial.mana.description");

                    gachaButton.OnClickAsObservable()
                          .Subscribe(__ =>
                            {
                              this.ArrowDisable(gachaButton.gameObject);
                              // The step's disposable is passed along, so the gacha click handler
                              // can end the whole step.
                              StartCoroutine(GetGachaScreen(disposable));
                            })
                          .AddTo(disposable);
                  })
                  .AddTo(disposable);
    }
  private IEnumerator GetGachaScreen(CompositeDisposable disposable)
    {
      while (!this.gachaScreen)
      {
        this.gachaScreen = UICameraPresenter.Current.GetComponentInChildren<GachaScreen>();
        yield return null;
      }
      this.ArrowEnable(gachaScreen.gameObject);
      // Any press of the gacha box's click button completes the step.
      gachaScreen.gachaBox.clickButton.OnClickAsObservable()
              .Subscribe(_ =>
              {
                tutorialInventory.mana.Value = true;
                this.BlockDisable();
                this.ArrowDisable(gachaScreen.gameObject);
                this.AllButtonEnable();
                disposable.Dispose();
              })
              .AddTo(disposable);
    }

  // bossFailedダイアログ
  private void BossFailedDialog()
  {
    // This flag is set only after the shop purchase, so the step returns on later runs until that
    // purchase happens.
    if(tutorialInventory.bossFailedDialog.Value)
    {
      return; 
    }
    var disposable = new CompositeDisposable();
    // Reads the boss battle held in BossBattleReactive once, here, and watches only that battle's
    // Leave stream. The outer subscription lives with this component.
    GameModel.Current.MainBattleCamp.BossBattleReactive.Value.Leave
              .Where(isLeave => isLeave)
              .Take(1)
              .Subscribe(isLeave =>
              {
                this.BlockEnable();
                this.AllButtonDisable();
                this.Dialog("dialog.tutorial.bossfailed.description", () =>
                      {
                        this.BlockDisable();
                        this.ButtonEnable(shopButton);
                        this.ArrowEnable(shopButton.gameObject);
                        // The 100-diamond grant has its own flag, so it is paid at most once, even
                        // if this dialog shows again on a later run before the purchase.
                        if(!tutorialInventory.bossFailedAddDiamond.Value)
                        {
                          tutorialInventory.bossFailedAddDiamond.Value = true;
                          GameModel.Current.MoneyInventory.DiamondWallet.Add(new BigInteger(100));
                        }
                      });
                // Only the first press looks for the shop, so one purchase is handled once.
                shopButton.OnClickAsObservable()
                      .Take(1)
                      .Subscribe(_ =>
                            {
                              this.ArrowDisable(shopButton.gameObject);
                              // The coroutine is started by name, with the step's disposable as
                              // its single argument.
                              StartCoroutine("GetShopScreen", disposable);
                            })
                      .AddTo(disposable);
              })
              .AddTo(this);
  }
  private IEnumerator GetShopScreen(CompositeDisposable disposable)
    {
      while (!this.shopScreen)
      {
        this.shopScreen = UICameraPresenter.Current.GetComponentInChildren<ShopScreen>();
        yield return null;
      }
      this.ArrowEnable(shopScreen.gameObject);

      // Diamond-priced items whose icon name lacks "golden" are made non-interactable. This leaves
      // the matching item as the one to buy.
      foreach(var one in shopScreen.GetComponentsInChildren<UIItemBox>())
      {
        Debug.Log(one.IconSprite.name + " " + one.coinImage.GetComponent<UnityEngine.UI.Image>().sprite.name);
        if (one.IconSprite.name.IndexOf("golden") == -1 && one.coinImage.GetComponent<UnityEngine.UI.Image>().sprite.name.IndexOf("diamond") != -1)
        {
          one.clickButton.interactable = false;
        }
      }

      // A purchase reported by BuyGoldenShwoerAsObservable completes the step. When its dialog
      // closes, the buttons are restored: all of them if Megu is done, otherwise only the member
      // button. The step's subscriptions are then disposed.
      shopScreen.BuyGoldenShwoerAsObservable()
              .Subscribe(_ =>
              {
                tutorialInventory.bossFailedDialog.Value = true;
                this.Dialog("dialog.tutorial.bossfailedafter.description", () =>
                      {
                        this.BlockDisable();
                        if(tutorialInventory.megu.Value)
                        {
                          this.AllButtonEnable();
                        }
                        else
                        {
                          this.AllButtonDisable();
                          this.ButtonEnable(memberButton);
                        }
                        this.ArrowDisable(shopScreen.gameObject);
                        disposable.Dispose();
                      });
               })
              .AddTo(disposable);
    }

}
