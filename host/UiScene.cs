// The start: the part of the Main scene that holds UICameraPresenter and what it uses (the battle HUD,
// the tab bar, the player camp with its normal screen and TapButton, the tab screens, the coin
// prefabs), and the shared objects: cameras, the event system, the loading screen, the sound and
// effect containers with their prefabs, the pools and the sprite sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using PathologicalGames;
using RxTween;

/// <summary>
/// Builds the UI half of the Main scene in code and registers the assets it needs. RegisterAssets
/// comes first. It registers sound, effect, pickup, screen and sprite-set prefabs with Resources,
/// takes many art names from the game's JSON data through Values, and builds five field-referenced
/// prefabs into static fields. Build then creates the scene roots. Each root stays inactive while
/// its components and fields are filled and is activated last. Build hands the five stored prefabs
/// to UICameraPresenter, so RegisterAssets must have run before Build, or that array holds nulls.
/// </summary>
public static class UiScene
{
    // Sound prefabs (an AudioSource at the root) by kind: what SoundContainer's callers ask for.
    static readonly Dictionary<string, string[]> Sounds = new Dictionary<string, string[]> {
        { "Event", new[] { "boss_addpear", "button_common", "button_purchase", "coin", "member_appear", "skill_thunderbolt", "switch_0", "card_get" } },
        { "Bgm", new[] { "bgm_0" } },
        { "Hit", new[] { "skill_feliceLaStella", "skill_lightningBind", "tap_0", "tap_1", "tap_critical" } },
        { "Dead", new[] { "dead_0" } } };

    // Effect prefabs (a ParticleSystem at the root) by kind: what EffectContainer's callers ask for.
    static readonly Dictionary<string, string[]> Effects = new Dictionary<string, string[]> {
        { "TapEffect", new[] { "Effect_Tap" } },
        { "HitEffect", new[] { "Effect_Slash" } },
        { "EnemyDeadEffect", new[] { "EnemyDeadSmoke" } },
        { "SkillEventEffect", new[] { "Thunderbolt_ElectricityBolt", "LightningBind_ElectricityBall_Alt", "DivineAssassin_PowerAura",
            "Laevateinn_SkullResonance", "BerserkChariot_CircularLightWall", "FelicelaStella_Firework" } } };

    /// <summary>
    /// Build gives each name one SpawnPool child under the Containers root.
    /// </summary>
    static readonly string[] Pools = { "Effect", "Se", "Items", "Voice" };

    // What a supply crate may offer (SuppliesSpawnController.rewardItems): gold, or a skill for some seconds.
    static readonly string[] CrateRewards = { "gold", "SkillLightningBind", "SkillDivineAssassin", "SkillLaevateinn", "SkillBerserkChariot", "SkillFelicelaStella" };

    /// <summary>
    /// RegisterAssets sets these and Build reads them into presenter.prefabs. They stay null until
    /// RegisterAssets has run.
    /// </summary>
    static GameObject battleState, playerCamp, stateBox, blocker, supplies;

    public static void RegisterAssets()
    {
        // Each id becomes Prefabs/Sound/<kind>/<id>; for example "tap_1" under "Hit" becomes
        // Prefabs/Sound/Hit/tap_1.
        foreach (var kind in Sounds)
            foreach (var id in kind.Value) Sound(kind.Key, id);
        // Voices is empty when Cutin.json is absent, and then no Voice prefabs are registered.
        foreach (var voice in Voices()) Sound("Voice", voice);
        // The path is Prefabs/Effect/<kind>/<id>, for example
        // Prefabs/Effect/HitEffect/Effect_Slash.
        foreach (var kind in Effects)
            foreach (var id in kind.Value) MainScene.Prefab("Prefabs/Effect/" + kind.Key + "/" + id, r => r.AddComponent<ParticleSystem>());
        // Every distinct "prefab" value found at any depth in NervMemberTypeContainer gives two
        // prefabs: an attack effect named with an "_atk" suffix and a dead effect under the plain
        // name.
        foreach (var prefab in Values("NervMemberTypeContainer", "prefab"))
        {
            MainScene.Prefab("Prefabs/Effect/MemberAtkEffect/" + prefab + "_atk", r => r.AddComponent<MemberAttackBattleBase>());
            MainScene.Prefab("Prefabs/Effect/AttackDeadEffect/" + prefab, r => r.AddComponent<ParticleSystem>());
        }
        // This must come before the Asset calls below. Asset runs its builder at once, and
        // BuildPlayerCamp and BuildStateBox load sprite sets from Resources while they build.
        RegisterSpriteSets();
        RegisterItems();
        RegisterScreens();
        // The five prefabs are kept in this order, and Build copies the same order into
        // presenter.prefabs.
        battleState = Asset("UICurrentBattleState", BuildBattleState);
        playerCamp = Asset("PlayerCampContainer", BuildPlayerCamp);
        stateBox = Asset("UIStateSwitchingBox", BuildStateBox);
        blocker = Asset("TutorialBlocker", r => { r.AddComponent<TutorialBlocker>(); r.AddComponent<Image>(); });
        supplies = Asset("SuppliesSpawnController", BuildSupplies);
    }

