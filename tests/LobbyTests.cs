/*
 * Drives the game through a simulated host to check lobby behaviour end to end: web start-up per
 * social network, player persistence, achievements and theme unlocking, the lobby HUD and location
 * tiles, the back-key chain, the museum and the map airplane. Each test boots the game, calling
 * StartServer first when server replies are needed. It advances simulated time with Host.Run,
 * Host.Step or Host.RunUntil, then reads the static World, ScreenManager and Top() state. Events
 * arrive by SendMessage or simulated key presses, so assertions only hold once enough frames have
 * run. The helpers at the end wrap the shared boot-and-dismiss, player-load and tile lookup steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    [Fact]
    public void WebStartAndPurchase()
    {
        StartServer();
        World world = BootGame();
        // The page URL is set after boot but before InitApi, which derives the API address from
        // it: the last path segment is dropped and "api/" is appended, as the next assertion
        // expects.
        Application.absoluteURL = "http://promo.example/app/game.unity3d";

        // The argument is a semicolon-separated key=value list, and network=ok is expected to
        // produce a PlayerOk.
        world.SendMessage("InitApi", "lang=ru;network=ok");
        Assert.Equal("http://promo.example/app/api/", ServerHandler.absolute_uri);
        Assert.IsType<PlayerOk>(World.player);
        // RunUntil returns false if the player never finishes initialising, so the test fails
        // instead of hanging.
        Assert.True(Host.RunUntil(() => World.player.isInited));
        Assert.Equal(Odnoklassniki.user_id, ServerHandler.social_id);
        Assert.Equal(GameData.start_coins, World.player.get_monets());

        // A successful purchase is forwarded to the page as exactly one external call naming the
        // product.
        world.SendMessage("PurchaseOk", "money_5");
        Assert.Equal(new[] { "buy(money_5)" }, Host.ExternalCalls);
    }

    [Fact]
    public void WebStartOfAnotherNetworkReloadsThePlayer()
    {
        World world = BootGame();
        Player player = World.player;
        // Coins are changed first so that the reset to start_coins below can be seen.
        player.update_monets(500);

        // Switching to another network keeps the same Player object but resets its values; no
        // StartServer is called in this test.
        world.SendMessage("InitApi", "network=vk");
        Assert.Same(player, World.player);
        Assert.Equal(GameData.start_coins, player.get_monets());
    }

    [Fact]
    public void FacebookPlayer()
    {
        StartServer();
        BootGame(w => { w.use_facebook = true; w.gameObject.AddComponent<FacebookManager>(); });
        // Before login the Facebook build still runs a PlayerMobile.
        Host.Run(1f);
        Assert.IsType<PlayerMobile>(World.player);
        int inits = 0;
        // Counting init events shows that the switch to a Facebook player happens exactly once,
        // even after two more simulated seconds.
        Player.onPlayerInited += () => inits++;

        FacebookManager.instance.Login();
        Assert.True(Host.RunUntil(() => inits > 0));
        Host.Run(2f);
        Assert.Equal(1, inits);
        Assert.IsType<PlayerFacebook>(World.player);
        // After login the server's social id is the Facebook user id and the lobby is still the
        // current screen.
        Assert.Equal(FB.USER_ID, ServerHandler.social_id);
        Assert.True(ScreenManager.get_current_screen() is ScreenLobby);
    }

    /// <summary>
    /// Runs once per player kind, checking that a second instance of the same type reads back what
    /// the first stored.
    /// </summary>
    [Theory]
    [InlineData(typeof(PlayerMobile))]
    [InlineData(typeof(PlayerOk))]
    public void PlayerStateIsStoredAndLoaded(Type kind)
    {
        StartServer();
        BootGame();
        Player player = Load(kind);
        Assert.Equal(GameData.start_coins, player.get_monets());
        player.set_level(4);
        player.update_experience(120.5f);
        // Coins start at 2000 (the HUD test's boot value), so -12.5 leaves 1987.5; crystals start
        // at 10, so +7 gives 17.
        player.update_monets(-12.5f);
        player.update_crystals_count(7);
        player.update_extra_wild_count(3);
        player.set_last_theme(ETheme.egypt);
        player.reset_next_wheel_time();
        player.set_wheel_purchase_bonus(20);
        player.store_state();
        // The short run lets the stored state settle before a second instance is loaded.
        Host.Run(0.2f);

        Player loaded = Load(kind);
        // Experience and total experience are both 120.5 because the player started at zero; the
        // wheel time is compared with the first player's value after reset_next_wheel_time.
        Assert.Equal(new object[] { 4, 120.5f, 120.5f, 1987.5f, 17, 3, ETheme.egypt, 20, player.get_next_wheel_time() },
            new object[] { loaded.get_level(), loaded.get_experience(), loaded.get_total_expirience(), loaded.get_monets(),
                loaded.get_crystals_count(), loaded.get_extra_wild_count(), loaded.get_last_theme(), loaded.get_wheel_purchase_bonus(),
                loaded.get_next_wheel_time() });
    }

    [Fact]
    public void AchievementsAndNewLocation()
    {
        OpenSlots();
        World.player.set_level(5);
        World.player.set_experience(0);
        // With three achievements counted, the next one is the fourth, expected to be
        // indiana_museum_art_04 and to unlock egypt.
        World.player.achievements_count = 3;

        SpinOnce();
        WaitFor(EGameWindow.wnd_new_achievement);
        Assert.Equal("indiana_museum_art_04", ((Window_NewAchievment)Top().window).textureAchievment.texture_name);
        Assert.Equal(ETheme.egypt, World.player.get_last_theme());
        // Closing the achievement window leads to the map, where the new-location window may take
        // up to 30 simulated seconds to appear.
        Top().window.hide();
        Assert.True(Host.RunUntil(() => ScreenManager.get_current_screen() is ScreenMap));
        Assert.True(Host.RunUntil(() => Top() != null, 30f));
        Assert.Equal(EGameWindow.wnd_new_location, Top().window_name);
        Assert.Equal(ETheme.egypt, ThemeManager.CurrentTheme);

        // The first Escape closes the location window and the second leaves the map for the lobby.
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.5f);
        Host.PressKey(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => ScreenManager.get_current_screen() is ScreenLobby));
        // One more frame lets the tiles refresh their lock state.
        Host.Step();
        Assert.True(Tiles()[ETheme.egypt].spriteLock == null);
    }

    [Fact]
    public void FourthAchievementOpensTheNextTheme()
    {
        BootGame();
        Player player = World.player;
        player.set_level(9);
        player.set_experience(0);

        // Eight achievements are available at level 9; the fourth is the only one that makes
        // can_open_theme true, and it moves the last theme from indiana to egypt.
        for (int i = 1; i <= 8; i++)
        {
            Assert.True(player.check_new_achievements());
            player.update_achievements_count();
            Assert.Equal(i == 4, player.can_open_theme());
            Assert.Equal(i < 4 ? ETheme.indiana : ETheme.egypt, player.get_last_theme());
        }
        // After all eight, the count reads 4 and no further achievement is reported.
        Assert.Equal(4, player.get_achievements_count());
        Assert.False(player.check_new_achievements());
    }

    [Fact]
    public void LobbyHud()
    {
        BootLobby();
        LobbyHudHandler hud = Find<LobbyHudHandler>();
        // Boot values: level 1, no experience, 2000 coins, 10 gems and no extra wild.
        Assert.Equal(new[] { "1", "0", "2000", "10" }, new[] { hud.labelLevel.text, hud.labelExpirience.text, hud.labelMoneyCount.text, hud.labelGemsCount.text });
        Assert.Equal("ico_wild_off", hud.spriteWildState.spriteName);

        World.player.update_monets(0.25f);
        World.player.update_experience(50);
        World.player.update_crystals_count(-3);
        World.player.update_extra_wild_count(1);
        // update_level is called after the experience change so the level label moves to 2; one
        // simulated second lets the HUD refresh.
        World.player.update_level();
        Host.Run(1f);
        Assert.Equal(new[] { "2", "50", "2000.25", "7" }, new[] { hud.labelLevel.text, hud.labelExpirience.text, hud.labelMoneyCount.text, hud.labelGemsCount.text });
        Assert.Equal("ico_wild_on", hud.spriteWildState.spriteName);
        // The progress bar is compared to three decimal places.
        Assert.Equal(0.5f, hud.expProgress.sliderValue, 3);

        // Each button is paired with the window at the same index; windows are closed between
        // presses so that Top() is always the window just opened.
        string[] buttons = { "on_button_buy", "on_button_gems", "on_button_shop", "on_button_settings", "on_button_help" };
        EGameWindow[] windows = { EGameWindow.wnd_add_found, EGameWindow.wnd_add_gems, EGameWindow.wnd_shop, EGameWindow.wnd_settings, EGameWindow.wnd_help };
        for (int i = 0; i < buttons.Length; i++)
        {
            hud.SendMessage(buttons[i]);
            Assert.Equal(windows[i], Top().window_name);
            CloseWindows();
        }
    }

    [Fact]
    public void LobbyLocations()
    {
        BootLobby();
        Dictionary<ETheme, LobbyLocationHandler> tiles = Tiles();
        // Before egypt is reached its tile is locked: stars hidden, picture gray, and a click
        // leaves the lobby showing.
        Assert.All(tiles[ETheme.egypt].stars, s => Assert.False(s.enabled));
        Assert.Equal(Color.gray, tiles[ETheme.egypt].spriteLocation.color);
        tiles[ETheme.egypt].SendMessage("OnClick");
        Host.Run(0.5f);
        Assert.True(ScreenManager.get_current_screen() is ScreenLobby);

        World.player.set_last_theme(ETheme.egypt);
        // A single frame is enough for the tiles to react to the new last theme.
        Host.Step();
        Assert.True(tiles[ETheme.egypt].spriteLock == null);
        Assert.All(tiles[ETheme.egypt].stars, s => Assert.True(s.enabled));
        Assert.All(tiles[ETheme.indiana].stars, s => Assert.Equal("lobby_star_ena", s.spriteName));
        // With two achievements in egypt, the reloaded lobby should light all four indiana stars
        // and two egypt stars; the dictionary is rebuilt after the reload.
        World.player.achievements_count = 2;
        ScreenManager.load_screen(EScreen.lobby);
        Host.Run(0.5f);
        tiles = Tiles();
        Assert.Equal(4, tiles[ETheme.indiana].stars.Count(s => s.spriteName == "lobby_star_ena"));
        Assert.Equal(2, tiles[ETheme.egypt].stars.Count(s => s.spriteName == "lobby_star_ena"));
        Assert.True(tiles[ETheme.egypt].spriteLock == null);

        // An unlocked tile opens the slots screen and sets the current theme.
        tiles[ETheme.egypt].SendMessage("OnClick");
        Host.Run(0.5f);
        Assert.Equal(EScreen.slots, ScreenManager.get_current_screen().GetScreenType());
        Assert.Equal(ETheme.egypt, World.player.get_current_theme());
    }

    /// <summary>
    /// Both data rows use the OK mobile build and differ only in level: level 1 must not open the
    /// promo, while level 7 does.
    /// </summary>
    [Theory]
    [InlineData(true, 1, false)]
    [InlineData(true, 7, true)]
    public void LobbyTileOpensThePromo(bool okMobile, int level, bool opens)
    {
        // StartServer returns the test server, so the promo reply can be set before boot fetches
        // it.
        StartServer().Promos = "{\"promos\":[{\"promo\":{\"name\":\"Cards\",\"url\":\"http://promo.example/cards\"}}]}";
        BootGame(w => w.use_ok_mobile = okMobile);
        Host.Run(1.2f);
        CloseWindows();
        World.player.set_level(level);

        Tiles()[ETheme.loby].SendMessage("OnClick");
        Host.Run(0.5f);
        // Top() is null when nothing opens, so it is checked before its name is read.
        Assert.Equal(opens, Top() != null && Top().window_name == EGameWindow.wnd_promo);
    }

    [Fact]
    public void LobbyButtonsAndBack()
    {
        // The banner reply and Chartboost are both enabled so that the Escape chain below reaches
        // each of them.
        StartServer().Banner = "{\"image\":\"http://promo.example/banner.png\",\"url\":\"http://promo.example/\"}";
        BootGame(w => w.m_use_chartboost = true);
        Host.Run(1.2f);
        CloseWindows();
        // Map and museum each open from a lobby button and return to the lobby on Escape.
        foreach (string button in new[] { "on_button_map", "on_button_museum" })
        {
            ScreenManager.get_current_screen().SendMessage(button);
            Host.Step();
            Assert.Equal(button == "on_button_map" ? EScreen.map_screen : EScreen.museum, ScreenManager.get_current_screen().GetScreenType());
            Host.PressKey(KeyCode.Escape);
            Host.Run(0.5f);
            Assert.True(ScreenManager.get_current_screen() is ScreenLobby);
        }
        ScreenManager.get_current_screen().SendMessage("on_button_wheel");
        Assert.Equal(EGameWindow.wnd_wheel_fortune, Top().window_name);
        Host.Run(0.5f);
        // A press followed by a release spins the wheel; the win window appears once the spin
        // ends.
        Find<FortuneWheelHandler>().SendMessage("OnPress", true);
        Find<FortuneWheelHandler>().SendMessage("OnPress", false);
        Assert.True(Host.RunUntil(() => Top().window_name == EGameWindow.wnd_win_wheel_fortune));
        Top().window.SendMessage("on_button_ok");
        Host.Run(0.5f);
        Assert.Null(Top());
        Assert.True(ScreenManager.get_current_screen() is ScreenLobby);

        // In the lobby, the first Escape shows the Chartboost interstitial and the third shows the
        // banner; only the Escape after the banner is hidden and the bonus timer is reset requests
        // quit.
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.Equal("Default", Chartboost.CBBinding.showingInterstitial);
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.5f);
        Assert.Equal(EGameWindow.wnd_banner, Top().window_name);
        Top().window.hide();
        Host.Run(0.5f);
        World.player.reset_next_bonus_time();
        Assert.False(Host.QuitRequested);
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Host.QuitRequested);
        // On quit, a bonus notification key is stored in PlayerPrefs but no wheel-of-fortune key.
        Assert.True(PlayerPrefs.HasKey("notification_bonus"));
        Assert.False(PlayerPrefs.HasKey("notification_wheel_of_fortune"));
    }

    [Fact]
    public void Museum()
    {
        BootLobby();
        // Three achievements should show the first three museum pictures, leave the fourth blank
        // and give a +15% collection bonus.
        World.player.achievements_count = 3;
        ScreenManager.get_current_screen().SendMessage("on_button_museum");
        Host.Step();
        MuseumController museum = Find<MuseumController>();

        Assert.Equal(new[] { "museum_art_01", "museum_art_02", "museum_art_03", "" },
            museum.textures.Take(4).Select(t => t.GetComponent<SlotTextureLoader>().texture_name));
        Assert.Equal("Collection bonus: +15%", museum.label_bonus.text);
        museum.SendMessage("on_lobby");
        Host.Step();
        Assert.True(ScreenManager.get_current_screen() is ScreenLobby);
    }

    [Fact]
    public void AirplaneFlight()
    {
        BootLobby();
        ScreenManager.load_screen(EScreen.map_screen);
        Host.Step();
        ScreenMap map = (ScreenMap)ScreenManager.get_current_screen();
        Transform plane = map.airplane.transform;
        Transform world = map.airplane.dragObject.target;
        int landed = 0;

        // The flight runs from point 0 to 2, with a callback that counts landings.
        map.airplane.StartFly(map.line_sprite, map.line, 0, 2, () => landed++);
        Host.Run(1f);
        // Trail counts the vertices the line sprite fills, so a positive count means part of the
        // path is drawn.
        int trail = Trail(map.line_sprite);
        Assert.True(trail > 0);
        // While the plane flies, the dragged world sits at the plane's negated x and y.
        Assert.Equal(new Vector3(-plane.localPosition.x, -plane.localPosition.y, 0f), world.localPosition);
        Assert.True(Host.RunUntil(() => landed > 0, 30f));
        // The extra second after landing checks that the callback fires only once and that the
        // plane stays on points[3].
        Host.Run(1f);

        Assert.Equal(1, landed);
        Assert.Equal(map.line.points[3], new Vector3(plane.localPosition.x, plane.localPosition.y, 0f));
        Assert.True(Trail(map.line_sprite) > trail);

        // A flight from 0 to 0 places the plane on points[0] at once and still calls back.
        map.airplane.StartFly(map.line_sprite, map.line, 0, 0, () => landed++);
        Assert.Equal(map.line.points[0], new Vector3(plane.localPosition.x, plane.localPosition.y, 0f));
        Assert.True(Host.RunUntil(() => landed == 2, 30f));
    }

    #region helpers
    /// <summary>
    /// Boots, waits 1.2 simulated seconds for the start-up windows, then closes them.
    /// </summary>
    void BootLobby()
    {
        BootGame();
        Host.Run(1.2f);
        CloseWindows();
    }

    /// <summary>
    /// Creates a fresh player of the given type by reflection, initialises it with null and waits
    /// until it reports inited; the assertion fails the test if that never happens.
    /// </summary>
    static Player Load(Type kind)
    {
        Player player = (Player)Activator.CreateInstance(kind);
        player.init(null);
        Assert.True(Host.RunUntil(() => player.isInited));
        return player;
    }

    /// <summary>
    /// Closes the windows shown before the given one.
    /// </summary>
    void WaitFor(EGameWindow window)
    {
        // The loop runs at most 20 rounds of half a second, so a window that never appears fails
        // the final assertion after ten simulated seconds; Top() is null-checked before its name
        // is read.
        for (int i = 0; i < 20 && (Top() == null || Top().window_name != window); i++)
        {
            Host.Run(0.5f);
            if (Top() != null && Top().window_name != window)
                Top().window.hide();
        }
        Assert.Equal(window, Top().window_name);
    }

    static Dictionary<ETheme, LobbyLocationHandler> Tiles()
    {
        // Keys the tiles by theme; ToDictionary throws if two tiles share a theme.
        return UnityEngine.Object.FindObjectsOfType(typeof(LobbyLocationHandler)).Cast<LobbyLocationHandler>().ToDictionary(t => t.theme);
    }

    static int Trail(UIBezierLineSprite sprite)
    {
        BetterList<Vector3> verts = new BetterList<Vector3>();
        // The UV and colour lists are filled but discarded; only the vertex count matters.
        sprite.OnFill(verts, new BetterList<Vector2>(), new BetterList<Color>());
        return verts.size;
    }
    #endregion
}
