/*
 * Drives the slot screen through whole spins and checks the player state, UI and windows each spin
 * produces. Tests advance game time with Host.Run, Host.Step or Host.RunUntil between actions.
 * They watch a spin through the static UISlotController and UIBaraban events, attaching handlers
 * that record what happened. The helpers at the end build on the base class: one opens a bare slot
 * screen and another repeats SpinOnce until a predicate holds. UnityEngine.Random is global state,
 * so seeding it in Rolls or BonusGame fixes the outcomes that follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Random = UnityEngine.Random;

public class SpinTests : GameTest
{
    /// <summary>
    /// Booting must give an inited player with the starting coins and the indiana theme, and the
    /// named object looked up must exist; about 1.2 seconds of frames later the first-pay window
    /// must be current.
    /// </summary>
    [Fact]
    public void Boot()
    {
        BootGame();

        Assert.True(World.player.isInited);
        Assert.Equal(GameData.start_coins, World.player.get_monets());
        Assert.Equal(ETheme.indiana, ThemeManager.CurrentTheme);
        Assert.NotNull(GameObject.Find("OpenIAB"));
        Host.Run(1.2f);
        Assert.Equal(EGameWindow.wnd_first_pay, WindowManager.current_window.window_name);
    }

    /// <summary>
    /// One spin must stop reels 0 to 4 in order and lock the bet button while spinning, then unlock
    /// it. It takes the total bet from coins and adds line winnings, adds the bet to experience,
    /// and saves the new coin count.
    /// </summary>
    [Fact]
    public void Spin()
    {
        OpenSlots();
        // The total bet is the per-line bet times the line count; e.g. 0.1 on 10 lines costs 1
        // coin and adds 1 experience.
        float coins = World.player.get_monets(), xp = World.player.get_experience();
        float bet = World.player.get_last_bet() * World.player.get_last_bet_lines();
        List<int> stops = new List<int>();
        BoxCollider betButton = Find<BetCountManager>().GetComponent<BoxCollider>();
        // Recording each reel id as it stops checks the stop order as well as the count.
        UIBaraban.OnBarababanStop += reel => stops.Add(reel.id);
        bool locked = false;
        // Captures the bet button state at the moment the spin event fires; the later assertion
        // needs it disabled then and enabled again after the spin.
        UISlotController.OnSpinEvent += () => locked = !betButton.enabled;

        SpinResult result = SpinOnce();

        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, stops);
        Assert.True(locked && betButton.enabled);
        // Expected coins are the starting coins minus the bet plus the sum of won-line scores. The
        // comparison uses 3 decimal places because the values are floats.
        Assert.Equal(coins - bet + result.GetWonLines().Sum(l => l.score), World.player.get_monets(), 3);
        Assert.Equal(xp + bet, World.player.get_experience(), 3);
        // Parses the saved state from PlayerPrefs under PlayerMobile.STATE_KEY as JSON, so the
        // spin must have persisted monets, not only changed them in memory.
        Assert.Equal(World.player.get_monets(), new OnePF.JSON(PlayerPrefs.GetString(PlayerMobile.STATE_KEY)).ToFloat("monets"), 3);
        Assert.False(UISlotController.isPlaying);
    }

    /// <summary>
    /// The first click starts a spin and relabels the button STOP; the second stops the reels
    /// early. After the stop event every reel must show the marks in
    /// UISlotController.stateBarabans, and the label returns to SPIN.
    /// </summary>
    [Fact]
    public void Stop()
    {
        UISlotController slot = Slots();
        UISpinButton button = Find<UISpinButton>();
        bool stopped = false;
        UISlotController.OnStopEvent += () => stopped = true;
        button.SendMessage("OnClick");
        // 0.2 seconds lets the spin get under way, so the second click hits the STOP state.
        Host.Run(0.2f);
        Assert.Equal("STOP", button.labelSpin.text);

        button.SendMessage("OnClick");

        // RunUntil returns false if the stop event has not fired within one second, which fails
        // the test.
        Assert.True(Host.RunUntil(() => stopped, 1f));
        foreach (UIBaraban reel in slot.barabans)
        {
            List<MarkInfo> state = UISlotController.stateBarabans[reel.id];
            // The visible column, top to bottom, must equal state entries 3, 2 and 1, the reverse
            // of list order.
            Assert.Equal(new[] { state[3].id, state[2].id, state[1].id }, Visible(reel));
        }
        Assert.Equal("SPIN", button.labelSpin.text);
    }

    /// <summary>
    /// With 0.5 coins, starting auto-spin must cancel at once: the cancel event fires, auto mode
    /// and play stay off and no coins are taken. Half a second later wnd_add_found is on top.
    /// </summary>
    [Fact]
    public void NotEnoughCoins()
    {
        Slots();
        // update_monets takes a delta, so adding 0.5 minus the balance sets it to exactly 0.5;
        // e.g. 100 coins gets -99.5.
        World.player.update_monets(0.5f - World.player.get_monets());
        bool cancelled = false;
        UISlotController.OnSpinCancelEvent += () => cancelled = true;

        Find<UIAutoSpinButton>().SendMessage("OnClick");

        Assert.True(cancelled);
        Assert.False(UIAutoSpinButton.AutoMode);
        Assert.False(UISlotController.isPlaying);
        Assert.Equal(0.5f, World.player.get_monets());
        Host.Run(0.5f);
        Assert.Equal(EGameWindow.wnd_add_found, Top().window_name);
    }

    /// <summary>
    /// Holding spin for 1.1 seconds turns on auto mode, lowers the spin label and shows the auto
    /// label. Spins repeat, pause while a level-up window is open and resume when it closes. A
    /// short press stops them between spins and restores the bet collider and the label.
    /// </summary>
    [Fact]
    public void AutoSpin()
    {
        Slots();
        SpinButtonManager button = Find<SpinButtonManager>();
        UISpinButtonLocker bet = Find<BetCountManager>().GetComponent<UISpinButtonLocker>();
        // With lock_on_auto_spins set, the bet collider stays disabled for the whole auto run,
        // which the later checks rely on.
        bet.lock_on_auto_spins = true;
        int spins = 0;
        UISlotController.OnSpinEvent += () => spins++;

        // OnPress true, then false after 1.1 seconds, makes a long press; the quick
        // press-and-release later is what switches auto mode off.
        button.SendMessage("OnPress", true);
        Host.Run(1.1f);
        button.SendMessage("OnPress", false);
        Assert.True(UIAutoSpinButton.AutoMode);
        Assert.Equal(-14f, button.labelSpin.transform.localPosition.y);
        Assert.Equal(1f, button.labelAuto.alpha);
        Assert.True(Host.RunUntil(() => spins == 3, 10f));

        // A level-up window pauses auto-spin until it closes.
        World.player.update_experience(GameData.experience_for_levelup(1) - World.player.get_experience() - 0.5f);
        // Experience was put 0.5 below the level-1 threshold, so a spin whose bet adds 0.5 or more
        // crosses it and opens a window.
        Assert.True(Host.RunUntil(() => Top() != null, 10f));
        int paused = spins;
        // Three idle seconds with the window open must add no spins.
        Host.Run(3f);
        Assert.Equal(paused, spins);
        Top().window.hide();
        // Hiding the window must let exactly one more spin start within two seconds.
        Assert.True(Host.RunUntil(() => spins == paused + 1, 2f));

        // Stopped between two spins.
        Assert.True(Host.RunUntil(() => !UISlotController.isPlaying, 10f));
        // Between spins the collider is still disabled because auto mode is on; after the quick
        // press it must be enabled again.
        Assert.False(bet._collider.enabled);
        button.SendMessage("OnPress", true);
        button.SendMessage("OnPress", false);
        // Six seconds with no new spin shows auto mode has stopped rather than paused.
        Host.Run(6f);
        Assert.Equal(paused + 1, spins);
        Assert.True(bet._collider.enabled);
        Assert.False(UIAutoSpinButton.AutoMode);
        Assert.Equal(0f, button.labelSpin.transform.localPosition.y);
    }

    /// <summary>
    /// The first bet step goes to 0.2 with a total of 2 over ten lines, and max gives 1 and 10. One
    /// more step wraps back to the level-1 minimum, 0.1 with a total of 1.
    /// </summary>
    [Fact]
    public void Bet()
    {
        Slots();
        BetCountManager bet = Find<BetCountManager>();

        bet.SendMessage("on_button_bet");
        Assert.Equal(0.2f, World.player.get_last_bet());
        Assert.Equal(new[] { "0.2", "2" }, new[] { bet.labelBet.text, bet.labelBetTotal.text });
        bet.SendMessage("on_button_bet_max");
        Assert.Equal(new[] { "1", "10" }, new[] { bet.labelBet.text, bet.labelBetTotal.text });
        bet.SendMessage("on_button_bet");
        Assert.Equal(GameData.min_bet(1), World.player.get_last_bet());
        Assert.Equal(new[] { "0.1", "1" }, new[] { bet.labelBet.text, bet.labelBetTotal.text });
    }

    /// <summary>
    /// The first line press leaves one line and no Line_02 object. The next shows Line_02 with a
    /// seven-point renderer, and max shows ten lines up to Line_10 with no Line_11.
    /// </summary>
    [Fact]
    public void Lines()
    {
        Slots();
        LinesCountManager lines = Find<LinesCountManager>();

        lines.SendMessage("on_button_lines");
        Assert.Equal(1, World.player.get_last_bet_lines());
        Assert.Equal("1/10", lines.labelLinesCount.text);
        Assert.Null(GameObject.Find("Line_02"));
        lines.SendMessage("on_button_lines");
        Assert.Equal("2/10", lines.labelLinesCount.text);
        Assert.Equal(7, GameObject.Find("Line_02").GetComponent<UILineRenderer>().points.Length);
        lines.SendMessage("on_button_lines_max");
        Assert.Equal("10/10", lines.labelLinesCount.text);
        Assert.NotNull(GameObject.Find("Line_10"));
        Assert.Null(GameObject.Find("Line_11"));
    }

    /// <summary>
    /// After a spin with two or more won lines, the score labels must show each line's score with
    /// at most two decimals. Changing the bet must clear them.
    /// </summary>
    [Fact]
    public void WonLines()
    {
        Slots();
        SpinResult result = SpinUntil(r => r.GetWonLines().Count >= 2);
        List<string> expected = result.GetWonLines().Select(l => string.Format("{0:0.##}", l.score)).ToList();
        // The label sequence starts over after the last line, so the first score must appear once
        // more within the sampled time.
        expected.Add(expected[0]);

        // Samples 1.5 seconds per expected label, less one; e.g. two won lines give three expected
        // labels and 3.5 seconds.
        Assert.Equal(expected, ScoreLabels(1.5f * expected.Count - 1f));
        Find<BetCountManager>().SendMessage("on_button_bet");
        Host.Run(1.1f);
        // No score label may appear in the three seconds after the bet change.
        Assert.Empty(ScoreLabels(3f));
    }

    /// <summary>
    /// The expected coin change is a multiple of the won amount. 15 after four wins equals the win
    /// doubled four times less the win already credited, and -1 means a loss gives back the win.
    /// The button is disabled when the game ends.
    /// </summary>
    [Theory]
    [InlineData("WWWW", 15)]
    [InlineData("WWL", -1)]
    public void DoubleOrNothing(string rolls, int change)
    {
        Slots();
        float won = Won(SpinUntil(r => r.GetWonLines().Count > 0));
        float coins = World.player.get_monets();
        WinDoubleManager game = Find<WinDoubleManager>();
        int seed = 1;
        // Searches seeds from 1 for one whose rolls match the case. Rolls leaves Random reseeded
        // with that seed, so the game's rolls below draw from the same sequence.
        while (Rolls(seed) != rolls)
            seed++;

        foreach (char roll in rolls)
        {
            Assert.True(game._collider.enabled);
            game.SendMessage("OnClick");
            // 0.6 seconds per click lets each roll resolve before the collider is checked again.
            Host.Run(0.6f);
        }

        Assert.Equal(coins + change * won, World.player.get_monets(), 3);
        Assert.False(game._collider.enabled);
    }

    [Fact]
    public void FreeSpins()
    {
        Slots();
        // Extra scatters are raised by 50 while searching for a three-scatter spin and lowered by
        // 50 afterwards, so the later spins use the normal count.
        World.player.update_extra_scatter_count(50);
        SpinResult result = SpinUntil(r => Marks(r, EExtraMarkType.scatter) >= 3);
        int free = World.player.get_free_spins_count();
        // The award must equal GameData.free_spins_count for the number of scatters on that
        // result.
        Assert.Equal(GameData.free_spins_count(Marks(result, EExtraMarkType.scatter)), free);
        Host.Run(0.6f);
        UIFreeSpinManager panel = Find<UIFreeSpinManager>();
        Assert.Equal("free: " + free, panel.labelFreeSpins.text);
        Assert.Equal(panel.show_position, panel.panelFreeSpin.localPosition);
        Assert.Contains(EGameWindow.wnd_free_spin_animation, CloseWindows());
        World.player.update_extra_scatter_count(-50);

        // Spins repeat until one wins. During free spins, coins must rise by three times the line
        // winnings with no bet taken. Each spin uses one free spin, and its scatters can add more.
        for (float won = 0f; won == 0f; CloseWindows())
        {
            float coins = World.player.get_monets();
            free = World.player.get_free_spins_count();
            result = SpinOnce();
            won = Won(result);
            Assert.Equal(coins + 3 * won, World.player.get_monets(), 3);
            Assert.Equal(free - 1 + GameData.free_spins_count(Marks(result, EExtraMarkType.scatter)), World.player.get_free_spins_count());
        }
    }

    /// <summary>
    /// Seeded auto-spin with 50 extra bonuses runs until a bonus window appears. Seed 1 gives the
    /// box game, which keeps auto mode on. Seed 3 gives match3, played for ten moves, which must
    /// credit coins and show the coins, scatters and wilds gained.
    /// </summary>
    [Theory]
    [InlineData(1, EGameWindow.wnd_bonus_game_box, "coin_game")]
    [InlineData(3, EGameWindow.wnd_bonus_game, "match3")]
    public void BonusGame(int seed, EGameWindow game, string screen)
    {
        Slots();
        Random.seed = seed;
        World.player.update_extra_bonus_count(50);
        Find<UIAutoSpinButton>().SendMessage("OnClick");
        EGameWindow[] games = { EGameWindow.wnd_bonus_game, EGameWindow.wnd_bonus_game_box };
        WindowData other = null;

        // Auto-spin runs on; the other windows are closed as a player would.
        Assert.True(Host.RunUntil(() =>
        {
            // Keeping the hidden window in other stops the same window from being hidden again
            // while it closes.
            if (Top() != null && Top() != other && !games.Contains(Top().window_name))
                (other = Top()).window.hide();
            return Top() != null && games.Contains(Top().window_name);
        }, 300f));
        Assert.Equal(game, Top().window_name);
        Assert.Equal(game == EGameWindow.wnd_bonus_game_box, UIAutoSpinButton.AutoMode);
        Top().window.SendMessage("on_button_start");
        Assert.True(Host.RunUntil(() => ScreenManager.get_current_screen_object().name == screen, 2f));
        if (game == EGameWindow.wnd_bonus_game_box)
            return;

        // The match3 game: ten moves that make lines, then the window shows what was credited.
        Host.Run(0.5f);
        float coins = World.player.get_monets();
        int scatter = World.player.get_extra_scatter_count(), wild = World.player.get_extra_wild_count();
        // The move label must count down from 9 to 0 as each of the ten moves is made.
        for (int moves = 9; moves >= 0; moves--)
        {
            Assert.True(Match3Move());
            Assert.Equal(moves.ToString(), Find<ScreenMatch3>().labelMoves.text);
        }
        Host.Run(0.5f);
        Window_Math3Won won = Assert.IsType<Window_Math3Won>(Top().window);
        Assert.True(World.player.get_monets() > coins);
        // The expected text builds the coin difference with default float formatting, the same way
        // the label text is compared.
        Assert.Equal("You got " + (World.player.get_monets() - coins) + " coins!", won.labelCoins.text);
        Assert.Equal("+" + (World.player.get_extra_scatter_count() - scatter), won.labelScatter.text);
        Assert.Equal("+" + (World.player.get_extra_wild_count() - wild), won.labelWild.text);
    }

    /// <summary>
    /// Up to 100 spins, each checked: wnd_big_win must show exactly when the win is at least 17 and
    /// under 50 times the total bet. wnd_mega_win must show exactly at 50 times or more. The test
    /// passes only once both have been seen.
    /// </summary>
    [Fact]
    public void BigAndMegaWin()
    {
        Slots();
        float win = 0f, bet = World.player.get_last_bet() * World.player.get_last_bet_lines();
        UISlotController.OnWinEvent += w => win = w.coins;
        bool big = false, mega = false;

        for (int i = 0; i < 100 && !(big && mega); i++)
        {
            // Set before each spin so every spin starts from the same boost counter.
            World.player.set_boost_counter(60);
            SpinOnce();
            List<EGameWindow> shown = CloseWindows();
            // E.g. a total bet of 1 and a win of 20 gives a ratio of 20, so only the big-win
            // window may appear.
            Assert.Equal(win / bet >= 17 && win / bet < 50, shown.Contains(EGameWindow.wnd_big_win));
            Assert.Equal(win / bet >= 50, shown.Contains(EGameWindow.wnd_mega_win));
            big |= shown.Contains(EGameWindow.wnd_big_win);
            mega |= shown.Contains(EGameWindow.wnd_mega_win);
        }
        Assert.True(big && mega);
    }

    /// <summary>
    /// Starting one experience short of level 5, a spin must reach level 5 with experience reset to
    /// zero. Bet and lines must jump to the level-5 maximums and coins end whole. The level-up
    /// window must come before rate-us.
    /// </summary>
    [Fact]
    public void LevelUp()
    {
        Slots();
        World.player.set_level(4);
        World.player.update_experience(GameData.experience_for_levelup(4) - 1f);
        // A total bet of 40 adds far more than the one missing experience point, so one spin must
        // level up.
        Assert.Equal(40f, World.player.get_last_bet() * World.player.get_last_bet_lines());

        SpinOnce();

        Assert.Equal(5, World.player.get_level());
        Assert.Equal(0f, World.player.get_experience());
        Assert.Equal(GameData.max_bet(5), World.player.get_last_bet());
        Assert.Equal(GameData.max_lines(5), World.player.get_last_bet_lines());
        // Coins equal their ceiling, so the balance after the level-up is a whole number.
        Assert.Equal(Mathf.Ceil(World.player.get_monets()), World.player.get_monets());
        Assert.Equal(new[] { EGameWindow.wnd_level_up, EGameWindow.wnd_rate_us }, CloseWindows().Take(2));
    }

    /// <summary>
    /// Two extra wilds light the HUD icon, and each spin uses one, putting a wild on reels 1 to 3.
    /// The spin that uses the last one also opens wnd_extra_pack and turns the icon off.
    /// </summary>
    [Fact]
    public void ExtraMarks()
    {
        UISlotController slot = Slots();
        LobbyHudHandler hud = slot.transform.parent.GetComponentInChildren<LobbyHudHandler>();
        World.player.update_extra_wild_count(2);
        Assert.Equal("ico_wild_on", hud.spriteWildState.spriteName);

        SpinOnce();
        foreach (int reel in new[] { 1, 2, 3 })
            Assert.Contains(UISlotController.stateBarabans[reel], m => m.markType == EExtraMarkType.wild);
        Assert.Equal(1, World.player.get_extra_wild_count());
        Assert.DoesNotContain(EGameWindow.wnd_extra_pack, CloseWindows());
        SpinOnce();

        Assert.Equal(0, World.player.get_extra_wild_count());
        Assert.Contains(EGameWindow.wnd_extra_pack, CloseWindows());
        Assert.Equal("ico_wild_off", hud.spriteWildState.spriteName);
    }

    /// <summary>
    /// A puzzle mark opens wnd_add_game_mark with the puzzle sprite, sets the item's progress to 1
    /// / 5 and slides the game panel from x 540 to 740. The next spin must add a tenth of the total
    /// bet to the item's gameSum.
    /// </summary>
    [Fact]
    public void GameMarks()
    {
        Slots();
        UIGamePanelItem item = Find<UIGamePanelItem>();
        SpinUntil(r => Marks(r, EExtraMarkType.puzzle) > 0);

        Assert.True(Host.RunUntil(() => Top() != null && Top().window_name == EGameWindow.wnd_add_game_mark, 3f));
        Assert.True(Host.RunUntil(() => Top().window.GetComponentsInChildren<UISprite>().Any(s => s.spriteName == "puzzle"), 1f));
        Assert.True(Host.RunUntil(() => item.labelProgress.text == "1 / 5", 2f));
        Assert.Equal(540f, UIGamePanelHandler.instance.panel.localPosition.x);
        Host.Run(1.5f);
        Assert.Equal(740f, UIGamePanelHandler.instance.panel.localPosition.x);
        CloseWindows();
        // gameSum is non-public, so it is read by reflection on the instance.
        FieldInfo sum = typeof(UIGamePanelItem).GetField("gameSum", BindingFlags.Instance | BindingFlags.NonPublic);
        float before = (float)sum.GetValue(item);

        SpinOnce();

        Assert.Equal(before + 0.1f * World.player.get_last_bet() * World.player.get_last_bet_lines(), (float)sum.GetValue(item), 4);
    }

    /// <summary>
    /// Runs a TestSlotMachine for one frame with Utils.debug on. Standard error must then hold a
    /// summary of 2000 spins with a nonzero win count.
    /// </summary>
    [Fact]
    public void SlotSimulation()
    {
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        // Standard error goes to a StringWriter and is restored in finally, so a failure cannot
        // leave later tests writing into this log.
        Console.SetError(log);
        try
        {
            Utils.debug = true;
            new GameObject("simulation").AddComponent<TestSlotMachine>();
            Host.Step();
        }
        finally
        {
            Console.SetError(error);
        }
        // win_count = [1-9] requires the count to start with a nonzero digit.
        Assert.Matches(@"total win = [\d.]+/ from  = 2000 free spins count = \d+ bonus_count = \d+ win_count = [1-9]", log.ToString());
    }

    /// <summary>
    /// TweenMark pulses a mark's scale from a base of 2. At 0.25 seconds x must be between 2.3 and
    /// 2.4, and by 0.55 seconds the component is gone and the scale is back to the base.
    /// </summary>
    [Fact]
    public void WinPulse()
    {
        GameObject mark = new GameObject("mark");
        TweenMark.Begin(mark, new Vector3(2f, 2f, 1f));

        Host.Run(0.25f);
        Assert.InRange(mark.transform.localScale.x, 2.3f, 2.4f);
        Host.Run(0.3f);
        Assert.Null(mark.GetComponent<TweenMark>());
        Assert.Equal(new Vector3(2f, 2f, 1f), mark.transform.localScale);
    }

    #region helpers
    /// <summary>
    /// Opens the slot screen and closes any windows that come with it, so a test starts with
    /// nothing on top.
    /// </summary>
    UISlotController Slots()
    {
        UISlotController slot = OpenSlots();
        CloseWindows();
        return slot;
    }

    /// <summary>
    /// Runs at most 100 spins, closing windows between tries so each spin starts unblocked. The
    /// matching spin's windows stay open for the caller, and no match throws.
    /// </summary>
    SpinResult SpinUntil(Func<SpinResult, bool> done)
    {
        for (int i = 0; i < 100; i++)
        {
            SpinResult result = SpinOnce();
            if (done(result))
                return result;
            CloseWindows();
        }
        throw new Exception("no such spin in 100");
    }

    /// <summary>
    /// Zero when CheckExtraMark has no entry for the type.
    /// </summary>
    static int Marks(SpinResult result, EExtraMarkType type)
    {
        Dictionary<EExtraMarkType, int> marks = result.CheckExtraMark();
        return marks.ContainsKey(type) ? marks[type] : 0;
    }

    static float Won(SpinResult result)
    {
        return result.GetWonLines().Sum(l => l.score);
    }

    /// <summary>
    /// The marks shown in the reel's window, top to bottom.
    /// </summary>
    static int[] Visible(UIBaraban reel)
    {
        // A sprite counts as visible when its centre is within half the reel's visible height of
        // the reel's origin; sorting by descending y gives top to bottom.
        return reel.GetComponentsInChildren<UIBarabanSprite>().Where(s => Mathf.Abs(s.transform.localPosition.y) < reel.visible_size.y / 2)
            .OrderByDescending(s => s.transform.localPosition.y).Select(s => s.markInfo.id).ToArray();
    }

    /// <summary>
    /// The double-or-nothing rolls (W: win, L: loss) the seed gives, up to the first loss or 4.
    /// </summary>
    static string Rolls(int seed)
    {
        // Seeds Random, draws the rolls, then reseeds so the caller's next draws repeat the same
        // sequence.
        Random.seed = seed;
        string rolls = string.Empty;
        while (rolls.Length < 4 && !rolls.EndsWith("L"))
            rolls += Random.Range(0, 100) < 44 ? "W" : "L";
        Random.seed = seed;
        return rolls;
    }

    /// <summary>
    /// The texts of the won-line score labels that appear while the frames run.
    /// </summary>
    static List<string> ScoreLabels(float seconds)
    {
        List<UILabel> seen = new List<UILabel>();
        // Steps a 30th of a second per frame and collects each distinct WON_LABEL object by
        // reference. A label reused for several scores is counted once, and its text is read only
        // at the end.
        for (float t = 0f; t < seconds; t += 1f / 30f)
        {
            foreach (UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)))
                if (label.name == "WON_LABEL" && !seen.Contains(label))
                    seen.Add(label);
            Host.Step();
        }
        return seen.Select(l => l.text).ToList();
    }
    #endregion
}