    /// <summary>
    /// Each root is activated only after its parts and fields are set. Unity runs Awake on a
    /// component added to an inactive object only when the object becomes active, so the components
    /// see a complete hierarchy when they wake.
    /// </summary>
    public static void Build()
    {
        Root("EventSystem", typeof(EventSystem)).SetActive(true);

        // The pools are added as children below before the root is activated, so the containers
        // wake with their pools in place.
        var containers = Root("Containers", typeof(SoundContainer), typeof(EffectContainer), typeof(SpriteContainerBox));
        foreach (var pool in Pools) MainScene.Node(pool, containers.transform, typeof(SpawnPool));
        containers.SetActive(true);

        // LoadingAnimation gets its text and bone-animated character before activation, so both
        // references are set when it wakes.
        var loading = Root("LoadingAnimation");
        var canvas = MainScene.Node("Canvas", loading.transform, typeof(Canvas));
        var animation = loading.AddComponent<LoadingAnimation>();
        animation.loadingText = Text("LoadingText", canvas.transform);
        animation.animationBase = Animated("Character", canvas.transform);
        loading.SetActive(true);

        // The canvas the story screen opens its dialogs on (StoryScreen: TypeComponent "EventScreenCanvas"),
        // unless the event part made one.
        if (GameObject.Find("EventScreenCanvas") == null) Root("EventScreenCanvas", typeof(Canvas)).SetActive(true);

        // Notes the income while away each time Autosave saves on leaving (UnplayingIncomeInbox).
        Root("UnplayingIncomeInboxPresenter", typeof(UnplayingIncomeInboxPresenter)).SetActive(true);

        // UICameraPresenter sits on a child of the inactive camera, so it wakes only at the
        // SetActive below, after all its fields are assigned.
        var camera = Root("UI Camera", typeof(Camera));
        var presenterObject = MainScene.Node("UICameraPresenter", camera.transform, typeof(Canvas));
        var presenter = presenterObject.AddComponent<UICameraPresenter>();
        presenter.itemTypeBox = MainScene.Node("ItemTypeBox", presenterObject.transform, typeof(ItemTypeBox)).GetComponent<ItemTypeBox>();
        // These are the prefab assets Asset returned, not scene instances; the order is battle
        // state, camp, tab bar, tutorial blocker, supplies.
        presenter.prefabs = new[] { battleState, playerCamp, stateBox, blocker, supplies };
        // The event part awakes first (MainScene.Build): its presenter must be there when the model is loaded.
        presenter.eventCameraPresenter = UnityEngine.Object.FindObjectOfType<EventCameraPresenter>();
        camera.SetActive(true);
    }

    // ---- the HUD, the camp, the tab bar (UICameraPresenter.prefabs) ----

