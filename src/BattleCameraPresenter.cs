/*
 * Builds the battle scene after the UI camera reports it is loaded and the tutorial story flag
 * turns true. It creates the stage base, the enemy camp, the member camp and several reward UI
 * pieces, then sets IsLoad. InitEnemyCamp wires the live battle around a captured enemyPrefab that
 * the tap handler, the skill-effect handlers and the enemy-change handler all share, so each one
 * acts on whichever enemy is currently spawned. Each spawned enemy gets its own wave and kill
 * subscriptions, which are disposed when that enemy is replaced or killed. The tap subscription
 * sits in rebirthDisposable, which is disposed when rebirth starts.
 */
using ObdeNex.AttributeLoader;
using PathologicalGames;
using ScottGarland;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class BattleCameraPresenter : GameModelPresenterBase
{
    public StageBaseImage stageBaseImage;
    public UICameraPresenter uiCameraPresenter;
    public EventCameraPresenter eventCameraPresenter;
   
    public EnemyCampUI enemyCampUi;
    public MemberCampContainer memberCamp;
    /// <summary>
    /// Holds the tap subscription and the rebirth watcher, so disposing it on rebirth ends both.
    /// </summary>
    private CompositeDisposable rebirthDisposable = new CompositeDisposable();
    /// <summary>
    /// Per-enemy composite for the kill subscription. A new instance replaces it each time an enemy
    /// spawns.
    /// </summary>
    private CompositeDisposable disposable;
    /// <summary>
    /// Per-enemy composite for the wave subscription. It is disposed once the wave is anything but
    /// 11, or when the enemy dies.
    /// </summary>
    private CompositeDisposable disposableWave;
    private ParticleSystem enemyDeadSmokePrefab;
    private AudioSource bgm;
    private GameObject goldWhenResumeGo;
    private GameObject goldWhenResumePrefab;
    [TagComponent("Tutorial")] private Tutorial tutorial;
    /// <summary>
    /// Subscriptions of the current enemy. They are disposed and cleared when that enemy is
    /// replaced before being killed.
    /// </summary>
    private List<System.IDisposable> disposableList = new List<System.IDisposable>();
    /// <summary>
    /// Set to true at the end of the build in Load. OnLoaded combines it with the tutorial's
    /// ReadyStory to release the loading animation.
    /// </summary>
    public IReactiveProperty<bool> IsLoad = new ReactiveProperty<bool>(false);
    public static BattleCameraPresenter Current { get; private set; }
    public AudioSource Bgm { get { return bgm; } }

    protected override void Awake()
    {
        // Fills attribute-tagged fields such as tutorial, which OnLoaded reads.
        AttributeLoader.Load(this);
        gameModel = GameModel.Current;
        Current = this;
        base.Awake();
    }
   
    protected override void OnLoaded()
    {
        
        // The battle is built only after the UI camera is loaded, because several builders parent
        // objects under UICameraPresenter.Current and use its itemTypeBox.
        uiCameraPresenter.IsLoad.Subscribe(isload => 
        {
            if (isload)
            {
                Load();
            }
        }).AddTo(this);

        // The loading animation is released once both IsLoad and ReadyStory are true, whichever
        // comes first.
        IsLoad.CombineLatest(tutorial.ReadyStory, (left, right) => left & right)
        .Subscribe(isload => 
        {
            if (isload && LoadingAnimation.Current != null)
            {
                LoadingAnimation.Current.isDestory = true;
            }
        })
        .AddTo(this);
    }

    private void Load()
    {
        // The build runs inside this subscription, so nothing is created until the story flag is
        // true. Each true value that arrives runs the whole build.
        GameModel.Current.TutorialInventory.story.Where(a => a == true)
        .Subscribe(_ =>
        {
            InitStageRound();

            var prefab = Instantiate(SoundContainer.Instance.GetBGM("bgm_0"));
            // The instantiated BGM's AudioSource is kept and exposed through Bgm.
            bgm = prefab.GetComponent<AudioSource>();
            GameObject effect_prefab = EffectContainer.Instance.GetHitEffect("Effect_Slash");
            CreateEnemyCamp();
            InitEnemyCamp(effect_prefab);
            CreateMemberCamp();
            // CreateGoldWhenResume reads RebirthCheck before it is reset to false below. The
            // resume-gold UI therefore appears only when the flag is already false at this point.
            CreateGoldWhenResume();
            CreateRebirthRewardMana();
            CreateRewardManaBox();

            gameModel.Statistics.RebirthCheck.Value = false;
            IsLoad.Value = true;
        })
        .AddTo(this);
    }

    private void CreateRebirthRewardMana()
    {
        var prefab = Resources.Load("Prefabs/BattleScreen/RebirthRewardMana") as GameObject;
        var go = Instantiate(prefab);
        // worldPositionStays false keeps the prefab's local layout relative to the UI camera
        // instead of its world position.
        go.transform.SetParent(UICameraPresenter.Current.transform, false);
    }

    private void CreateRewardManaBox()
    {
        var prefab = Resources.Load("Prefabs/BattleScreen/RewardManaBox") as GameObject;
        var go = Instantiate(prefab);
        go.transform.SetParent(UICameraPresenter.Current.transform, false);
    }

    /// <summary>
    /// The prefab is loaded once and cached. While RebirthCheck is false, any previous instance is
    /// destroyed and a new one takes its place. While it is true, nothing changes.
    /// </summary>
    public void CreateGoldWhenResume()
    {

        if (goldWhenResumePrefab == null)
        {
            goldWhenResumePrefab = Resources.Load("Prefabs/BattleScreen/GoldWhenResume") as GameObject;
        }

        if (!gameModel.Statistics.RebirthCheck.Value)
        {
            if (goldWhenResumeGo != null)
            {
                Destroy(goldWhenResumeGo);
            }

            goldWhenResumeGo = Instantiate(goldWhenResumePrefab);
            goldWhenResumeGo.transform.SetParent(UICameraPresenter.Current.transform, false);
        }
    }

    private void CreateEnemyCamp()
    {
        var prefab = Resources.Load("Prefabs/Camp/EnemyCamp") as GameObject;
        var go = Instantiate(prefab);
        go.transform.SetParent(transform, false);

        // The enemy-change handler in InitEnemyCamp parents spawned enemies under this
        // EnemyCampUI, so this method must run before that handler fires.
        enemyCampUi = go.GetComponent<EnemyCampUI>();
    }

    private void InitStageRound()
    {
        var prefab = Resources.Load("Prefabs/BattleScreen/StageBase") as GameObject;
        var go = Instantiate(prefab);
        go.transform.SetParent(transform, false);

        stageBaseImage = go.GetComponent<StageBaseImage>();

        var currentstage = gameModel.CurrentStageService;

        // Redraws the stage background whenever StageBaseNumber changes.
        currentstage.StageBaseNumber
        .Subscribe(stageNumber =>
        {
            // FinishedFirstEnemy is reached only when CreateStageBase returns true while
            // FirstEnmey is still false.
            if (stageBaseImage.CreateStageBase(stageNumber, currentstage.FirstEnmey))
            {
                if (!currentstage.FirstEnmey)
                {
                    currentstage.FinishedFirstEnemy();
                }
            }
        })
        .AddTo(this);
    }

    private void InitEnemyCamp(GameObject effect_prefab)
    {
        // The locals declared here (enemyPrefab, the skill effect objects and the cached prefabs)
        // are captured by the lambdas below. They act as shared state that lives as long as those
        // subscriptions.
        MainBattleCamp mainbattlecamp = gameModel.MainBattleCamp;
        GameObject enemyPrefab = null;

        //펠리스 라스텔라 타격 이펙트
        SkillEventContainer skillEventContainer = EventCameraPresenter.Current.skillEventContainer;
        SkillModel feliceLaStellaModel = gameModel.SkillCooldownService.GetFeliceLaStella();
        // The Felice La Stella tap reward is computed from the current round at setup. It is
        // recomputed each time the skill turns active, so taps pay the gold of the round in which
        // the skill was last activated.
        int skillFelicelastella_stage = mainbattlecamp.Progress.Round.Value;



        var monsterGold = AbilityIncreaseMonsterGoldRatio.GetMonsterGoldRatioMultiplier(gameModel);

        var monsterCardGold = AbilityCardIncreaseMonsterGoldRatio.GetCardMonsterGoldRatioMultiplier(gameModel);

        var mobGold = CalculatorContainer.MobGold(skillFelicelastella_stage, monsterGold, monsterCardGold);

        // Ratio is used as a percentage. With Ratio 150 and mobGold 1000, the reward is 1000 ×
        // 1.5, which is 1500.
        BigInteger feliceLaStellaGold = mobGold.Multiply(feliceLaStellaModel.Ratio * 0.01);

        gameModel.SkillEffectEventService.SkillFelicelaStella
            .Subscribe(active =>
            {
                if (active)
                {
                    skillFelicelastella_stage = mainbattlecamp.Progress.Round.Value;

                    monsterGold = AbilityIncreaseMonsterGoldRatio.GetMonsterGoldRatioMultiplier(gameModel);

                    monsterCardGold = AbilityCardIncreaseMonsterGoldRatio.GetCardMonsterGoldRatioMultiplier(gameModel);

                    mobGold = CalculatorContainer.MobGold(skillFelicelastella_stage, monsterGold, monsterCardGold);

                    feliceLaStellaGold = mobGold.Multiply(feliceLaStellaModel.Ratio * 0.01);
                }
            })
            .AddTo(this);

        // On each tap with an enemy present, this plays a pooled hit effect and the damage
        // animation, applies the tap through Battlefield.OnTap and shows the current tap damage.
        TapButton.Current.onDown.AsObservable().Subscribe(a =>
        {
            if (enemyPrefab != null)
            {
                var ps = PoolManager.Pools["Effect"].Spawn(effect_prefab.GetComponent<ParticleSystem>(), Vector3.zero, effect_prefab.transform.rotation);
                var animationBase = enemyPrefab.GetComponent<AnimationBase>();
                animationBase.PlayDamage();
                // With worldPositionStays false, the first SetParent snaps the effect onto the
                // enemy's center. The second SetParent keeps that world position but moves the
                // effect under the enemy's parent, so it is no longer a child of the enemy.
                ps.transform.SetParent(animationBase.center, false);
                ps.transform.SetParent(enemyPrefab.transform.parent.transform);
                ps.transform.localScale = Vector3.one;
                // Stop followed by Play restarts a reused pooled particle system from the
                // beginning.
                ps.Stop();
                ps.Play();

                var localPosition = animationBase.center.localPosition;
                // The damage text is placed 150 units higher than the center's local position.
                localPosition.y += 150f;

                gameModel.Battlefield.OnTap();

                var tapText = EventCameraPresenter.Current.dialogViewContainer.CreateBattleTapDamageText(localPosition);
                tapText.target.text = NumberDigitsController.GainShowNumbers(gameModel.CurrentAllDamageService.CurrentTapDamage.Value);
            }

            // This check depends only on the skill flag, so the coin is also given when no enemy
            // is spawned.
            if (skillEventContainer.skillFelicelastellaCheck)
            {
                uiCameraPresenter.itemTypeBox.CreateToTapMobCoin(feliceLaStellaGold);
            }
        })
        .AddTo(this.rebirthDisposable);

        // Disposing rebirthDisposable ends the tap subscription and this subscription too, since
        // both were added to it.
        gameModel.rebirthActive.Where(active => active == true).Subscribe(active =>
        {
            if (active)
            {
                rebirthDisposable.Dispose();
            }
        })
        .AddTo(rebirthDisposable);

        // 스킬 샌더
        GameObject thunderboltPrefab = null;
        GameObject thunderboltGo = null;
        // Every emission, whatever its value, instantiates another thunderbolt under this
        // presenter. The prefab is fetched once and then cached.
        gameModel.SkillEffectEventService.SkillThunderbolt
            .Subscribe(a =>
            {
                if (thunderboltPrefab == null)
                {
                    thunderboltPrefab = EffectContainer.Instance.GetSkillEventEffect("Thunderbolt_ElectricityBolt");
                }

                thunderboltGo = Instantiate(thunderboltPrefab);
                thunderboltGo.transform.SetParent(transform, false);
            })
            .AddTo(this);

        // 라이츠닝 바인드
        GameObject lightningBindPrefab = null;
        GameObject lightningBindGo = null;
        GameObject skill_lightningBindSound = SoundContainer.Instance.GetHitEffect("skill_lightningBind");
        GameObject lightningBindSound = null;

        // A true value creates the effect and its sound and places the effect on the current
        // enemy's center. A false value destroys them, but the sound is destroyed only when the
        // effect object is still present.
        gameModel.SkillEffectEventService.SkillLightningBind
            .Subscribe(active =>
            {
                if (active)
                {
                    if (lightningBindPrefab == null)
                    {
                        lightningBindPrefab = EffectContainer.Instance.GetSkillEventEffect("LightningBind_ElectricityBall_Alt");
                    }

                    lightningBindGo = Instantiate(lightningBindPrefab);

                    lightningBindSound = Instantiate(skill_lightningBindSound);
                    
                    if (enemyPrefab != null)
                    {
                        var animationBase = enemyPrefab.GetComponent<AnimationBase>();
                        lightningBindGo.transform.position = animationBase.center.position;
                    }
                }
                else
                {
                    if (lightningBindGo != null)
                    {
                        Destroy(lightningBindGo);

                        if (lightningBindSound != null)
                        {
                            Destroy(lightningBindSound);
                        }
                    }
                }
            })
            .AddTo(this);

        // 데빈 어새신
        GameObject divineAssassinPrefab = null;
        GameObject divineAssassinGo = null;
        // Same pattern as lightning bind, without a sound.
        gameModel.SkillEffectEventService.SkillDivineAssassin
            .Subscribe(active =>
            {
                if (active)
                {
                    if (divineAssassinPrefab == null)
                    {
                        divineAssassinPrefab = EffectContainer.Instance.GetSkillEventEffect("DivineAssassin_PowerAura");
                    }


                    divineAssassinGo = Instantiate(divineAssassinPrefab);
                    
                    if (enemyPrefab != null)
                    {
                        var animationBase = enemyPrefab.GetComponent<AnimationBase>();
                        divineAssassinGo.transform.position = animationBase.center.position;
                    }
                }
                else
                {
                    if (divineAssassinGo != null)
                    {
                        Destroy(divineAssassinGo);
                    }
                }
            })
            .AddTo(this);

        // 레바테인
        GameObject laevateinnPrefab = null;
        GameObject laevateinnGo = null;
        gameModel.SkillEffectEventService.SkillLaevateinn
            .Subscribe(active =>
            {
                if (active)
                {
                    if (laevateinnPrefab == null)
                    {
                        laevateinnPrefab = EffectContainer.Instance.GetSkillEventEffect("Laevateinn_SkullResonance");
                    }

                    laevateinnGo = Instantiate(laevateinnPrefab);
                    if (enemyPrefab != null)
                    {
                        var animationBase = enemyPrefab.GetComponent<AnimationBase>();
                        // Unlike the other two effects, this one is placed on the enemy's top
                        // point rather than its center.
                        laevateinnGo.transform.position = animationBase.top.position;
                    }
                }
                else
                {
                    if (laevateinnGo != null)
                    {
                        Destroy(laevateinnGo);
                    }
                }
            })
            .AddTo(this);

        
        GameObject sound_dead = null;

        mainbattlecamp.CurrentEnemyType.Subscribe(enemy =>
        {
            // During rebirth no enemy is spawned or cleaned up.
            if (GameModel.Current.rebirthActive.Value)
                return;
    
            // An enemy still present here was replaced without being killed, so it is despawned
            // and its subscriptions are disposed. After a kill, enemyPrefab is already null and
            // this step is skipped.
            if (enemyPrefab != null)
            {
                PoolManager.Pools["Enemy"].Despawn(enemyPrefab.transform);
                enemyPrefab = null;

                foreach (var d in disposableList)
                {
                    d.Dispose();
                }
                disposableList.Clear();
            }


            // The enemy is spawned from the Enemy pool by its Id and placed under the enemy camp,
            // so CreateEnemyCamp must have run first.
            enemyPrefab = PoolManager.Pools["Enemy"].Spawn(enemy.Id).gameObject;

            enemyPrefab.transform.SetParent(enemyCampUi.transform, false);
            enemyPrefab.transform.localScale = Vector3.one;

            var animationBase = enemyPrefab.GetComponent<AnimationBase>();

            // Active skill effects move to the new enemy. Destroyed Unity objects compare equal to
            // null, so effects that were already destroyed are skipped.
            if (lightningBindGo != null)
            {
                lightningBindGo.transform.position = animationBase.center.position;
            }

            if (divineAssassinGo != null)
            {
                divineAssassinGo.transform.position = animationBase.center.position;
            }

            if (laevateinnGo != null)
            {
                laevateinnGo.transform.position = animationBase.top.position;
            }

            // Fresh composites are made for each enemy, because the old ones may already be
            // disposed.
            this.disposable = new CompositeDisposable();
            this.disposableWave = new CompositeDisposable();

            bool bossBattle = false;
            // bossBattle is read right after this Subscribe call, so it is true at the check below
            // only if Wave delivers its current value during Subscribe.
            var disposableWave = mainbattlecamp.Progress.Wave.Subscribe(w =>
                {
                    if (w == 11)
                    {
                        bossBattle = true;
                    }
                    else
                    {
                        // Any wave other than 11 ends this subscription. If that happens during
                        // Subscribe, AddTo then sees a disposed composite, which disposes the
                        // subscription at once.
                        this.disposableWave.Dispose();
                    }
                })
                .AddTo(this.disposableWave);

            this.disposableList.Add(disposableWave);


            if (bossBattle)
            {
                var progress = mainbattlecamp.Progress;

                // When Leave is true, the hint, the 1.2 scale and the HP reset are skipped, and
                // the kill handler pays a mob coin instead of a boss coin.
                if (progress.Leave == false)
                {
                    var round = gameModel.MainBattleCamp.Progress.Round.Value;

                    // Every fifth round gets the large hint: round 10 shows "boss_battle_large"
                    // and round 7 shows "boss_battle_mini".
                    if (round % 5 == 0)
                    {
                        EventCameraPresenter.Current.dialogViewContainer.CreateBattleHintDialog("boss_battle_large");
                    }
                    else
                    {
                        EventCameraPresenter.Current.dialogViewContainer.CreateBattleHintDialog("boss_battle_mini");
                    }

                    enemyPrefab.transform.localScale = Vector3.one * 1.2f;

                    var bossCome = SoundContainer.Instance.GetEventEffect("boss_addpear");

                    var bossReduction = AbilityCardIncreaseBossHpReduction.GetCardHpReductionMultiplier(gameModel);

                    // Boss HP is computed from the round and the card reduction multiplier and
                    // replaces the enemy's current HP.
                    var bossHp = CalculatorContainer.BossHp(round, bossReduction);

                    mainbattlecamp.ResetHp(bossHp);
                }


                // CanOperation is forced true for any boss wave, including when Leave is set.
                if (!progress.CanOperation.Value)
                {
                    progress.CanOperation.Value = true;
                }
            }


            // Kill handler for this enemy. It uses the animationBase and bossBattle captured when
            // the enemy spawned.
            var disposable = mainbattlecamp.EnemyKilled().Subscribe(e =>
            {
                if (GameModel.Current.rebirthActive.Value)
                    return;

                CreateSmoke(enemyPrefab);


                if (sound_dead == null)
                {
                    // The death sound prefab is looked up once and then spawned from the Se pool
                    // on each kill.
                    sound_dead = SoundContainer.Instance.GetDeadEffect("dead_0");
                }

                PoolManager.Pools["Se"].Spawn(sound_dead.GetComponent<AudioSource>());

                gameModel.Statistics.MonsterDefeatCount.Value++;

                animationBase.Stop();

                if (bossBattle)
                {
                    var progress = mainbattlecamp.Progress;

                    if (progress.Leave)
                    {
                        uiCameraPresenter.itemTypeBox.CreateMobCoin();
                    }
                    else
                    {
                        uiCameraPresenter.itemTypeBox.CreateBossCoin();
                    }
                }
                else
                {
                    uiCameraPresenter.itemTypeBox.CreateMobCoin();
                }

                PoolManager.Pools["Enemy"].Despawn(enemyPrefab.transform);
                // With enemyPrefab nulled, taps do nothing until the next enemy spawns, and the
                // next enemy-change call skips its cleanup.
                enemyPrefab = null;

                this.disposableWave.Dispose();
                // Disposing this.disposable also ends this kill subscription.
                this.disposable.Dispose();
                // The next enemy then finds no prefab and skips its clearing, so the spent ones go here.
                this.disposableList.Clear();
            })
            .AddTo(this.disposable);

            this.disposableList.Add(disposable);
        })
        .AddTo(this);

    }

    private void CreateMemberCamp()
    {
        var prefab = Resources.Load("Prefabs/Camp/MemBerCamp") as GameObject;
        var go = Instantiate(prefab);
        go.transform.SetParent(transform, false);

        memberCamp = go.GetComponent<MemberCampContainer>();
        // The member camp is initialized with the shared game model right after it is created.
        memberCamp.Init(gameModel);
    }

    private void CreateSmoke(GameObject enemyPrefab)
    {
        // The death smoke prefab is loaded once. It is spawned from the Effect pool at the origin
        // with the prefab's rotation.
        if (enemyDeadSmokePrefab == null)
        {
            enemyDeadSmokePrefab = (ParticleSystem)Resources.Load("Prefabs/Effect/EnemyDeadEffect/EnemyDeadSmoke", typeof(ParticleSystem));
        }

        PoolManager.Pools["Effect"].Spawn(enemyDeadSmokePrefab, Vector3.zero, enemyDeadSmokePrefab.transform.rotation);
    }
}
