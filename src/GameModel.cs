/*
 * Acts as the save-backed root of the game: one instance, reached through Current, owns data.json
 * in the persistent data path and every model and service built from it. Loading runs as a
 * coroutine that waits for ModelTypeContainer to report loaded, then resolves the type containers.
 * It then builds inventories, camps and services from named sections of the root dictionary, each
 * before anything that takes it. Every saved model goes through ObserveChanges so its changes call
 * OnChanged, and several inventories pool their abilities in one composite owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using MiniJSON;
using ScottGarland;
using UniRx;
using UnityEngine;

public class GameModel : SaveGameBase, IAbilityOwner
{
    /// <summary>
    /// Set in OnAwake; each awakening instance overwrites it, and it is null before any instance
    /// has awakened.
    /// </summary>
    public static GameModel Current { get; private set; }

    /// <summary>
    /// These supply the JSON for the default factories passed to SetDefaultDictionary in Load.
    /// </summary>
    public TextAsset defaultMoneyInventoryJson;
    public TextAsset defaultEvaInventoryJson;
    public TextAsset defaultSkillInventoryJson;
    public TextAsset defaultHeroInventoryJson;
    public TextAsset defaultNervMemberInventoryJson;

    /// <summary>
    /// These fields are overwritten in Load with the result of GetComponentType, which receives the
    /// current field value as its argument.
    /// </summary>
    public ModelTypeContainer modelTypeContainer;
    public SkillTypeContainer skillTypeContainer;
    public NervMemberTypeContainer nervMemberTypeContainer;
    public HeroTypeContainer heroTypeContainer;

    public EnemyTypeContainer enemyTypeContainer;
    public CardTypeContainer cardTypeContainer;
    public AchievementTypeContainer achievementTypeContainer;
    public CardPool gachaCardPool;
    public DialogButtonTypes dialogButtontypes;
    public ShopTypeStoreContainer shopTypeStoreContainer;
    public ShopTypeGameContainer shopTypeGameContainer;
    public StoryTypeContainer storyTypeContainer;

    public StageTypeContainer stageTypeContainer;
    public MainBattleCamp MainBattleCamp { get; private set; }
    public DailyQuestCamp DailyQuestCamp { get; private set; }
    public MoneyInventory MoneyInventory { get; private set; }
    public SkillInventory SkillInventory { get; private set; }
    public NervMemberInventory NervMemberInventory { get; private set; }
    public HeroInventory HeroInventory { get; private set; }
    public CardInventory CardInventory { get; private set; }
    public ShopInventoryGame ShopInventoryGame { get; private set; }
    public ShopInventoryStore ShopInventoryStore { get; private set; }
    public AchievementInventory AchievementInventory { get; private set; }
    public Statistics Statistics { get; private set; }
    public UnplayingIncomeInbox UnplayingIncomeInbox { get; private set; }
    public RewardInbox RewardInbox { get; private set; }
    public StoryInventory StoryInventory { get; private set; }
    public TutorialInventory TutorialInventory { get; private set; }

    public PauseController PauseController { get; private set; }
    public AutoAttackerContainer AutoAttackerContainer { get; private set; }

    public Battlefield Battlefield { get; private set; }
    public TapDamageService TapDamageService { get; private set; }
    public CriticalHitService CriticalHitService { get; private set; }
    public TapAttacker MainTapAttacker { get; private set; }
    public TapAttacker DailyQuestTapAttacker { get; private set; }

    public MainBattleEnemyRespawner MainBattleEnemyRespawner { get; private set; }
    public DailyQuestEnemyRespawner DailyQuestEnemyRespawner { get; private set; }

    public CardGacha CardGacha { get; private set; }

    public NervArmy NervArmy { get; private set; }

    public SkillActivator SkillActivator { get; private set; }
    public SkillsRefresh SkillsRefresh { get; private set; }

    public MemberAllDamageService MemberAllDamageService { get; private set; }

    public ButtonContainerBox ButtonContainerBox { get; private set; }

    public RebirthDataRemove RebirthDataRemove { get; private set; }
    public SkillEffectEventService SkillEffectEventService { get; private set; }
    public CurrentAllDamageService CurrentAllDamageService { get; private set; }
    public RebirthRewardService RebirthRewardService { get; private set; }
    public SkillCooldownService SkillCooldownService { get; private set; }
    public AbilityLogicService AbilityLogicService { get; private set; }

    public CurrentStageService CurrentStageService { get; private set; }

    public ReactiveProperty<bool> rebirthActive = new ReactiveProperty<bool>(false);

    /// <summary>
    /// Filled during Load in this order: Constants.AbilityOwner, then the nerv member, hero, skill
    /// and card inventories, then both shop inventories.
    /// </summary>
    CompositeAbilityOwner compositeAbilityOwner = new CompositeAbilityOwner();
    List<IAbility> temporaryAbilities = new List<IAbility>();

    /// <summary>
    /// Yields the composite owner's abilities first, then the temporary ones, lazily, so an entry
    /// added later appears on the next enumeration. Changing the temporary list while this is being
    /// enumerated throws InvalidOperationException.
    /// </summary>
    public IEnumerable<IAbility> Abilities
    {
        get
        {
            foreach (var ability in compositeAbilityOwner.Abilities)
            {
                yield return ability;
            }
            foreach (var ability in temporaryAbilities)
            {
                yield return ability;
            }
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so callers add and remove temporary abilities
    /// directly.
    /// </summary>
    public List<IAbility> TemporaryAbilities
    {
        get
        {
            return this.temporaryAbilities;
        }
    }

    protected override string JsonPath
    {
        get { return Path.Combine(Application.persistentDataPath, "data.json"); }
    }

    /// <summary>
    /// Emits one Unit and completes the first time IsLoaded reports true; false values produce
    /// nothing, so the observable stays silent while loading is pending.
    /// </summary>
    public IObservable<Unit> IsLoadedTrue()
    {
        return Observable.Create<Unit>(observer =>
        {
            return IsLoaded.Subscribe(x =>
            {
                if (x == true)
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }
            });
        });
    }
    protected override void OnAwake()
    {
        Current = this;
    }

    /// <summary>
    /// Adapts the Load coroutine to an observable that completes when the enumerator finishes,
    /// which is after every model has been built.
    /// </summary>
    protected override IObservable<Unit> LoadAsync(IDictionary<string, object> root)
    {
        return Load(root).ToObservable();
    }

    /// <summary>
    /// All the work happens inside the isLoad callback; the enumerator itself only yields once per
    /// frame until that callback sets finished. If isLoad never reports true, the loop never ends
    /// and loading never completes.
    /// </summary>
    private IEnumerator Load(IDictionary<string, object> root)
    {
        var finished = false;

        modelTypeContainer = ModelTypeContainer.Current;
        modelTypeContainer.isLoad.Subscribe(isload =>
        {
            if (isload == true)
            {
                enemyTypeContainer = modelTypeContainer.GetComponentType<EnemyTypeContainer>(enemyTypeContainer);
                skillTypeContainer = modelTypeContainer.GetComponentType<SkillTypeContainer>(skillTypeContainer);
                nervMemberTypeContainer = modelTypeContainer.GetComponentType<NervMemberTypeContainer>(nervMemberTypeContainer);
                heroTypeContainer = modelTypeContainer.GetComponentType<HeroTypeContainer>(heroTypeContainer);
                cardTypeContainer = modelTypeContainer.GetComponentType<CardTypeContainer>(cardTypeContainer);
                shopTypeGameContainer = modelTypeContainer.GetComponentType<ShopTypeGameContainer>(shopTypeGameContainer);
                shopTypeStoreContainer = modelTypeContainer.GetComponentType<ShopTypeStoreContainer>(shopTypeStoreContainer);
                achievementTypeContainer = modelTypeContainer.GetComponentType<AchievementTypeContainer>(achievementTypeContainer);
                storyTypeContainer = modelTypeContainer.GetComponentType<StoryTypeContainer>(storyTypeContainer);
                gachaCardPool = modelTypeContainer.GetComponentType<CardPool>(gachaCardPool);
                stageTypeContainer = modelTypeContainer.GetComponentType<StageTypeContainer>(stageTypeContainer);
                dialogButtontypes = modelTypeContainer.GetComponentType<DialogButtonTypes>(dialogButtontypes);

                // Passed by reference to every SetDefaultDictionary call and to the achievement,
                // story and main battle constructors, so any of them can raise it; it is read once
                // after everything is built.
                var isChanged = false;

                // Statistics is built first because the gold subscription and SkillsRefresh below
                // take it.
                Statistics = new Statistics(root.SetDefaultDictionary("statistics", ref isChanged))
                    .AddTo(this);
                ObserveChanges(this.Statistics);

                // Added first, so its abilities come first in Abilities.
                compositeAbilityOwner.Add(Constants.AbilityOwner);

                PauseController = new PauseController()
                    .AddTo(this);

                AutoAttackerContainer = new AutoAttackerContainer()
                    .AddTo(this);

                // Created before AbilityLogicService and MemberAllDamageService, both of which
                // take it.
                CurrentAllDamageService = new CurrentAllDamageService()
                    .AddTo(this);

                DailyQuestCamp = new DailyQuestCamp(root.SetDefaultDictionary("daily_quest", ref isChanged))
                  .AddTo(this);
                ObserveChanges(this.DailyQuestCamp);

                // The cast requires the default JSON's top level to be an object; the same holds
                // for the nerv member, hero and skill defaults.
                MoneyInventory = new MoneyInventory(
                    root.SetDefaultDictionary("money_inventory", () => (IDictionary<string, object>)Json.Deserialize(defaultMoneyInventoryJson.text),
                    ref isChanged))
                    .AddTo(this);
                ObserveChanges(MoneyInventory);
                // Every rise of the gold balance is gold earned (Statistics.GoldTotalCount).
                var gold = MoneyInventory.GoldWallet.Value;
                // Example: a balance rising from 100 to 250 adds 150; dropping to 200 adds nothing
                // but moves the baseline, so a later rise to 260 adds 60. The baseline is read
                // just before subscribing, so a first value equal to it adds nothing.
                MoneyInventory.GoldWallet.Subscribe(x => { if (x > gold) Statistics.GoldTotalCount.Value += x - gold; gold = x; }).AddTo(this);

                NervMemberInventory = new NervMemberInventory(
                    root.SetDefaultDictionary("nerv_member_inventory", () => (IDictionary<string, object>)Json.Deserialize(defaultNervMemberInventoryJson.text),
                    ref isChanged), nervMemberTypeContainer)
                    .AddTo(this);
                ObserveChanges(this.NervMemberInventory);
                // Its abilities join the composite owner, so Abilities includes them.
                compositeAbilityOwner.Add(NervMemberInventory);

                HeroInventory = new HeroInventory(
                    root.SetDefaultDictionary("hero_inventory", () => (IDictionary<string, object>)Json.Deserialize(defaultHeroInventoryJson.text),
                    ref isChanged), heroTypeContainer)
                    .AddTo(this);
                ObserveChanges(this.HeroInventory);
                compositeAbilityOwner.Add(HeroInventory);

                AbilityLogicService = new AbilityLogicService(
                        CurrentAllDamageService,
                        NervMemberInventory
                    )
                    .AddTo(this);
                // Initialized right after construction and before MemberAllDamageService, which
                // receives this service.
                this.AbilityLogicService.InitMemberAbilityToMemberDamage();

                MemberAllDamageService = new MemberAllDamageService(
                        CurrentAllDamageService,
                        AbilityLogicService,
                        NervMemberInventory
                    )
                    .AddTo(this);

                SkillInventory = new SkillInventory(
                    root.SetDefaultDictionary("skill_inventory", () => (IDictionary<string, object>)Json.Deserialize(defaultSkillInventoryJson.text), ref isChanged),
                    skillTypeContainer)
                    .AddTo(this);
                ObserveChanges(this.SkillInventory);
                compositeAbilityOwner.Add(SkillInventory);

                SkillCooldownService = new SkillCooldownService(this, SkillInventory)
                    .AddTo(this);

                // The card, shop, achievement, story, tutorial, camp and inbox sections get no
                // default JSON, unlike the four sections above.
                CardInventory = new CardInventory(root.SetDefaultDictionary("card_inventory", ref isChanged), cardTypeContainer)
                    .AddTo(this);
                ObserveChanges(CardInventory);
                compositeAbilityOwner.Add(CardInventory);

                ShopInventoryGame = new ShopInventoryGame(root.SetDefaultDictionary("shop_inventory_game", ref isChanged), shopTypeGameContainer)
                  .AddTo(this);
                ObserveChanges(ShopInventoryGame);
                compositeAbilityOwner.Add(ShopInventoryGame);

                ShopInventoryStore = new ShopInventoryStore(root.SetDefaultDictionary("shop_inventory_store", ref isChanged), shopTypeStoreContainer)
                  .AddTo(this);
                ObserveChanges(ShopInventoryStore);
                compositeAbilityOwner.Add(ShopInventoryStore);

                // isChanged goes in twice: once for the section lookup and once so the inventory
                // can flag achievements it added.
                AchievementInventory = new AchievementInventory(root.SetDefaultDictionary("achievement_inventory", ref isChanged), achievementTypeContainer, ref isChanged)
                    .AddTo(this);
                ObserveChanges(this.AchievementInventory);

                StoryInventory = new StoryInventory(root.SetDefaultDictionary("story_inventory", ref isChanged), storyTypeContainer, ref isChanged)
                    .AddTo(this);
                ObserveChanges(this.StoryInventory);

                TutorialInventory = new TutorialInventory(root.SetDefaultDictionary("tutorial_inventory", ref isChanged))
                    .AddTo(this);
                ObserveChanges(this.TutorialInventory);

                // Built before the unplaying income inbox, the stage service, the main tap
                // attacker and the rebirth reward service, all of which take it.
                MainBattleCamp = new MainBattleCamp(root.SetDefaultDictionary("main_battle", ref isChanged), enemyTypeContainer, ref isChanged)
                    .AddTo(this);
                ObserveChanges(this.MainBattleCamp);

                UnplayingIncomeInbox = new UnplayingIncomeInbox(
                    root.SetDefaultDictionary("unplaying_income_counter", ref isChanged),
                    MainBattleCamp,
                    AutoAttackerContainer
                )
                    .AddTo(this);
                ObserveChanges(UnplayingIncomeInbox);

                RewardInbox = new RewardInbox(root.SetDefaultDictionary("reward_inbox", ref isChanged))
                    .AddTo(this);
                ObserveChanges(RewardInbox);

                ButtonContainerBox = new ButtonContainerBox(dialogButtontypes.All)
                    .AddTo(this);

                CurrentStageService = new CurrentStageService(
                    MainBattleCamp,
                    stageTypeContainer)
                    .AddTo(this);

                // The tap attacker properties are still null here because they are built below;
                // the lambdas read them, and the camps, only when Battle calls them.
                Battlefield = new Battlefield(
                        Battle.Create(() => MainBattleCamp, () => MainTapAttacker),
                        Battle.Create(() => DailyQuestCamp, () => DailyQuestTapAttacker)
                    )
                    .AddTo(this);

                // Both damage services take this model and exist before MainTapAttacker, which
                // turns them into its damage provider and critical dice.
                TapDamageService = new TapDamageService(this)
                    .AddTo(this);
                CriticalHitService = new CriticalHitService(this, AbilityLogicService)
                    .AddTo(this);

                MainTapAttacker = new TapAttacker(
                        this,
                        MainBattleCamp,
                        TapDamageService.ToTapDamageProvider(),
                        CriticalHitService.ToCriticalHitDice()
                    )
                    .AddTo(this);

                // Unlike the main attacker, daily quest taps deal a fixed 100 damage and use
                // CriticalHitDice.Never() in place of the critical hit service.
                DailyQuestTapAttacker = new TapAttacker(
                        this,
                        DailyQuestCamp,
                        TapDamageProvider.Create(() => (BigInteger)100),
                        CriticalHitDice.Never()
                    )
                    .AddTo(this);

                MainBattleEnemyRespawner = new MainBattleEnemyRespawner(MainBattleCamp)
                    .AddTo(this);

                DailyQuestEnemyRespawner = new DailyQuestEnemyRespawner(DailyQuestCamp)
                    .AddTo(this);

                // Receives the type container, the pool's Cards and CardInventory, so it must come
                // after the inventory.
                CardGacha = new CardGacha(
                    cardTypeContainer,
                    gachaCardPool.Cards,
                    CardInventory)
                    .AddTo(this);

                SkillActivator = new SkillActivator(PauseController)
                    .AddTo(this);

                SkillsRefresh = new SkillsRefresh(SkillInventory, this.Statistics)
                    .AddTo(this);

                RebirthDataRemove = new RebirthDataRemove(this)
                    .AddTo(this);

                SkillEffectEventService = new SkillEffectEventService(SkillInventory)
                    .AddTo(this);

                // This is the last service built; it takes this model, the main camp and
                // MemberAllDamageService.
                RebirthRewardService = new RebirthRewardService(
                    this,
                    MainBattleCamp,
                    MemberAllDamageService)
                    .AddTo(this);
                // One OnChanged call covers every section created or filled in during this load,
                // instead of one call per section.
                if (isChanged == true)
                {
                    OnChanged();
                }
                // Releases the wait loop below.
                finished = true;
            }
        }).AddTo(this);
        while (!finished)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Each model change calls OnChanged; AddTo(this) ties the subscription to this component's
    /// lifetime.
    /// </summary>
    private void ObserveChanges(IChangeObservableModel model)
    {
        model.Changed().Subscribe(_ => OnChanged()).AddTo(this);
    }
}