    static void BuildBattleState(GameObject r)
    {
        var s = r.AddComponent<UICurrentBattleState>();
        // The HUD's texts and gauges are children named after their fields; the HP and boss-time
        // texts sit under their gauges.
        s.enemyName = Text("EnemyName", r.transform);
        s.enemyHpImage = Image("EnemyHpGauge", r.transform);
        s.enemyHpText = Text("EnemyHP", s.enemyHpImage.transform);
        s.enemyIconImage = Image("EnemyIcon", r.transform);
        s.tapTimeOb = MainScene.Node("BossTime", r.transform);
        s.bossTapTimeImage = Image("BossTimeGauge", s.tapTimeOb.transform);
        s.tapTimeText = Text("BossTimeText", s.tapTimeOb.transform);
        // The boss timer group starts hidden, together with its gauge and text.
        s.tapTimeOb.SetActive(false);
        // The counters' icons: pickups fly to them; a diamond or mana icon is told by its name.
        s.coinImage = Image("CoinImage", r.transform, "icon_coin");
        // Each counter's text is a child of its icon, whose sprite name (icon_coin, icon_diamond,
        // icon_mana) is what the comment above refers to.
        s.coinText = Text("Gold", s.coinImage.transform);
        s.diamondImage = Image("DiamondImage", r.transform, "icon_diamond");
        s.diamondText = Text("Diamonds", s.diamondImage.transform);
        s.manaImage = Image("ManaImage", r.transform, "icon_mana");
        s.manaText = Text("Mana", s.manaImage.transform);
        s.waveOb = MainScene.Node("WaveBox", r.transform);
        s.waveText = Text("Wave", s.waveOb.transform);
        // The leave button uses the icon_escape art and starts hidden.
        s.LeaveButton = Button("LeaveButton", r.transform, "icon_escape");
        s.LeaveButton.gameObject.SetActive(false);
        // There are four separate digit texts, from thousands down to ones, so a stage like 1234
        // fills Stage_1000 with 1 and Stage_1 with 4.
        var stage = MainScene.Node("Stage", r.transform).AddComponent<StageNumberView>();
        stage.digit_1000 = Text("Stage_1000", stage.transform);
        stage.digit_100 = Text("Stage_100", stage.transform);
        stage.digit_10 = Text("Stage_10", stage.transform);
        stage.digit_1 = Text("Stage_1", stage.transform);
        s.stageNumberView = stage;
    }

    static void BuildPlayerCamp(GameObject r)
    {
        var camp = r.AddComponent<PlayerCampContainer>();
        // The normal screen shows three DPS pairs, each a label text beside a value text.
        var normal = MainScene.Node("NormalScreen", r.transform).AddComponent<UICurrentDialogState>();
        normal.battleDpsLocalization = Text("BattleDpsLabel", normal.transform);
        normal.battleDps = Text("BattleDps", normal.transform);
        normal.tapDpsLocalization = Text("TapDpsLabel", normal.transform);
        normal.tapDps = Text("TapDps", normal.transform);
        normal.memberDpsLocalization = Text("MemberDpsLabel", normal.transform);
        normal.memberDps = Text("MemberDps", normal.transform);
        normal.skillContent = MainScene.Node("SkillBar", normal.transform);
        // There is a single SkillItem under SkillBar, holding the button, the cool-down gauge and
        // the timer.
        var skill = MainScene.Node("SkillItem", normal.skillContent.transform).AddComponent<UISkillItem>();
        skill.clickButton = Button("SkillButton", skill.transform);
        // The icon is the button: hidden (RefreshSkillBar) until the skill is bought.
        skill.itemImage = skill.clickButton.GetComponent<Image>();
        skill.coolDownTimer = Image("CoolDownGauge", skill.transform);
        skill.coolDownTimerFlag = MainScene.Node("CoolDown", skill.transform);
        skill.timerText = Text("Timer", skill.coolDownTimerFlag.transform);
        normal.uiSkillItem = skill;
        normal.screenSprite = Resources.Load<SpriteDictionary>("SpriteContainers/skillMaskedIcons");
        // These two effect prefabs are referenced only through fields; Asset does not register
        // them under a Resources path.
        normal.skillRefreshEffectPrefab_0 = Asset("SkillRefreshEffect_0", e => e.AddComponent<ParticleSystem>());
        normal.skillRefreshEffectPrefab_1 = Asset("SkillRefreshEffect_1", e => e.AddComponent<ParticleSystem>());
        // The camp keeps the normal screen it shows and the tap target below.
        camp.normalScreen = normal;
        // The battle field a finger touches (Commands.TapTarget); the tap effects go to its parent's parent.
        camp.tapButton = MainScene.Node(Commands.TapTarget, r.transform, typeof(Image), typeof(TapButton)).GetComponent<TapButton>();
    }

