// The host's part of the game. In Unity the engine loads the boot scene and the prefabs, which hold
// the game's components and the references set in the editor; here this class builds them on the
// engine stand-in. Art is not shipped: widgets and atlases are blank.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Everything here runs once at boot and only creates objects: the prefab builders add components
/// to objects from Host.Prefab and set the references the editor would set, then Wire fills
/// whatever engine references are still empty.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// Registers the prefabs, then builds the boot scene: the UI root with its camera, and World with
    /// the fields the scene sets (setup may change them before World wakes).
    /// </summary>
    public static World Boot(Action<World> setup = null)
    {
        // Prefabs come first, so every screen and window object exists before World is created and
        // activated.
        RegisterPrefabs();
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        // The UI camera lives on a child named Camera of the UI root and is published through
        // UICamera.currentCamera.
        UICamera.currentCamera = Child(root, "Camera").AddComponent<Camera>();
        GameObject go = new GameObject("World");
        // World's object stays inactive while World is added, so Unity holds back World's Awake
        // until the SetActive(true) below, after the theme, Wire and setup have set its fields.
        go.SetActive(false);
        World world = go.AddComponent<World>();
        world.start_theme = ETheme.indiana;
        // Wire runs before setup, so setup sees World's generated children and can replace any of
        // them.
        Wire(world);
        if (setup != null)
            setup(world);
        go.SetActive(true);
        return world;
    }

    #region building blocks
    /// <summary>
    /// The child takes the given name; Wire passes the field name, so generated objects are named
    /// after the fields they fill.
    /// </summary>
    public static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// The new component is wired at once, so its own empty references get children before the
    /// caller sets further fields; fields the caller sets afterwards replace whatever Wire put
    /// there.
    /// </summary>
    public static T Add<T>(GameObject parent, string name) where T : Component
    {
        T c = Child(parent, name).AddComponent<T>();
        Wire(c);
        return c;
    }

    /// <summary>
    /// Gives every engine or NGUI reference the component leaves empty a child object holding that
    /// component, as the prefab's own children would be.
    /// </summary>
    public static T Wire<T>(T c) where T : Component
    {
        // Walks from the runtime type up through its base types and stops before MonoBehaviour, so
        // Unity's own fields are never touched; DeclaredOnly makes each level report only its own
        // fields, so none is visited twice. The null check ends the walk for component types that
        // do not derive from MonoBehaviour.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only fields Unity would serialize count: public ones or those marked
                // SerializeField. A field that already holds a value is left alone, which is why
                // builders set their own references before calling Wire.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(c) != null)
                    continue;
                // GameObject and Transform fields both get a plain child named after the field;
                // the Transform case stores the child's transform.
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(c, Child(c.gameObject, f.Name));
                else if (f.FieldType == typeof(Transform))
                    f.SetValue(c, Child(c.gameObject, f.Name).transform);
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(GameObject).Assembly && !f.FieldType.IsAbstract)
                    f.SetValue(c, Child(c.gameObject, f.Name).AddComponent(f.FieldType));
            }
        }
        return c;
    }

    /// <summary>
    /// Children are named by appending the index: name prize with count 6 gives prize0 to prize5;
    /// count 0 gives an empty array.
    /// </summary>
    static T[] Many<T>(GameObject parent, string name, int count) where T : Component
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++)
            items[i] = Add<T>(parent, name + i);
        return items;
    }

    /// <summary>
    /// The UILocalize goes on the label's own object with the given key; the label is wired before
    /// it is added.
    /// </summary>
    static UILabel Label(GameObject parent, string name, string key)
    {
        UILabel label = Add<UILabel>(parent, name);
        label.gameObject.AddComponent<UILocalize>().key = key;
        return label;
    }

    /// <summary>
    /// The TimerView is wired before timer is set; Wire never touches enum fields, so the value set
    /// here is the one that stays.
    /// </summary>
    static TimerView Timer(GameObject parent, ETimer timer)
    {
        TimerView view = Add<TimerView>(parent, "timer");
        view.timer = timer;
        return view;
    }

    /// <summary>
    /// The path ends with the enum member's name, so EScreen.lobby gives prefabs/screens/lobby.
    /// Screens are not wired here; each builder decides whether and when to wire.
    /// </summary>
    static T Screen<T>(EScreen screen) where T : ScreenBase
    {
        return Host.Prefab("prefabs/screens/" + screen).AddComponent<T>();
    }

    static T Window<T>(EGameWindow window) where T : WindowBase
    {
        // Unlike Screen, windows are wired at once, so builders that set window fields afterwards
        // replace what Wire created.
        return Wire(Host.Prefab("prefabs/windows/" + window).AddComponent<T>());
    }

    static UIAtlas Atlas(GameObject parent, string sprite)
    {
        // The atlas gets a blank 64 by 64 texture and a single sprite entry named after sprite,
        // the name Map then gives the trail sprite.
        UIAtlas atlas = Add<UIAtlas>(parent, "atlas");
        atlas.spriteMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
        atlas.spriteMaterial.mainTexture = new Texture2D(64, 64);
        atlas.spriteList.Add(new UIAtlas.Sprite { name = sprite });
        return atlas;
    }
    #endregion

    #region prefabs
    public static void RegisterPrefabs()
    {
        Lobby();
        Slots();
        CoinGame();
        Map();
        // The wheel screen gets the same wheel structure as the wheel window built in Windows.
        Wheel(Screen<ScreenWheel>(EScreen.wheel).gameObject);
        MuseumScreen(EScreen.museum);
        MuseumScreen(EScreen.slot_museum);
        Wire(Screen<ScreenMatch3>(EScreen.match3));
        Windows();
        // The standalone wheel bonus timer prefab holds its own button, wired before its timerView
        // is set to a TimerView child on the same prefab.
        GameObject wheelTimer = Host.Prefab("prefabs/screens/screen_ext/wheel_bonus_timer");
        WheelOfFortuneButton wheelButton = Wire(wheelTimer.AddComponent<WheelOfFortuneButton>());
        wheelButton.timerView = Timer(wheelTimer, ETimer.wheel_of_fortune);
    }

    static void Lobby()
    {
        // The lobby screen is wired first; the hud, score, tiles and buttons below are added after
        // it as further children.
        ScreenLobby lobby = Wire(Screen<ScreenLobby>(EScreen.lobby));
        GameObject root = lobby.gameObject;
        Add<LobbyHudHandler>(root, "hud");
        Add<LobbyScoreButtonHandler>(root, "score");
        // One tile per ETheme value, named location_ plus the member name; each tile's handler is
        // wired only after theme and stars are set, so Wire keeps them.
        foreach (ETheme theme in Enum.GetValues(typeof(ETheme)))
        {
            GameObject tile = Child(root, "location_" + theme);
            tile.AddComponent<BoxCollider>();
            LobbyLocationHandler location = tile.AddComponent<LobbyLocationHandler>();
            location.theme = theme;
            // Each tile has GameData.ach_per_theme stars, one per achievement step of a theme, the
            // same count Player uses to open the next theme.
            location.stars = Many<UISprite>(tile, "star", GameData.ach_per_theme);
            Wire(location);
        }
        WheelOfFortuneButton wheel = Add<WheelOfFortuneButton>(root, "wheel");
        wheel.timerView = Timer(wheel.gameObject, ETimer.wheel_of_fortune);
        BonusByTimerButton bonus = Add<BonusByTimerButton>(root, "bonus");
        bonus.timerView = Timer(bonus.gameObject, ETimer.bonus);
    }

    static void Slots()
    {
        GameObject root = Screen<ScreenBase>(EScreen.slots).gameObject;
        UISlotController slot = Child(root, "slot").AddComponent<UISlotController>();
        // The lines manager sits on the slot's own object and is set before Wire, so Wire leaves
        // it in place.
        slot.m_lines_manager = slot.gameObject.AddComponent<UILinesManager>();
        Wire(slot);
        // The free spins animation is added after wiring and points back at the slot controller.
        slot.gameObject.AddComponent<UIFreeSpinsAnimation>().slotController = slot;

        UISpinButton spin = Child(root, "spin").AddComponent<UISpinButton>();
        // The spin label is created before Wire and also handed to SpinButtonManager, so both
        // components drive the same UILabel.
        spin.labelSpin = Label(spin.gameObject, "labelSpin", "lbl_spin_spin");
        Wire(spin);
        SpinButtonManager manager = spin.gameObject.AddComponent<SpinButtonManager>();
        manager.labelSpin = spin.labelSpin;
        manager.pressedTime = 1f;
        Wire(manager);
        Add<UIAutoSpinButton>(root, "auto");
        // Bet and lines each get a collider and a UISpinButtonLocker on their own object.
        Add<BetCountManager>(root, "bet").gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<UISpinButtonLocker>();
        Add<LinesCountManager>(root, "lines").gameObject.AddComponent<BoxCollider>().gameObject.AddComponent<UISpinButtonLocker>();
        Add<LobbyHudHandler>(root, "hud");

        WinDoubleManager win = Child(root, "double").AddComponent<WinDoubleManager>();
        win.label_win_text = Label(win.gameObject, "label_win_text", "lbl_win");
        Wire(win);
        UIFreeSpinManager free = Add<UIFreeSpinManager>(root, "free_spins");
        free.hide_position = new Vector3(0f, -400f, 0f);

        UIGamePanelHandler panel = Add<UIGamePanelHandler>(root, "game_panel");
        // panel.panel is read right after Add, so Add's wiring must already have given it an
        // object; the puzzle item is its child and the only entry of items.
        UIGamePanelItem item = Add<UIGamePanelItem>(panel.panel.gameObject, "puzzle");
        item.extraMark = EExtraMarkType.puzzle;
        panel.items = new UIGamePanelItem[] { item };
    }

    static void CoinGame()
    {
        GameObject root = Screen<ScreenCoinGame>(EScreen.coin_game).gameObject;
        MiniGameDropCoinHandler game = Child(root, "game").AddComponent<MiniGameDropCoinHandler>();
        // Ten prize slots and three coins are set before Wire so it keeps them; each coin carries
        // a Rigidbody, a BoxCollider and a UISprite next to its DropCoinHandler.
        game.prizes = Many<SlotPrize>(game.gameObject, "prize", 10);
        game.coins = new DropCoinHandler[3];
        for (int i = 0; i < game.coins.Length; i++)
        {
            GameObject coin = Child(game.gameObject, "coin" + i);
            coin.AddComponent<Rigidbody>();
            coin.AddComponent<BoxCollider>();
            coin.AddComponent<UISprite>();
            game.coins[i] = coin.AddComponent<DropCoinHandler>();
        }
        Wire(game);
        LineNail nails = Child(root, "nails").AddComponent<LineNail>();
        nails.m_NailOn = new Material(Shader.Find("nail_on"));
        nails.m_NailOff = new Material(Shader.Find("nail_off"));
    }

    static void Map()
    {
        // The map screen itself is not wired; its route, trail and plane live under a content
        // child.
        ScreenMap map = Screen<ScreenMap>(EScreen.map_screen);
        GameObject root = Child(map.gameObject, "content");
        map.line = Add<BezierLine>(root, "route");
        // Three route points result: (100, 40, 0), (200, 80, 0) and (300, 120, 0).
        for (int i = 1; i <= 3; i++)
            map.line.AddPoint(new Vector3(100f * i, 40f * i, 0f));
        map.line_sprite = Add<UIBezierLineSprite>(root, "trail");
        map.line_sprite.atlas = Atlas(root, "trail");
        map.line_sprite.spriteName = "trail";
        map.airplane = Add<AirPlaneController>(root, "plane");
        // dragObject is read here, so the plane's wiring must already have filled it; it is
        // pointed at the content child.
        map.airplane.dragObject.target = root.transform;
    }

    /// <summary>
    /// The wheel, its arrow and prize labels, as both the wheel screen and the lobby's wheel window hold them.
    /// </summary>
    static void Wheel(GameObject root)
    {
        // The wheel handler and the GUI handler reference each other: the handler gets gui, and
        // gui gets the wheel's transform.
        GUIWheelOfFortuneHandler gui = Add<GUIWheelOfFortuneHandler>(root, "gui");
        GameObject wheel = Child(root, "wheel");
        wheel.AddComponent<BoxCollider>();
        wheel.AddComponent<FortuneWheelHandler>().GUIFortuneHandler = gui;
        gui.wheel = wheel.transform;
        GameObject prizes = Child(root, "prizes");
        WheelWinManager winManager = prizes.AddComponent<WheelWinManager>();
        // m_WinLbls is non-public, so it is set by reflection to six labels, prize0 to prize5,
        // before Wire runs so Wire keeps them.
        typeof(WheelWinManager).GetField("m_WinLbls", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(winManager, Many<UILabel>(prizes, "prize", 6));
        gui.winManager = Wire(winManager);
        Add<FortuneArrowHandler>(root, "arrow");
    }

    static void MuseumScreen(EScreen screen)
    {
        GameObject root = Screen<ScreenBase>(screen).gameObject;
        // Runs for both museum screens; each gets eight art textures with a SlotTextureLoader
        // beside each, and the controller is wired afterwards so textures stays.
        MuseumController museum = root.AddComponent<MuseumController>();
        museum.textures = Many<UITexture>(root, "art", 8);
        foreach (UITexture texture in museum.textures)
            texture.gameObject.AddComponent<SlotTextureLoader>();
        Wire(museum);
    }

    static void Windows()
    {
        // These windows need nothing beyond their WindowBase and what Wire fills.
        foreach (EGameWindow plain in new EGameWindow[] { EGameWindow.wnd_level_up, EGameWindow.wnd_extra_pack,
            EGameWindow.wnd_free_spin_animation, EGameWindow.wnd_skull_anim_loose, EGameWindow.wnd_coingame_loose,
            EGameWindow.wnd_add_gems, EGameWindow.wnd_shop, EGameWindow.wnd_help, EGameWindow.wnd_connection_error,
            EGameWindow.wnd_facebook_connect, EGameWindow.wnd_rating_ok })
            Window<WindowBase>(plain);

        Window_BuyCoins buy = Window<Window_BuyCoins>(EGameWindow.wnd_add_found);
        // The buy window's blank line and the promo window's blank item and grid are children
        // created here.
        buy.blankLine = Add<BuyGemsWindowLine>(buy.gameObject, "line").transform;
        Window_Promo promo = Window<Window_Promo>(EGameWindow.wnd_promo);
        promo.grid = Add<UIGrid>(Add<UIPanel>(promo.gameObject, "panel").gameObject, "grid");
        promo.blankItem = Add<PromoItem>(promo.gameObject, "item");
        Window_Settings settings = Window<Window_Settings>(EGameWindow.wnd_settings);
        // Both checkboxes come from the window's wiring and send their changes to the settings
        // object, under OnCheckMusic and OnCheckSound.
        settings.checkboxMusic.eventReceiver = settings.checkboxSound.eventReceiver = settings.gameObject;
        settings.checkboxMusic.functionName = "OnCheckMusic";
        settings.checkboxSound.functionName = "OnCheckSound";
        Window_NewAchievment achievement = Window<Window_NewAchievment>(EGameWindow.wnd_new_achievement);
        achievement.textureAchievment = Add<UITexture>(achievement.gameObject, "art").gameObject.AddComponent<SlotTextureLoader>();
        // The rating window is a WindowBase with SocialRatingWindow beside it; Window wires only
        // the WindowBase, so the second component is wired here after its blank row is set.
        SocialRatingWindow rating = Window<WindowBase>(EGameWindow.wnd_rating_fb).gameObject.AddComponent<SocialRatingWindow>();
        rating.blankItem = Add<UIRatingUser>(rating.gameObject, "row").transform;
        Wire(rating);

        Window<Window_FirstPay>(EGameWindow.wnd_first_pay);
        Window<Window_AddGameMark>(EGameWindow.wnd_add_game_mark);
        Window<Window_BonusGame>(EGameWindow.wnd_bonus_game);
        Window<Window_BonusGameBox>(EGameWindow.wnd_bonus_game_box);
        Window<Window_WinBigWin>(EGameWindow.wnd_big_win);
        Window<Window_WinMegaWin>(EGameWindow.wnd_mega_win);
        Window<Window_RateUs>(EGameWindow.wnd_rate_us);
        Window<Window_UpdateGMS>(EGameWindow.wnd_update_gms);
        Window<Window_NewLocation>(EGameWindow.wnd_new_location);
        Window<Window_AnimPopup>(EGameWindow.wnd_anim_popup);
        Window<Window_CoinGameRisk>(EGameWindow.wnd_coingame_risk);
        Window<Window_BonusByTimer>(EGameWindow.wnd_bonus_by_timer);
        // The wheel window holds the same wheel, arrow and labels as the wheel screen.
        Wheel(Window<Window_WheelOfFortune>(EGameWindow.wnd_wheel_fortune).gameObject);
        Window<Window_WheelOfFortuneResult>(EGameWindow.wnd_win_wheel_fortune);
        Window<Window_Banner>(EGameWindow.wnd_banner);
        Window<Window_Math3Won>(EGameWindow.wnd_match3_won);
        Window<Window_StartExtraGame>(EGameWindow.wnd_start_extra_game);
        Window<Window_StopExtraGame>(EGameWindow.wnd_stop_extra_game);
    }
    #endregion
}
