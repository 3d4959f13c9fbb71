/*
 * Checks the game's outside services through the simulated host: main-menu commands,
 * server-supplied promos and banner, the leaderboard service, Facebook login, scores, brags and
 * social rating, and Chartboost ads. Most tests start from the Lobby helper and act through Send,
 * which delivers a message and then runs half a simulated second. They then assert on the top
 * window, the current screen, or what the host and service classes recorded, such as opened URLs,
 * posted scores and feed entries. Server replies are set on the object StartServer returns before
 * boot, because the game fetches them while starting.
 */
using System.Linq;
using Chartboost;
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
    /// <summary>
    /// Two promos: the first has a URL and an icon, the second only a name, so clicking the second
    /// must open nothing.
    /// </summary>
    const string PROMOS = "{\"promos\":[{\"promo\":{\"name\":\"Cards\",\"url\":\"http://cards.example\",\"icon\":\"http://promo.example/c.png\"}},{\"promo\":{\"name\":\"Dice\"}}]}";

    // The lobby once the first-pay offer that opens after boot is closed.
    void Lobby(System.Action<World> setup = null)
    {
        BootGame(setup);
        Host.Run(1.1f);
        CloseWindows();
    }

    void Send(Component c, string message, object arg = null)
    {
        // The half second that follows each message lets windows and screens open before the next
        // assertion.
        c.SendMessage(message, arg);
        Host.Run(0.5f);
    }

    static GameObject ScreenRoot()
    {
        return ScreenManager.get_root().gameObject;
    }

    static LobbyLocationHandler Tile(ETheme theme)
    {
        // First throws if no tile has the given theme.
        return Object.FindObjectsOfType(typeof(LobbyLocationHandler)).Cast<LobbyLocationHandler>().First(t => t.theme == theme);
    }

    FacebookManager LoggedInFacebook()
    {
        FacebookManager fb = new GameObject("Facebook").AddComponent<FacebookManager>();
        // One frame before Login lets the component start; the frame after lets the login
        // complete.
        Host.Step();
        fb.Login();
        Host.Step();
        return fb;
    }

    [Fact]
    public void MainMenu()
    {
        StartServer().Promos = PROMOS;
        Lobby();
        GameHost.Child(ScreenRoot(), "Button (promo)");
        MainMenuCommands menu = GameHost.Add<MainMenuCommands>(ScreenRoot(), "menu");
        Host.Step();
        Assert.Equal(new Vector3(246, 210, -1), GameObject.Find("wheel_timer").GetComponent<WheelOfFortuneButton>().transform.localPosition);

        Send(menu, "on_promo");
        Assert.Equal(EGameWindow.wnd_promo, Top().window_name);
        CloseWindows();
        World.player.set_level(3);
        World.player.set_experience(10.2f);
        // Level 3 begins at 400 experience (get_level_for_experience(400) gives level 3 in the
        // slot rule tests), so 10.2 more is posted as 411, rounded up as in the Leaderboard test,
        // where 10.2 gives 11.
        Send(menu, "on_score");
        Assert.Equal(411, NerdGPG.Instance().scores[NerdGPG.coinsLeaderBoard]);
        Send(menu, "on_score_ok");
        Assert.Equal(EGameWindow.wnd_rating_ok, Top().window_name);

        // Each menu command must switch to its screen; on_lobby comes last, so the loop ends back
        // in the lobby.
        foreach (var (button, screen) in new[] { ("on_play", EScreen.slots), ("on_museum", EScreen.slot_museum), ("on_map", EScreen.map_screen), ("on_lobby", EScreen.lobby) })
        {
            Send(menu, button);
            Assert.Equal(screen, ScreenManager.get_current_screen().GetScreenType());
        }
        Send(menu, "on_exit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Promo()
    {
        StartServer().Promos = PROMOS;
        Lobby();
        Send(Tile(ETheme.loby), "OnClick");

        Window_Promo window = Assert.IsType<Window_Promo>(Top().window);
        PromoItem[] items = window.grid.GetComponentsInChildren<PromoItem>();
        Assert.Equal(new[] { "Cards", "Dice" }, items.Select(i => i.labelName.text));
        // A width of 1 means the texture returned for the icon URL was applied.
        Assert.Equal(1, items[0].textureIcon.mainTexture.width);
        // Dice has no URL, so only the Cards click is recorded.
        Send(items[1], "OnClick");
        Send(items[0], "OnClick");
        Assert.Equal(new[] { "http://cards.example" }, Host.OpenedUrls);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("{}")]
    public void PromoMissingShowsNothingUntilLobbyFetchesAgain(string answer)
    {
        StartServer().Promos = answer;
        Lobby();
        Send(Tile(ETheme.loby), "OnClick");
        Assert.Null(Top());

        server.Promos = PROMOS;
        ScreenManager.load_screen(EScreen.lobby);
        Host.Run(0.5f);
        Send(Tile(ETheme.loby), "OnClick");
        Assert.Equal(EGameWindow.wnd_promo, Top().window_name);
    }

    [Fact]
    public void Banner()
    {
        StartServer().Banner = "{\"image\":\"http://promo.example/b.png\",\"url\":\"http://shop.example\"}";
        Lobby();
        // With a banner available, Escape in the lobby shows it instead of quitting.
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.5f);

        Window_Banner window = Assert.IsType<Window_Banner>(Top().window);
        Assert.Equal(1, window.bannerTexture.mainTexture.width);
        // Clicking opens the banner's URL and closes the window, so the next Escape quits.
        Send(window, "OnBannerClick");
        Assert.Equal(new[] { "http://shop.example" }, Host.OpenedUrls);
        Assert.Null(Top());
        Host.PressKey(KeyCode.Escape);
        Host.Step();
        Assert.True(Host.QuitRequested);
    }

    [Theory]
    [InlineData("{\"image\":\"http://promo.example/b.png\"}", true)]
    [InlineData("{\"url\":\"http://shop.example\"}", false)]
    [InlineData("{\"image\":\"http://promo.example/b.jpg\",\"url\":\"http://shop.example\"}", false)]
    public void BannerWithoutUrlOrImage(string answer, bool shown)
    {
        StartServer().Banner = answer;
        Lobby();
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.5f);
        Assert.Equal(!shown, Host.QuitRequested);
        if (shown)
        {
            Send(Top().window, "OnBannerClick");
            Assert.Equal(EGameWindow.wnd_banner, Top().window_name);
            Assert.Empty(Host.OpenedUrls);
        }
    }

    [Fact]
    public void Leaderboard()
    {
        Lobby(w => w.use_g_plus = true);
        // At level 1 the posted score is the experience rounded up: 10.2 gives 11.
        World.player.update_experience(10.2f);
        Send(Find<LobbyScoreButtonHandler>(), "OnClick");

        Assert.Equal(11, NerdGPG.Instance().scores[NerdGPG.coinsLeaderBoard]);
        Assert.Equal(new[] { NerdGPG.coinsLeaderBoard }, NerdGPG.Instance().shownLeaderBoards);
        // Posting the score also stores the Google Plus autologin flag as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("GPlusAutologin"));
    }

    [Fact]
    public void LeaderboardWithoutGmsOrGooglePlus()
    {
        // On the iPhone platform the score button asks for a GMS update and posts nothing.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Lobby(w => w.use_g_plus = true);
        Send(Find<LobbyScoreButtonHandler>(), "OnClick");
        Assert.Equal(EGameWindow.wnd_update_gms, Top().window_name);
        Assert.Empty(NerdGPG.Instance().scores);

        // Host.Reset starts a fresh game from the two assemblies; without use_g_plus the lobby has
        // no score button at all.
        Host.Reset(typeof(World).Assembly, typeof(GameHost).Assembly);
        Lobby();
        Assert.Null(Find<LobbyScoreButtonHandler>());
    }

    [Fact]
    public void Facebook()
    {
        Lobby();
        FacebookManager fb = LoggedInFacebook();
        Assert.True(FacebookManager.isInited && FacebookManager.hasUser);
        Assert.Equal(FB.USER_NAME, FacebookManager.me.name);

        World.player.update_experience(120f);
        // PostScore sends the 120 experience, and UpdateFriends reads it back as the user's own
        // friend entry.
        fb.PostScore();
        fb.UpdateFriends();
        Assert.Equal(120, FacebookManager.me.friends[FB.USER_ID].score);
        Window_NewAchievment.lastArtifactName = "indiana_museum_art_01";
        fb.BragNewArtifact();
        fb.BragNewLocation();
        // Feed entries are kept in posting order: the artifact brag first, then the location brag.
        Assert.EndsWith("indiana_museum_art_01.jpg", FB.feed[0]["picture"]);
        Assert.Equal("I have opened a new location: Brazil!", FB.feed[1]["description"]);

        float coins = World.player.get_monets();
        // Paying and inviting must leave the coins unchanged and start no transition.
        fb.Pay("money_2");
        fb.OnButtonInviteClick();
        Host.Step();
        Assert.Equal(coins, World.player.get_monets());
        Assert.Null(GameObject.Find("Transition"));
    }

    [Theory]
    [InlineData(150, ETheme.indiana)]
    [InlineData(5000, ETheme.egypt)]
    public void FacebookScoreAboveLocalProgressIsTaken(int score, ETheme theme)
    {
        Lobby();
        // The score is posted to Facebook before the manager exists, so it is read when the
        // manager starts: the player's total experience becomes that score, and 5000 is enough for
        // egypt while 150 stays in indiana.
        FB.Login("", null);
        WWWForm form = new WWWForm();
        form.AddField("score", score);
        FB.API("me/scores", global::Facebook.HttpMethod.POST, null, form);
        new GameObject("Facebook").AddComponent<FacebookManager>();
        Host.Step();
        Assert.Equal(score, World.player.get_total_expirience());
        Assert.Equal(theme, World.player.get_last_theme());
    }

    [Fact]
    public void FacebookWithoutLoginOrNetwork()
    {
        Lobby();
        FacebookManager fb = new GameObject("Facebook").AddComponent<FacebookManager>();
        Host.Step();
        // Without Login, the artifact brag asks to connect and posts nothing.
        fb.BragNewArtifact();
        Host.Run(0.5f);
        Assert.Equal(EGameWindow.wnd_facebook_connect, Top().window_name);
        Assert.Empty(FB.feed);
        CloseWindows();
        ScreenManager.load_screen(EScreen.map_screen);
        // The location brag is tried right after switching to the map and opens no window.
        fb.BragNewLocation();
        Host.Run(0.5f);
        Assert.Null(Top());
        // With no reachability, OpenRating shows the connection error window.
        Application.internetReachability = NetworkReachability.NotReachable;
        fb.OpenRating();
        Host.Run(0.5f);
        Assert.Equal(EGameWindow.wnd_connection_error, Top().window_name);
    }

    [Fact]
    public void SocialRating()
    {
        StartServer();
        Lobby();
        FacebookManager fb = LoggedInFacebook();
        ServerHandler.social_id = FB.USER_ID;
        // Two states are stored on the server, the user's own with 50 experience and another id
        // with 900; the short run lets both sends finish.
        ServerHandler.Send(new PacketSetState(FB.USER_ID, "{\"name\":\"Me\",\"total_experience\":50}"), null);
        ServerHandler.Send(new PacketSetState("ann", "{\"name\":\"Ann\",\"total_experience\":900}"), null);
        Host.Run(0.2f);

        fb.OpenRating();
        Host.Run(0.5f);
        SocialRatingWindow window = Top().window.GetComponent<SocialRatingWindow>();
        // The friends tab opens first and lists only the user; the overall label gives place 2
        // because the other player has more experience.
        Assert.Equal(new[] { "1 Me 50" }, Rows(window));
        Assert.Equal("Overall: place 2", window.labelOverall.text);
        Send(window, "OnOverallClick");
        Assert.Equal(new[] { "1 Ann 900", "2 Me 50" }, Rows(window));
        Send(window, "OnFriendsClick");
        Assert.Equal(new[] { "1 Me 50" }, Rows(window));

        // The tab is switched before the friends reply arrives.
        Top().window.hide();
        Host.Run(0.5f);
        fb.OpenRating();
        Host.Step();
        window = Top().window.GetComponent<SocialRatingWindow>();
        Send(window, "OnOverallClick");
        // The late friends reply must not replace the overall rows.
        Assert.Equal(new[] { "1 Ann 900", "2 Me 50" }, Rows(window));
    }

    static string[] Rows(SocialRatingWindow window)
    {
        // Each row is joined as place, name and score, separated by spaces.
        return window.ratingGrid.GetComponentsInChildren<UIRatingUser>().Select(r => r.labelPlace.text + " " + r.labelName.text + " " + r.labelScore.text).ToArray();
    }

    [Fact]
    public void SocialRatingWithoutServer()
    {
        Lobby();
        // Without StartServer there is no rating data: no rows, and the user ranks first among
        // friends.
        LoggedInFacebook().OpenRating();
        Host.Run(0.5f);
        SocialRatingWindow window = Top().window.GetComponent<SocialRatingWindow>();
        Assert.Empty(Rows(window));
        Assert.Equal("Friends: place 1", window.labelFriends.text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Ads(bool chartboost)
    {
        World world = BootGame(w => w.m_use_chartboost = chartboost);
        // The Default interstitial is cached at boot only when Chartboost is enabled, and pause
        // reaches it only then; deactivating the World clears the cache in both cases.
        Assert.Equal(chartboost, CBBinding.hasCachedInterstitial("Default"));
        world.SendMessage("OnApplicationPause", true);
        Assert.Equal(chartboost, CBBinding.paused);
        world.gameObject.SetActive(false);
        Assert.False(CBBinding.hasCachedInterstitial("Default"));
    }
}