    static void BuildStateBox(GameObject r)
    {
        var box = r.AddComponent<UIStateSwitchingBox>();
        box.content = MainScene.Node("Content", r.transform);
        // The tab button is the template UIStateSwitchingBox copies. It starts hidden, and its
        // NEW! badge is both hidden and listed in ChildGameObjects.
        var tab = Button("Tab", r.transform);
        var badge = Image("newItem", tab.transform);
        Text("New", badge.transform).text = "NEW!";
        badge.gameObject.SetActive(false);
        tab.gameObject.AddComponent<ChildGameObjects>().childOb = new[] { badge.gameObject };
        Arrow(tab.transform);
        tab.gameObject.SetActive(false);
        box.buttonPrefab = tab;
        // The tab icons come from the screenButtonIcons set built in RegisterSpriteSets.
        box.buttonSprites = Resources.Load<SpriteDictionary>("SpriteContainers/screenButtonIcons");
    }

    static void BuildSupplies(GameObject r)
    {
        var controller = r.AddComponent<Controller.SuppliesSpawnController>();
        // The floating crate's spawn point is its own transform, cast to RectTransform; the crate
        // image and its button are children.
        controller.floatingMatterPrefab = Asset("SuppliesFloatingMatter", m =>
        {
            m.AddComponent<Views.SuppliesFloatingMatter>().boxSpawnPoint = (RectTransform)m.transform;
            Image("Crate", m.transform, "supplies_crate");
            Button("CrateButton", m.transform);
        }).GetComponent<Views.SuppliesFloatingMatter>();
        controller.suppliesBoxPrefab = Asset("SuppliesBox", b =>
        {
            var box = b.AddComponent<Views.SuppliesBox>();
            var open = Image("Open", b.transform, "supplies_open").gameObject;
            open.SetActive(false);
            // The open and close images are assigned by field name through reflection. The open
            // image starts hidden and the close image visible.
            SetField(box, "open", open);
            SetField(box, "close", Image("Close", b.transform, "supplies_close").gameObject);
        }).GetComponent<Views.SuppliesBox>();
        // This gives one RewardItem per CrateRewards entry, in order. "gold" gets a skillTime of
        // 0, and any skill, such as "SkillLaevateinn", gets 30 seconds.
        controller.rewardItems = CrateRewards.Select(id => new Controller.RewardItem { id = id, skillTime = id == "gold" ? 0f : 30f }).ToList();
    }

    // ---- the coin, diamond and mana pickups (ItemTypeBox) ----

    static void RegisterItems()
    {
        Item("coin", typeof(RewardCoin));
        Item("diamond", typeof(RewardDiamond));
        Item("mana", typeof(RewardMana));
        MainScene.Prefab("Prefabs/Items/ItemTimerBox", r => r.AddComponent<ItemTimerBox>());
    }

    static void Item(string name, Type reward)
    {
        // For example, "coin" registers Prefabs/Items/coin with an Image child showing icon_coin.
        // The collider is added disabled, and the reward type is added as given.
        MainScene.Prefab("Prefabs/Items/" + name, r =>
        {
            r.AddComponent<BoxCollider2D>().enabled = false;
            r.AddComponent(reward);
            r.AddComponent<CoinUI>().image = Image("Image", r.transform, "icon_" + name);
            r.AddComponent<CoinRotation>();
        });
    }

    // ---- the tab screens (Prefabs/Screen/<prefab of DialogButtonTypes.json>) ----

