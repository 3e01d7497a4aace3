// The game's scenes, built in code with the objects, names and field values that the editor's
// scenes hold. Art is placeholders: blank sprites, and sounds that only record being played.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scenes
{
    // Build indices: 0 Title, 1-20 Level1..Level20, 21 LevelSelect, 22 Credits.
    public static readonly string[] names = new[] { "Title" }
        .Concat(Enumerable.Range(1, 20).Select(i => "Level" + i))
        .Concat(new[] { "LevelSelect", "Credits" }).ToArray();

    /// <summary>
    /// The engine gets the scene names, whose positions are the build indices, and Build as the
    /// function that makes a scene from its name.
    /// </summary>
    public static void Setup()
    {
        Engine.scenes = names;
        Engine.buildScene = Build;
    }

    static void Build(string name)
    {
        // Each build starts with nothing selected, so a selection from the scene before does not
        // carry over.
        EventSystem.current.currentSelectedGameObject = null;
        // Any name other than the three menus is read as LevelN: Substring(5) skips the five
        // letters of Level, so Level12 builds level 12.
        if (name == "Title") Title();
        else if (name == "LevelSelect") LevelSelect();
        else if (name == "Credits") Credits();
        else Level(int.Parse(name.Substring(5)));
    }

    /// <summary>
    /// Every object in these scenes is made here. Passing active false gives a hidden panel or
    /// marker that code later shows with SetActive, as OpenShop does.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // A child sits on its parent, as in the editor's scenes.
        if (parent != null) { go.transform.SetParent(parent.transform); go.transform.localPosition = Vector3.zero; }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each label gets an object of its own. Its text is empty by default, and Show skips empty
    /// texts.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Obj(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Each button gets an Image next to its Button. Click may be null when the handler's component
    /// can only be made after the button, as for EffectsButton and MusicButton in Level.
    /// </summary>
    static Button Btn(string name, GameObject parent, Action click, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        b.onClick = click;
        return b;
    }

    /// <summary>
    /// The set callback runs at once, so the fields are filled before the caller gets the
    /// component. The callback can also make more objects, as the Loading calls inside these
    /// lambdas do.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// The layer is looked up by name. Center is local to the object; for the level's props, which
    /// stay at the origin, it is also their world position.
    /// </summary>
    static Collider Box(GameObject go, string layer, Vector3 center, Vector3 size, bool trigger = false)
    {
        go.layer = LayerMask.NameToLayer(layer);
        return Add<Collider>(go, c => { c.center = center; c.size = size; c.isTrigger = trigger; });
    }

    // The level's leaderboard id, from the game's own table.
    static string Board(int level) => (string)typeof(Ninja).GetField("leaderboard_level" + level).GetValue(null);

    /// <summary>
    /// A hidden spinner under parent, which each screen gets as its loading object.
    /// </summary>
    static GameObject Loading(GameObject parent)
    {
        GameObject go = Obj("Loading", parent, false);
        Add<RotateLoading>(go);
        return go;
    }

    static void Title()
    {
        // The first scene makes the ad counter and the music, kept across loads.
        if (GameObject.Find("AdCounter") == null)
        {
            // Made only when no AdCounter exists, so coming back to the title adds no second
            // counter or second music. BGM is the counter's child and goes with it.
            GameObject adCounter = Obj("AdCounter");
            Add<StaticTimeForAds>(adCounter);
            GameObject bgm = Obj("BGM", adCounter);
            Add<AudioSource>(bgm);
            Add<MuteBGM>(bgm);
        }
        // The sign-in object and the title screen are made again on every title load.
        Add<AuthenticateUser>(Obj("PlayGames"));
        GameObject title = Obj("TitleScreen");
        Label("Title", title, "Tap the screen to play");
        // The label is found by its child name Title and set to pulse at speed 3.
        Add<PulseText>(title.transform.Find("Title").gameObject, p => p.pulseSpeed = 3);
        Add<TitleScreen>(title, t => t.objLoading = Loading(title));
    }

    static void Credits()
    {
        GameObject credits = Obj("CreditsScreen");
        Label("Credits", credits, "Made by the team. Thanks for playing!");
        CreditsScreen screen = Add<CreditsScreen>(credits, c => c.objLoading = Loading(credits));
        // Back loads the scene by name through the credits screen.
        Btn("Back", credits, () => screen.LoadScene("LevelSelect"));
    }

    // The shop panel, inactive until opened; buying goes to the store.
    static Purchaser Shop(GameObject canvas, GameObject dim, Action<GameObject> extra = null)
    {
        // The panel starts inactive and is its own objDisable.
        GameObject shop = Obj("Shop", canvas, false);
        Purchaser p = shop.AddComponent<Purchaser>();
        p.objDisable = shop;
        p.dim = dim;
        p.shopShurikens = Label("ShopShurikens", shop);
        p.purchaseBtn = Btn("BuyTen", shop, p.BuyTen).gameObject;
        Btn("BuySixty", shop, p.BuyFifty);
        Btn("BuyOneFifty", shop, p.BuyOneFifty);
        p.closeBtn = Btn("CloseShop", shop, p.CloseParent).gameObject;
        // Two AudioSources share the shop object; only the field holding each one tells them
        // apart.
        p.click = Add<AudioSource>(shop);
        p.purchase = Add<AudioSource>(shop);
        Add<ParticleSystem>(Obj("BuyParticles", shop));
        Add<ChangeAdText>(shop, c => c.adText = Label("AdText", shop));
        // This runs after every field above is set, so LevelSelect can point testShowShurikens at
        // this shop's ShopShurikens label through the Purchaser.
        extra?.Invoke(shop);
        return p;
    }

    /// <summary>
    /// The shop and the dim layer are shown together; both start inactive.
    /// </summary>
    static void OpenShop(GameObject shop, GameObject dim)
    {
        shop.SetActive(true);
        dim.SetActive(true);
    }

    static void LevelSelect()
    {
        GameObject canvas = Obj("Canvas");
        GameObject go = Obj("LevelSelect", canvas);
        SelectLevel select = go.AddComponent<SelectLevel>();
        // One AudioSource on the LevelSelect object is the click sound for the leaderboards, the
        // level selection and the achievements.
        ShowLeaderboards boards = Add<ShowLeaderboards>(go, s => s.click = Add<AudioSource>(go));
        select.click = boards.click;
        select.objLoading = Loading(canvas);
        select.levels = new Button[20];
        select.leaderboards = new Button[20];
        // For each index i this makes a level button, a leaderboard button and a prize for level i
        // + 1, 20 of each.
        for (int i = 0; i < 20; i++)
        {
            // Each pass gets a fresh copy. C# shares a for loop's variable across passes, so
            // lambdas that captured i would all see its final value.
            int level = i + 1;
            select.levels[i] = Btn("Level" + level, canvas, () => select.LevelSelection(level));
            // The id is read once here, by reflection on Ninja, not when the button is clicked. A
            // level with no matching field fails here with a null reference.
            string board = Board(level);
            select.leaderboards[i] = Btn("Leaderboard" + level, canvas, () => boards.ShowSpecificLeaderBoard(board));
            // The caption is a child named Text, so Show prints it as Leaderboard3/Text for level
            // 3.
            Label("Text", select.leaderboards[i].gameObject, "Leaderboard");
            GameObject prize = Obj("Prize" + level, canvas);
            Add<Image>(prize);
            Add<PrizeAppearance>(prize, p =>
            {
                p.levelNumber = level.ToString();
                p.bronze = new Sprite("bronze"); p.silver = new Sprite("silver"); p.gold = new Sprite("gold");
                p.noSprite = new Color(1, 1, 1, 0.3f);
                p.txt = Label("Time", prize);
            });
        }
        select.playerShurikens = Label("PlayerShurikens", canvas);
        // These start disabled, and Show skips disabled texts, so they stay out of its output
        // until enabled.
        select.playerShurikens.enabled = false;
        select.shurikenImg = Add<Image>(Obj("ShurikenImage", canvas), i => i.enabled = false);
        select.adStatus = Label("AdStatus", canvas);
        select.adStatus.enabled = false;
        select.adText = Label("AdText", canvas);
        GameObject dim = Obj("Dim", canvas, false);
        Add<Image>(dim);
        Purchaser shop = Shop(canvas, dim, s => Add<testShowShurikens>(s, t => t.text = s.GetComponent<Purchaser>().shopShurikens));
        // Here the shop button starts inactive and is given to SelectLevel as btn; in a level it
        // starts active.
        select.btn = Btn("OpenShop", canvas, () => OpenShop(shop.gameObject, dim), false).gameObject;
        ShowAchievements achievements = Add<ShowAchievements>(go, a => a.clickSound = select.click);
        Btn("Achievements", canvas, achievements.showAchievements);
        Btn("Leaderboards", canvas, boards.ShowAllLeaderboards);
        Btn("Credits", canvas, () => select.LevelSelection("Credits"));
        Btn("ClearPrefs", canvas, select.ClearPrefs);
        Btn("UnlockAll", canvas, select.UnlockAll);
    }

    // One placeholder layout serves every level; README gives its coordinates.
    static void Level(int number)
    {
        // Levels make the only camera, so the screen points Program sends in a level are computed
        // through it.
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        // The camera sits 35 above the origin, turned 90 degrees about X to look straight down, so
        // the ground X Z lies flat beneath it; cameraDistance 35 matches that height.
        cam.transform.position = new Vector3(0, 35, 0);
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        Add<Camera>(cam);
        Add<FollowCamera>(cam, f =>
        {
            f.listener = Obj("Listener", cam).transform;
            f.listenerDistance = 0.5f; f.cameraDistance = 35; f.followSharpness = 5; f.startdelay = 0.5f;
        });

        // The ground is an 80 by 80 slab, centre -0.5 and 1 thick, so its top face is at height 0
        // and it spans -40 to 40 in X and Z.
        Box(Obj("Ground"), "Ground", new Vector3(0, -0.5f, 0), new Vector3(80, 1, 80));
        // The wall runs from X -4 to 4 at Z 6 and is 3 high. The crate sits at X 10 and the bush
        // at X -10.
        Box(Obj("Wall"), "LOS Blocker", new Vector3(0, 1.5f, 6), new Vector3(8, 3, 1));
        Box(Obj("Crate"), "Prop", new Vector3(10, 1, 0), new Vector3(2, 2, 2));
        GameObject bush = Obj("Bush");
        bush.tag = "Bush";
        // Only the bush is a trigger. It carries the Bush tag as well as the Bush layer.
        Box(bush, "Bush", new Vector3(-10, 1, 0), new Vector3(4, 2, 4), true);
        Obj("WorldUICanvas").tag = "WorldUICanvas";

        // The player is built before the guards and stays at the origin; the last step of Level
        // finds it by name.
        GameObject player = Player(number);
        // Facing is in degrees about Y; as in Unity, 0 looks along +Z and 180 along -Z. So Guard1
        // faces the origin, Guard3 faces -X, and Guard4 and Guard5, at Z -10 and -13, face each
        // other.
        Guard("Guard1", new Vector3(0, 0, 12), 180, false);
        // Guard2 alone patrols, between Z 20 and Z 10 at X -12.
        Guard("Guard2", new Vector3(-12, 0, 10), 0, false, new Vector3(-12, 0, 20), new Vector3(-12, 0, 10));
        Guard("Guard3", new Vector3(10, 0, 12), 270, true);
        Guard("Guard4", new Vector3(0, 0, -10), 180, false);
        Guard("Guard5", new Vector3(0, 0, -13), 0, false);
        Add<BushBehaviour>(bush, b => b.sphereRadius = 20);

        // All the level's screen scripts share the LevelManager object, with the canvas as its
        // child.
        GameObject manager = Obj("LevelManager");
        GameObject canvas = Obj("Canvas", manager);
        LevelManager level = manager.AddComponent<LevelManager>();
        StartScreen start = manager.AddComponent<StartScreen>();
        WinScreen win = manager.AddComponent<WinScreen>();
        EarnShurikenEffect earn = manager.AddComponent<EarnShurikenEffect>();
        earn.enabled = false;
        ReturnToLevelSelect back = manager.AddComponent<ReturnToLevelSelect>();
        back.loading = Loading(canvas);

        level.levelNumber = number;
        level.leaderboardId = Board(number);
        level.resetTime = 3; level.checkTime = 0.5f; level.cameraResetTime = 1;
        level.retryResetTime = 0.5f; level.retryCameraResetTime = 0.2f;
        Text timer = Label("Timer", canvas);
        level.text = timer;
        Add<FadeText>(timer.gameObject, f => { f.textToFade = timer; f.textSaved = Color.white; f.fadeTime = 1; f.fadeStrengthSaved = 1; });
        Add<TurnTimerFadeOn>(timer.gameObject, t => t.colorSaved = Color.white);
        level.EnemyCounter = Label("EnemyCounter", canvas);
        level.textToErase = Label("TextToErase", canvas);
        // The shop hint starts hidden and is one object, shared by the level manager and the start
        // screen.
        level.shopHint = Label("ShopHint", canvas, "Out of shurikens? Visit the shop!", false).gameObject;

        start.level = level;
        start.enemyCounter = level.EnemyCounter;
        start.enemyImage = Add<Image>(Obj("EnemyImage", canvas));
        start.textTimer = Label("Countdown", canvas);
        start.textToDisappear = Label("Prompt", canvas);
        // Only level 6 gets the shuriken tutorial line; every other level gets the walking and
        // dashing one.
        start.tutorialText = Label("Tutorial", canvas, number == 6 ? "Double tap a guard to throw a shuriken" : "Tap to walk, swipe to dash through guards");
        start.newTimer = 1; start.anotherTimer = 1; start.timerToStart = 3;
        // Shuriken1 to Shuriken3, one Image each, in that order.
        start.shurikensToShow = Enumerable.Range(1, 3).Select(i => Add<Image>(Obj("Shuriken" + i, canvas))).ToArray();
        start.shurikenGold = Add<Image>(Obj("ShurikenGold", canvas), i => i.enabled = false);
        start.playerShurikens = Label("PlayerShurikens", canvas);
        start.shopHint = level.shopHint;
        GameObject dim = Obj("Dim", canvas, false);
        Add<Image>(dim);
        Purchaser shop = Shop(canvas, dim);
        start.openShop = Btn("OpenShop", canvas, () => OpenShop(shop.gameObject, dim)).gameObject;
        // The start screen reaches two shop buttons through Purchaser fields and the other two by
        // their child names, so those names must match the ones Shop gives.
        start.cancelButton = shop.closeBtn;
        start.purchaseBtn = shop.purchaseBtn;
        start.purchaseBtnOne = shop.transform.Find("BuySixty").gameObject;
        start.purchaseBtnTwo = shop.transform.Find("BuyOneFifty").gameObject;
        AudioSource click = Add<AudioSource>(canvas);
        // The mute components need the buttons' objects, so the buttons are made with no click and
        // wired once the components exist; both share one click sound.
        Button effects = Btn("EffectsButton", canvas, null);
        CheckMute mute = Add<CheckMute>(effects.gameObject, m => { m.muteImg = new Sprite("mute"); m.muteOffImg = new Sprite("sound"); m.click = click; });
        effects.onClick = mute.SetMute;
        Button music = Btn("MusicButton", canvas, null);
        CheckMuteBGM muteBgm = Add<CheckMuteBGM>(music.gameObject, m => { m.muteImg = new Sprite("mute"); m.muteOffImg = new Sprite("music"); m.click = click; });
        music.onClick = muteBgm.SetMute;
        // The start and win screens hold the same two sound buttons.
        start.effectsBtn = win.effectsBtn = effects.gameObject;
        start.bgmBtn = win.bgmBtn = music.gameObject;

        // Prize thresholds grow with the level: level 1 gets 12 and 22, level 20 gets 50 and 60.
        win.goldPrize = 10 + 2 * number;
        win.silverPrize = win.goldPrize + 10;
        win.button = WinButton("LevelSelectButton", canvas, back.BackToLevelSelect);
        win.buttonNextLvl = WinButton("NextLevelButton", canvas, back.NextLevel);
        // Retry calls the level manager's reset directly, while the other two buttons go through
        // ReturnToLevelSelect.
        win.buttonRetry = WinButton("RetryButton", canvas, level.ResetLevel);
        win.bronzeImage = Fade("BronzeMedal", canvas); win.silverImage = Fade("SilverMedal", canvas); win.goldImage = Fade("GoldMedal", canvas);
        win.bronzeSide = Fade("BronzeSide", canvas); win.silverSide = Fade("SilverSide", canvas); win.goldSide = Fade("GoldSide", canvas);
        win.bronzeSideText = FadeLabel("BronzeTime", canvas); win.silverSideText = FadeLabel("SilverTime", canvas);
        win.goldSideText = FadeLabel("GoldTime", canvas); win.previousBest = FadeLabel("PreviousBest", canvas);
        GameObject particles = Obj("WinParticles", canvas);
        // Four particle systems share one object and are told apart only by their fields.
        win.bronzeParticles = Add<ParticleSystem>(particles); win.silverParticles = Add<ParticleSystem>(particles);
        win.goldParticles = Add<ParticleSystem>(particles); win.burstParticles = Add<ParticleSystem>(particles);
        win.timerTurnOn = timer.gameObject;
        Text complete = Label("LevelComplete", canvas);
        win.levelComplete = complete.gameObject;
        Text blow = Label("BlowUpText", canvas);
        // The blow-up text holds the manager object, and both the level manager and the completion
        // check hold its object.
        win.textB = Add<BlowUpText>(blow.gameObject, b =>
        {
            b.text = blow; b.blowTime = 1.5f; b.sizeStrength = 1; b.fadeStrength = 0.5f; b.managerObj = manager; b.colorSaved = Color.white;
        });
        level.bTextObj = blow.gameObject;
        Add<CheckIfLevelComplete>(complete.gameObject, c => { c.levelComplete = complete; c.bTextObj = blow.gameObject; });
        win.winBoom = Add<AudioSource>(canvas);
        win.shurikenMedalSound = Add<AudioSource>(canvas);
        earn.effectTime = 1; earn.shurikenParticles = Add<ParticleSystem>(particles);
        earn.playerShurikenText = start.playerShurikens; earn.shurikenSound = Add<AudioSource>(canvas);

        // In level 6 the tutorial takes the win screen's three buttons as Buttons and shares the
        // shop's dim layer. OpenShurikens gets the four lines it shows.
        if (number == 6)
        {
            Add<Image>(Obj("ShurikenArrow", canvas));
            GameObject panel = Obj("TutorialPanel", canvas, false);
            Add<OpenShurikens>(Obj("TutorialManager", canvas), o =>
            {
                o.tutorial = panel;
                o.tutorialText = Label("TutorialText", panel);
                o.closeBtn = Btn("TutorialNext", panel, o.ClickButton);
                o.btnText = Label("Text", o.closeBtn.gameObject, "Next");
                o.nextLevel = win.buttonNextLvl.GetComponent<Button>();
                o.retry = win.buttonRetry.GetComponent<Button>();
                o.levelSelect = win.button.GetComponent<Button>();
                o.dimPanel = dim;
                o.wait = 1;
                o.tutorialTexts = new[] {
                    "Shurikens are open!", "Double tap a guard to throw one at it.",
                    "Gold medals earn shurikens you keep.", "Buy more in the shop." };
            });
        }
        // Set once the whole scene exists: shuriken stage 3 from level 6 on and 0 before, matching
        // the tutorial that level 6 gives.
        GameObject.Find("Player").GetComponent<PlayerStatus>().shurikensStage = number >= 6 ? 3 : 0;
    }

    /// <summary>
    /// Win buttons, medals and their texts follow one pattern: they are made invisible at alpha 0,
    /// with a fade script given that same colour, fadeTime 1 and wait 1.
    /// </summary>
    static GameObject WinButton(string name, GameObject canvas, Action click)
    {
        Button b = Btn(name, canvas, click);
        b.image.color = new Color(1, 1, 1, 0);
        Add<FadeBtn>(b.gameObject, f => { f.btnToFade = b; f.btnSaved = new Color(1, 1, 1, 0); f.fadeTime = 1; f.fadeStrengthSaved = 1; f.wait = 1; });
        return b.gameObject;
    }

    static GameObject Fade(string name, GameObject canvas)
    {
        GameObject go = Obj(name, canvas);
        RawImage img = Add<RawImage>(go, i => i.color = new Color(1, 1, 1, 0));
        Add<FadeImg>(go, f => { f.imgToFade = img; f.imgSaved = new Color(1, 1, 1, 0); f.fadeTime = 1; f.fadeStrengthSaved = 1; f.wait = 1; });
        return go;
    }

    static Text FadeLabel(string name, GameObject canvas)
    {
        Text t = Label(name, canvas);
        t.color = new Color(1, 1, 1, 0);
        Add<FadeText>(t.gameObject, f => { f.textToFade = t; f.textSaved = new Color(1, 1, 1, 0); f.fadeTime = 1; f.fadeStrengthSaved = 1; f.wait = 1; });
        return t;
    }

    /// <summary>
    /// An object with a SpriteRenderer and no sprite, used for drawn markers.
    /// </summary>
    static GameObject Drawn(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        Add<SpriteRenderer>(go);
        return go;
    }

    static GameObject Player(int number)
    {
        GameObject player = Obj("Player");
        // The body box is 1 by 2 by 1 on the Default layer, centred 1 up so it stands on the
        // ground.
        Box(player, "Default", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        // The player's agent moves at 6, twice a guard's 3.
        Add<NavMeshAgent>(player, a => { a.speed = 6; a.radius = 0.5f; });
        Add<Animator>(player);
        Add<PlayerStatus>(player, s => { s.fallSound = Add<AudioSource>(player); s.swordFall = Add<AudioSource>(player); });
        // DashIndicator, with its ArrowHead, and the four pointer markers start hidden. SoundIcon,
        // SoundPulse, both shuriken indicators and the hand start shown.
        GameObject dash = Obj("DashIndicator", player, false);
        Drawn("ArrowHead", dash);
        Drawn("Swipe Area", player, false);
        Drawn("ArrowPointer", player, false);
        Drawn("GroundPointer", player, false);
        Drawn("FadeOutPulse", player, false);
        Add<EnemyIndicator>(Drawn("SoundIcon", player), e => { e.appearTime = 0.5f; e.colorAppearTime = 0.2f; e.disappearTime = 0.5f; e.moveLerpFactor = 5; e.travelDistance = 1; });
        Add<SoundWave>(Drawn("SoundPulse", player), w => { w.appearTime = 0.3f; w.disappearTime = 0.5f; w.colorAppearTime = 0.2f; w.moveSpeed = 5; });
        GameObject hand = Obj("ShurikenHand", player);
        // This overrides the zero local position Obj gives a child: half a unit to the side and 1
        // up.
        hand.transform.localPosition = new Vector3(0.5f, 1, 0);
        Add<PlayerControls>(player, c =>
        {
            c.delay = 0.4f; c.vectorDistance = 40; c.dragDistance = 3; c.travelDistance = 15;
            c.killRadius = 0.4f; c.wallHitRadius = 0.4f; c.minKillDistance = 1.5f; c.minWallHitDistance = 1.5f;
            c.shurikenIndicator = Add<ShurikenIndicator>(Drawn("ShurikenIndicator", player), s => { s.appearTime = 0.2f; s.disappearTime = 0.3f; });
            c.goldShurikenIndicator = Add<ShurikenIndicator>(Drawn("GoldShurikenIndicator", player), s => { s.appearTime = 0.2f; s.disappearTime = 0.3f; });
            // The plain and gold thrown shurikens are separate prefabs, made again with each
            // player.
            c.thrownShuriken = ThrownShuriken("ThrownShuriken");
            c.thrownGoldShuriken = ThrownShuriken("ThrownGoldShuriken");
            c.shurikenHand = hand.transform;
            c.rotSpeed = 90; c.arrowOffset = 2; c.scaleOffset = 1; c.arrowMultiplier = 1; c.scaleMultiplier = 0.2f;
            c.frequency = 5; c.amplitude = 0.5f; c.fadeTime = 0.5f; c.fadeStrength = 2; c.sizeStrength = 3;
            c.slash = Add<ParticleSystem>(player);
            c.dashSound = Add<AudioSource>(player); c.shurikenSound = Add<AudioSource>(player); c.bushSound = Add<AudioSource>(player, s => s.length = 1);
        });
        return player;
    }

    // A prefab: held by the scene, copied when thrown.
    static GameObject ThrownShuriken(string name)
    {
        // Made at the root, not under the player.
        GameObject go = Drawn(name, null);
        Add<TrailRenderer>(go);
        // The prefab's script starts disabled.
        Add<ThrownShuriken>(go, t => { t.speed = 30; t.enabled = false; });
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// A vision cone prefab: an Image on a root object. Each guard makes three of its own.
    /// </summary>
    static GameObject Cone(string name)
    {
        GameObject go = Obj(name);
        Add<Image>(go);
        Engine.MakePrefab(go);
        return go;
    }

    static void Guard(string name, Vector3 position, float facing, bool elite, params Vector3[] route)
    {
        GameObject guard = Obj(name);
        guard.transform.position = position;
        guard.transform.rotation = Quaternion.Euler(0, facing, 0);
        Box(guard, "Enemy", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
        Add<NavMeshAgent>(guard, a => { a.speed = 3; a.radius = 0.5f; });
        Add<Animator>(guard);
        Obj("TargetIndicator", guard, false);
        // The Touch child is a 2 by 2 by 2 box on the EnemyTouch layer, twice the width and depth
        // of the guard's 1 by 2 by 1 body.
        Box(Obj("Touch", guard), "EnemyTouch", new Vector3(0, 1, 0), new Vector3(2, 2, 2));
        FootStepPlayer steps = Add<FootStepPlayer>(guard, f => { f.startDelay = 0.1f; f.cycleSpeed = 0.35f; });
        steps.step1 = Add<AudioSource>(guard);
        steps.step2 = Add<AudioSource>(guard);
        // All three guard indicators sit 3 above the guard with the same timings. The player's
        // SoundIcon differs only in its appearTime of 0.5 rather than 1.
        EnemyIndicator Indicator(string n) => Add<EnemyIndicator>(Drawn(n, guard), e =>
        {
            e.transform.localPosition = new Vector3(0, 3, 0);
            e.appearTime = 1; e.colorAppearTime = 0.2f; e.disappearTime = 0.5f; e.moveLerpFactor = 5; e.travelDistance = 1;
        });
        Add<EnemyGuard>(guard, g =>
        {
            // Without a route, params gives an empty array, not null.
            g.elite = elite; g.alive = true; g.patrolRoute = route;
            g.readyVision = 90; g.lazyVision = 45; g.normalVisionRange = 12; g.bushVisionRange = 4;
            g.reactionTime = 1.5f; g.readyTime = 0.5f; g.peekWidth = 0.6f;
            g.returnGuardTurnRate = 180; g.patrolChangeDistance = 0.5f; g.patrolPause = 1; g.pauseDelay = 2;
            g.foundDeadStopDistance = 0.8f; g.alertTime = 2; g.minMoving = 0.1f;
            g.muzzleFlash = Add<ParticleSystem>(guard);
            g.bulletTracer = Add<ParticleSystem>(guard, p => p.startSpeed = 50);
            g.radioParticles = Add<ParticleSystem>(guard);
            g.bloodSpray = Add<ParticleSystem>(guard);
            g.bloodPool = Add<ParticleSystem>(guard);
            g.alertIndicator = Indicator("AlertIndicator");
            g.radioIndicator = Indicator("RadioIndicator");
            g.checkDeadIndicator = Indicator("CheckDeadIndicator");
            g.leftVision = Cone("LeftVision"); g.rightVision = Cone("RightVision"); g.visionBorder = Cone("VisionBorder");
            g.borderOffset = 0.1f;
            // Lazy, alert and hostile cones are white, yellow and red at alpha 0.3; the elite
            // colour is opaque red.
            g.lazyColor = new Color(1, 1, 1, 0.3f); g.alertColor = new Color(1, 1, 0, 0.3f);
            g.hostileColor = new Color(1, 0, 0, 0.3f); g.eliteColor = new Color(1, 0, 0, 1);
            g.borderAlpha = 0.6f; g.visionBushScale = 0.3f;
            g.render = Add<LineRenderer>(guard, l => l.enabled = false);
            g.gunshot = Add<AudioSource>(guard); g.alertSound = Add<AudioSource>(guard); g.splatter = Add<AudioSource>(guard);
            g.fall = Add<AudioSource>(guard); g.questionSound = Add<AudioSource>(guard); g.radioSound = Add<AudioSource>(guard);
        });
    }
}