    static void RegisterScreens()
    {
        // Each screen registers Prefabs/Screen/<name>, for example Prefabs/Screen/playerScreen.
        Screen<PlayerScreen>("playerScreen", (s, r) =>
        {
            s.tapDamageLocaliza = Text("TapDamageLabel", r);
            s.tapDamageData = Text("TapDamage", r);
            s.goldText = Text("Gold", r);
            // The row can hang under s.scrollContent because Screen sets that field before it
            // calls this builder.
            s.uiItemBox = Row<UIItemBox>("SkillItem", s.scrollContent.transform, "icon name description level dps body coin bulk");
        });
        Screen<MemberScreen>("memberScreen", (s, r) =>
        {
            s.dpsDamageLocaliza = Text("MemberDpsLabel", r);
            s.dpsDamageData = Text("MemberDps", r);
            s.goldText = Text("Gold", r);
            s.memberItemBox = Row<MemberItemBox>("MemberItem", s.scrollContent.transform, "icon name level dps body label bulk");
            // TeamMark is added after Row returns, so it sits on the finished MemberItem row.
            s.memberItemBox.markType = Image("TeamMark", s.memberItemBox.transform);
        });
        Screen<GachaScreen>("gachaScreen", (s, r) =>
        {
            s.allDamageLocaliza = Text("AllDamageLabel", r);
            s.allDamageData = Text("AllDamage", r);
            s.manaText = Text("Mana", r);
            // GachaBox hangs on the screen root, not on the list. With only "description" it gets
            // a Description text, a Button and a Cost text.
            s.gachaBox = Row<GachaBox>("GachaBox", r, "description");
            var card = Row<ArtifactItem>("CardItem", s.scrollContent.transform, "icon name description");
            card.level = Text("Level", card.transform);
            card.levelUpButton = Button("LevelUpButton", card.transform);
            card.lvUpText = Text("LevelUpLabel", card.levelUpButton.transform);
            s.artifactItem = card;
        });
        Screen<ShopScreen>("shopScreen", (s, r) =>
        {
            s.titleText = Text("Title", r);
            s.diamondText = Text("Diamonds", r);
            s.uiItemBox = Row<UIItemBox>("ShopItem", s.scrollContent.transform, "icon name description coin label");
        });
        Screen<AchievementScreen>("achievementScreen", (s, r) =>
        {
            s.missionLocaliza = Text("Title", r);
            s.diamondText = Text("Diamonds", r);
            // MissionBox and the MissionItem row share the scroll content.
            s.achievementTypeBox = MainScene.Node("MissionBox", s.scrollContent.transform);
            s.uiItemBox = Row<UIItemBox>("MissionItem", s.scrollContent.transform, "name description label");
        });
        Screen<StoryScreen>("storyScreen", (s, r) =>
        {
            var item = MainScene.Node("StoryItem", s.scrollContent.transform).AddComponent<StoryItem>();
            item.clickButton = Button("StoryButton", item.transform);
            item.tileText = Text("Title", item.transform);
            item.descriptionText = Text("Description", item.transform);
            item.newStoryHintObj = Image("New", item.transform).gameObject;
            item.lockStoryHintObj = Image("Lock", item.transform).gameObject;
            item.lockText = Text("LockText", item.lockStoryHintObj.transform);
            s.storyItem = item;
        });
    }

    // A screen prefab: the screen, its list, its close button and the tutorial's arrow, then its own parts.
    static void Screen<T>(string name, Action<T, Transform> build) where T : ScreenModelBase
    {
        MainScene.Prefab("Prefabs/Screen/" + name, r =>
        {
            var screen = r.AddComponent<T>();
            var type = typeof(T);
            // GetField without binding flags finds only public fields. A T without a public
            // scrollContent or closeButton field gets null here, and SetValue then throws
            // NullReferenceException.
            type.GetField("scrollContent").SetValue(screen, MainScene.Node("ScrollContent", r.transform));
            type.GetField("closeButton").SetValue(screen, Button("CloseButton", r.transform));
            Arrow(r.transform);
            // The screen-specific builder runs last so it can use scrollContent and closeButton.
            build(screen, r.transform);
        });
    }

    // A list row (UIInfoBase, UIItemBox) with the parts its screen uses: its button with the cost, then
    // of "icon name description level dps body coin label bulk" those named (bulk: the +10 and +100 buttons).
    static T Row<T>(string name, Transform parent, string parts) where T : UIInfoBase
    {
        var row = MainScene.Node(name, parent).AddComponent<T>();
        var t = row.transform;
        // The parts string is split on spaces and tested by exact match. For "icon name
        // description coin label" the row gets Icon, Name and Description, and after the UIItemBox
        // check CoinIcon and LevelUpLabel, but no Level, Dps or Body.
        var has = parts.Split(' ');
        if (has.Contains("icon")) row.iconImage = Image("Icon", t);
        if (has.Contains("name")) row.idText = Text("Name", t);
        if (has.Contains("description")) row.description = Text("Description", t);
        // Every row gets a Button with a Cost text on it, whatever the parts string says.
        row.clickButton = Button("Button", t);
        row.costText = Text("Cost", row.clickButton.transform);
        var item = row as UIItemBox;
        // A row that is not a UIItemBox, such as ArtifactItem or GachaBox, stops here, and any
        // later tokens are ignored.
        if (item == null) return row;
        if (has.Contains("level")) item.level = Text("Level", t);
        if (has.Contains("dps")) item.dps = Text("Dps", t);
        if (has.Contains("body")) item.bodyButton = Button("Body", t);
        // The coin icon and the level-up label are placed on the main button, next to its cost.
        if (has.Contains("coin")) item.coinImage = Image("CoinIcon", row.clickButton.transform, "icon_coin").gameObject;
        if (has.Contains("label")) item.lvUpLocaliza = Text("LevelUpLabel", row.clickButton.transform);
        if (has.Contains("bulk"))
        {
            // The main button gets ButtonFirestLevelUp, which holds the +10 and +100 buttons; both
            // start hidden.
            var first = row.clickButton.gameObject.AddComponent<ButtonFirestLevelUp>();
            first.levelToTen = Bulk("LevelUp10", t);
            first.levelToHundred = Bulk("LevelUp100", t);
        }
        return row;
    }

    static ButtonSecondLevelUp Bulk(string name, Transform parent)
    {
        var button = Button(name, parent);
        var bulk = button.gameObject.AddComponent<ButtonSecondLevelUp>();
        bulk.costText = Text("Cost", button.transform);
        // The button is hidden only after its Cost text is attached.
        button.gameObject.SetActive(false);
        return bulk;
    }

    // ---- sprite sets (SpriteContainers/<name>), blank sprites carrying the names asked for ----

    static void RegisterSpriteSets()
    {
        // The team types are turned into a list once because two sets use them.
        var teams = Values("NervMemberTypeContainer", "team_type").ToList();
        // The set holds all icon.off names first, then all icon.on names. Sprites removes a name
        // that appears in both.
        Sprites("screenButtonIcons", Values("DialogButtonTypes", "icon.off").Concat(Values("DialogButtonTypes", "icon.on")));
        Sprites("temporaryIcons", new[] { "icon_diamond", "icon_boss", "icon_escape" }.Concat(teams.Select(t => "menu_page_friend_" + t)));
        Sprites("skillMaskedIcons", Values("SkillTypeContainer", "maskedicon"));
        Sprites("playerScreenIcons", Values("SkillTypeContainer", "icon"));
        Sprites("memberScreenIcons", Values("NervMemberTypeContainer", "icon"));
        Sprites("gachaScreenIcons", Values("CardTypeContainer", "icon"));
        Sprites("shopScreenIcons", Values("ShopTypeGameContainer", "icon").Concat(Values("ShopTypeStoreContainer", "icon")));
        Sprites("achievementScreenIcons", new[] { "menu_page_mission_ber_reward_receive_off" });
        // The story screen's set is registered empty.
        Sprites("storyScreenIcons", new string[0]);
        Sprites("memberDialogMainBGIcons", teams.Select(t => "character_page_" + t + "_bg"));
        Sprites("memberDialogAbilityIcons", Values("NervMemberTypeContainer", "icon"));
        Sprites("characterMainIcons", Values("NervMemberTypeContainer", "main_image"));
        Sprites("adIcons", CrateRewards.Select(id => "ad_icon_" + id));
    }

    /// <summary>
    /// This creates one SpriteDictionary per name and registers it at
    /// SpriteContainers/&lt;name&gt;.
    /// </summary>
    static void Sprites(string name, IEnumerable<string> names)
    {
        var set = ScriptableObject.CreateInstance<SpriteDictionary>();
        set.name = name;
        // The field is looked up on SpriteContainerBase itself, because a private field of a base
        // class is not found through the derived type. Distinct keeps only the first sprite of a
        // repeated name.
        typeof(SpriteContainerBase).GetField("sprites", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(set, names.Distinct().Select(n => new Sprite { name = n }).ToArray());
        Resources.Register("SpriteContainers/" + name, set);
    }

    // ---- small builders ----

    // A scene root, inactive until its parts are in place.
    static GameObject Root(string name, params Type[] components)
    {
        // The object is made inactive before components are added, so none of them wakes until the
        // caller activates it.
        var go = MainScene.Node(name, null);
        go.SetActive(false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    // A prefab asset that a field references (not loaded through Resources).
    static GameObject Asset(string name, Action<GameObject> build)
    {
        // The builder works on the inactive root, and Resources.Prefab turns the finished tree
        // into the asset that is returned.
        var root = MainScene.Node(name, null);
        root.SetActive(false);
        build(root);
        return Resources.Prefab(root);
    }

    static void Sound(string kind, string id)
    {
        // The clip carries the id as its name, for example "coin".
        MainScene.Prefab("Prefabs/Sound/" + kind + "/" + id, r => r.AddComponent<AudioSource>().clip = new AudioClip { name = id });
    }

    static Text Text(string name, Transform parent)
    {
        return MainScene.Node(name, parent, typeof(Text)).GetComponent<Text>();
    }

    static Image Image(string name, Transform parent, string sprite = null)
    {
        var image = MainScene.Node(name, parent, typeof(Image)).GetComponent<Image>();
        // The sprite is named after the given art name, or after the node when there is none.
        // Image("Crate", t, "supplies_crate") gets "supplies_crate", and Image("EnemyIcon", t)
        // gets "EnemyIcon".
        image.sprite = new Sprite { name = sprite ?? name };
        return image;
    }

    static Button Button(string name, Transform parent, string sprite = null)
    {
        var image = Image(name, parent, sprite);
        var button = image.gameObject.AddComponent<Button>();
        // The button tints the image it was built on.
        button.targetGraphic = image;
        return button;
    }

    static void Arrow(Transform parent)
    {
        // The tutorial arrow starts hidden.
        MainScene.Node("TutorialArrow", parent, typeof(TutorialArrow)).SetActive(false);
    }

    // A character drawn with bone animation, with the points effects aim at.
    static AnimationBase Animated(string name, Transform parent)
    {
        // The bone animation and AnimationBase share one object. The center and top children are
        // the aim points.
        var go = MainScene.Node(name, parent, typeof(SmoothMoves.BoneAnimation), typeof(AnimationBase));
        var animation = go.GetComponent<AnimationBase>();
        animation.center = MainScene.Node("center", go.transform).transform;
        animation.top = MainScene.Node("top", go.transform).transform;
        return animation;
    }

    static void SetField(object target, string name, object value)
    {
        // Only the runtime type is searched. A private field declared on a base class is not
        // found, and SetValue on the null result throws NullReferenceException.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    // Every value under that key in the data file (any depth): the names the data gives its art.
    static IEnumerable<string> Values(string data, string key)
    {
        var found = new List<string>();
        // MiniJSON gives nested dictionaries and lists, which Collect walks; Distinct then drops
        // repeats across rows.
        Collect(MiniJSON.Json.Deserialize(MainScene.Data(data).text), key, found);
        return found.Distinct();
    }

    static void Collect(object node, string key, List<string> found)
    {
        var dict = node as IDictionary<string, object>;
        if (dict != null)
            foreach (var pair in dict)
            {
                // A matching key with a string value is collected and not walked further. A
                // matching key with any other value, and every other key, is walked into.
                if (pair.Key == key && pair.Value is string) found.Add((string)pair.Value);
                else Collect(pair.Value, key, found);
            }
        // A bare string or number matches neither cast and adds nothing.
        var list = node as IList;
        if (list != null)
            foreach (var item in list) Collect(item, key, found);
    }

    // The cut-in voices (Data/Cutin.json, voice_1..3 of each row), when the cut-in data is there.
    static IEnumerable<string> Voices()
    {
        // Only the file's existence is checked here; Values reads the data through
        // MainScene.Data("Cutin").
        if (!System.IO.File.Exists(System.IO.Path.Combine(Application.dataPath, "Data", "Cutin.json"))) return new string[0];
        // Values is called for each of the three keys. Empty strings are dropped, and a name used
        // in several rows or columns appears once.
        return new[] { "voice_1", "voice_2", "voice_3" }.SelectMany(k => Values("Cutin", k)).Where(v => v != "").Distinct();
    }
}
