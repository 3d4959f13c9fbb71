/*
 * Drives the game's economy features through the stubbed engine: the coin-drop bonus game and its
 * risk round, the match-3 board, the fortune wheel, the timed bonus, the coin shop and the price
 * catalogue with its purchases. Each test boots the game, usually to a lobby with its start-up
 * windows closed, then sends the messages the UI would send (OnClick, button handlers, trigger
 * events) and advances frames with Host.Step, Run or RunUntil before checking balances, the top
 * window and label texts. The helpers at the end share this flow: StartCoinGame opens the bonus
 * box and waits for the coin screen, Drop plays one coin into a chosen prize slot, and SpinWheel
 * presses, drags and releases the wheel. Balances are checked as offsets from GameData.start_coins
 * and start_crystals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
    /// <summary>
    /// Plays two coin rounds and takes the win: the win is the product of the two prizes, read from
    /// their labels before each drop. Taking it credits that amount and shows the animated popup;
    /// at that point some nails have their colliders enabled and some disabled, and the popup's
    /// button leads back to the slots screen.
    /// </summary>
    [Fact]
    public void CoinDropGame()
    {
        MiniGameDropCoinHandler game = StartCoinGame();
        int drops = 0;
        // The event is static, so this counter sees every coin that fires OnDropCoin; two drops
        // must give exactly 2.
        DropCoinHandler.OnDropCoin += coin => drops++;
        // Drop returns the value shown before the coin falls, so a first prize of 5 and a second
        // of x3 give 15, which must also be the risk window's label.
        int win = Drop(game, 0, 0) * Drop(game, 1, 1);

        Assert.Equal(2, drops);
        Assert.Equal(EGameWindow.wnd_coingame_risk, Top().window_name);
        Assert.Equal(win.ToString(), game.labelWin.text);
        // Taking the win closes the risk window; half a second of frames lets the coins be
        // credited and the popup appear before they are checked.
        Top().window.SendMessage("on_button_take");
        Host.Run(0.5f);
        Assert.Equal(GameData.start_coins + win, World.player.get_monets());
        Assert.Equal(EGameWindow.wnd_anim_popup, Top().window_name);
        Assert.Contains(GetEnabledNails(), n => n);
        Assert.Contains(GetEnabledNails(), n => !n);
        Top().window.SendMessage("OnButtonClick");
        // The result of RunUntil is asserted, so the test fails if the slots screen never loads.
        Assert.True(Host.RunUntil(() => ScreenManager.get_current_screen().GetScreenType() == EScreen.slots));
    }

    /// <summary>
    /// Risks the two-round win on a third coin. The board then shows exactly three filled prize
    /// labels, never two filled side by side, and the coin goes into the first filled slot (hit) or
    /// the first empty one (miss). A hit pays win times that prize; a miss pays nothing, shows the
    /// skull animation and, once that is hidden, the loss window.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CoinDropRiskRound(bool hitPrize)
    {
        MiniGameDropCoinHandler game = StartCoinGame();
        int win = Drop(game, 0, 0) * Drop(game, 1, 1);
        Top().window.SendMessage("on_button_risk");
        Host.Run(0.5f);

        string[] labels = game.prizes.Select(p => p.labelPrize.text).ToArray();
        Assert.Equal(3, labels.Count(l => l != ""));
        // With labels x2, "", x3, "", x4 this passes, while x2 next to x3 would fail.
        for (int i = 1; i < labels.Length; i++)
            Assert.False(labels[i - 1] != "" && labels[i] != "");
        // FindIndex takes the first slot whose filled state equals hitPrize; an empty label reads
        // as 0 in Drop, so a miss returns 0.
        int win3 = Drop(game, 2, Array.FindIndex(labels, l => (l != "") == hitPrize));

        if (hitPrize)
        {
            // For example, a win of 15 and a third prize of x4 add 60 to the starting coins.
            Assert.Equal(GameData.start_coins + win * win3, World.player.get_monets());
            Assert.Equal(EGameWindow.wnd_anim_popup, Top().window_name);
        }
        else
        {
            // The balance is back at the start, so the first two rounds' win was never credited.
            Assert.Equal(GameData.start_coins, World.player.get_monets());
            Assert.Equal(EGameWindow.wnd_skull_anim_loose, Top().window_name);
            // Hiding the skull animation window brings up the loss window after half a second of
            // frames.
            Top().window.hide();
            Host.Run(0.5f);
            Assert.Equal(EGameWindow.wnd_coingame_loose, Top().window_name);
        }
    }

    /// <summary>
    /// Pins the first-round prize values for two bets: a bet of 0.1 on 10 lines gives the distinct
    /// values 1, 2, 3 and 5, and a bet of 10 on 20 lines gives 4, 8, 10, 13 and 20. First-round
    /// labels have no x prefix, so int.Parse reads them as they are, and the progress label starts
    /// at 1.
    /// </summary>
    [Theory]
    [InlineData(0.1f, 10, "1 2 3 5")]
    [InlineData(10f, 20, "4 8 10 13 20")]
    public void CoinDropFirstRoundSharesTheTotalBet(float bet, int lines, string prizes)
    {
        // The bet must be set before StartCoinGame; because World.player is no longer null,
        // StartCoinGame skips its own boot and keeps these values.
        BootLobby();
        World.player.set_last_bet(bet);
        World.player.set_last_bet_lines(lines);
        MiniGameDropCoinHandler game = StartCoinGame();

        // Distinct and OrderBy make the check ignore repeated values and slot order.
        IEnumerable<int> values = game.prizes.Select(p => int.Parse(p.labelPrize.text)).Distinct().OrderBy(v => v);
        Assert.Equal(prizes, string.Join(" ", values));
        Assert.Equal("1", game.labelProgress.text);
    }

    /// <summary>
    /// Rebuilds the 6×6 board so that it holds no line. A swap that makes no line must be undone
    /// and cost no move, while a swap on the bottom row that makes a line must cost one of the 10
    /// moves and pay 6 times the total bet through its cascade.
    /// </summary>
    [Fact]
    public void Match3SwapWithoutLineIsUndoneAndFallingTilesCascade()
    {
        BootLobby();
        ScreenManager.load_screen(EScreen.match3);
        Host.Run(0.5f);
        ScreenMatch3 match3 = Find<ScreenMatch3>();
        UISprite[,] board = Match3Board();
        // No line: three tiles in turn along rows and columns; swapping (2,5) and (3,5) lines up
        // mark_01, and the mark_02 of (2,4) falls into a second line with (3,5) and (4,5).
        string[] filler = { "mark_03", "scatter", "wild" };
        // The board is indexed [column, row], with i running over column i % 6 and row i / 6; the
        // filler index (column + 2·row) % 3 rotates the three kinds along a row and shifts them by
        // two down a column, so row 0 reads mark_03, scatter, wild, mark_03… and row 1 starts with
        // wild, and no three alike ever meet.
        for (int i = 0; i < 36; i++)
            board[i % 6, i / 6].spriteName = filler[(i % 6 + 2 * (i / 6)) % 3];
        board[2, 4].spriteName = "mark_02";
        // Only columns 0 to 4 of row 5 are overwritten; (5,5) keeps its filler mark_03, so after
        // the swap the second line is exactly mark_02 at columns 2, 3 and 4.
        string[] bottom = { "mark_01", "mark_01", "mark_02", "mark_01", "mark_02" };
        for (int x = 0; x < bottom.Length; x++)
            board[x, 5].spriteName = bottom[x];
        // A snapshot of the board, compared after the rejected swap.
        string tiles = Match3Tiles();

        // (5,0) is wild and (5,1) is scatter; swapping these vertical neighbours makes no line, so
        // the board must come back unchanged and the move label must stay at 10.
        board[5, 0].SendMessage("OnClick");
        board[5, 1].SendMessage("OnClick");
        Assert.Equal(tiles, Match3Tiles());
        Assert.Equal("10", match3.labelMoves.text);

        // Seeds the engine's random generator before the scoring swap, so any random draws the
        // swap makes repeat on every run.
        UnityEngine.Random.seed = 1;
        board[2, 5].SendMessage("OnClick");
        board[3, 5].SendMessage("OnClick");
        // One move is spent (10 to 9), and the coins label shows 6 × bet × lines; for example, a
        // bet of 1 on 10 lines would read "9 60".
        Assert.Equal("9 " + 6 * World.player.get_last_bet() * World.player.get_last_bet_lines(), match3.labelMoves.text + " " + match3.labelCoins.text);
    }

    /// <summary>
    /// Opens the wheel from the lobby, which pushes the next free spin about a day ahead. After a
    /// spin, the first wheel_again leaves no crystals, closes the window and re-enables the wheel's
    /// collider; the second opens the add-gems window. A peg leaving the arrow tilts it until it
    /// settles back at 0, OK credits the prize to its matching stock and returns to the lobby, and
    /// the wheel button then no longer leaves the lobby.
    /// </summary>
    [Fact]
    public void WheelOfFortune()
    {
        BootLobby();
        Find<WheelOfFortuneButton>().SendMessage("OnClick");
        Host.Step();
        Assert.True(ScreenManager.get_current_screen() is ScreenWheel);
        // A margin of 23 rather than 24 hours leaves room for clock time passing between setting
        // the value and checking it.
        Assert.True(World.player.get_next_wheel_time() > DateTime.Now.AddHours(23));

        SpinWheel();
        Top().window.SendMessage("wheel_again");
        Assert.Equal(0, World.player.get_crystals_count());
        Host.Run(0.5f);
        Assert.Null(Top());
        Assert.True(Find<FortuneWheelHandler>().GetComponent<BoxCollider>().enabled);

        ScreenWheel.WheelPrize prize = SpinWheel();
        Top().window.SendMessage("wheel_again");
        Assert.Equal(EGameWindow.wnd_add_gems, Top().window_name);
        Top().window.hide();
        FortuneArrowHandler arrow = Find<FortuneArrowHandler>();
        // A new object with a 2D collider stands in for a peg passing the arrow; one frame later
        // the arrow is tilted, and within half a second it is back at 0.
        arrow.SendMessage("OnTriggerExit2D", new GameObject("peg").AddComponent<BoxCollider2D>());
        Host.Step();
        Assert.NotEqual(0f, arrow.transform.localEulerAngles.z);
        Host.Run(0.5f);
        Assert.Equal(0f, arrow.transform.localEulerAngles.z);
        // Reads the matching balance before and after OK; for example, a coins prize of 500 must
        // raise get_monets by exactly 500.
        Func<float> stock = Stock(prize.prizeType);
        float before = stock();
        Top().window.SendMessage("on_button_ok");
        Host.Run(0.5f);
        Assert.Equal(before + prize.count, stock());
        Assert.True(ScreenManager.get_current_screen() is ScreenLobby);
        // The extra frame comes before the click; afterwards the current screen must still be the
        // lobby.
        Host.Step();
        Find<WheelOfFortuneButton>().SendMessage("OnClick");
        Host.Step();
        Assert.True(ScreenManager.get_current_screen() is ScreenLobby);
    }

    /// <summary>
    /// A first WheelGo with 0 measures the wheel's own travel as its final z angle; the second call
    /// subtracts that travel from the wanted stop, so with a travel of 100 and a stop of 29 it
    /// passes -71. Stopping at 29 must give scatter, and stopping at 31 discount or extrapack.
    /// </summary>
    [Theory]
    [InlineData(29f, "scatter")]
    [InlineData(31f, "discount extrapack")]
    public void WheelPrizeIsTheSectorUnderTheArrow(float stop, string prizes)
    {
        BootLobby();
        ScreenManager.load_screen(EScreen.wheel);
        Host.Step();
        GUIWheelOfFortuneHandler gui = Find<GUIWheelOfFortuneHandler>();
        gui.WheelGo(0f, 0f, true);
        Assert.True(Host.RunUntil(() => Top() != null));
        float travel = gui.wheel.localEulerAngles.z;
        Top().window.hide();
        Host.Run(0.5f);

        gui.WheelGo(stop - travel, 0f, true);
        Assert.True(Host.RunUntil(() => Top() != null));
        // Assert.Contains on two strings checks for a substring, so for the 31 row either discount
        // or extrapack passes.
        Assert.Contains(((ScreenWheel.WheelPrize)Top().init_params).prizeType.ToString(), prizes);
    }

    /// <summary>
    /// Claiming the timed bonus adds bonus_coins(1), shows a countdown reading 03:59:59, plays the
    /// coin particles and opens the bonus window with the same amount; a second click while the
    /// timer runs pays nothing and opens no window.
    /// </summary>
    [Fact]
    public void BonusByTimer()
    {
        BootLobby();
        BonusByTimerButton button = Find<BonusByTimerButton>();
        button.SendMessage("OnClick");

        Assert.Equal(GameData.start_coins + GameData.bonus_coins(1), World.player.get_monets());
        Assert.True(button.timerView.isEnable());
        Assert.Equal("03:59:59", button.timerView.labelTimer.text);
        Assert.True(button.coinsParticles.isPlaying);
        Assert.Equal(GameData.bonus_coins(1).ToString(), ((Window_BonusByTimer)Top().window).labelBonus.text);
        // CloseWindows returns the names of the windows it closed, so this checks that the bonus
        // window was the only one open.
        Assert.Equal(new[] { EGameWindow.wnd_bonus_by_timer }, CloseWindows());
        button.SendMessage("OnClick");
        Assert.Equal(GameData.start_coins + GameData.bonus_coins(1), World.player.get_monets());
        Assert.Null(Top());
    }

    /// <summary>
    /// Saves a next-bonus time one second ahead before the game boots. A click before that time
    /// must pay nothing and keep the loaded time; once it has passed, a frame must show TAKE BONUS,
    /// and a click must pay bonus_coins(1).
    /// </summary>
    [Fact]
    public void BonusWaitsForItsSavedTimer()
    {
        // init(null) runs first so that PlayerPrefs holds a state JSON under STATE_KEY to parse
        // and edit.
        new PlayerMobile().init(null);
        JsonNode state = JsonNode.Parse(PlayerPrefs.GetString(PlayerMobile.STATE_KEY));
        DateTime next = DateTime.Now.AddSeconds(1);
        // The round-trip "o" format keeps every tick, which the exact equality check below relies
        // on.
        state["next_bonus_time"] = next.ToString("o");
        PlayerPrefs.SetString(PlayerMobile.STATE_KEY, state.ToJsonString());
        BootGame();
        Host.Step();
        BonusByTimerButton button = Find<BonusByTimerButton>();

        button.SendMessage("OnClick");
        Assert.Equal(GameData.start_coins, World.player.get_monets());
        Assert.Equal(next, World.player.get_next_bonus_time());
        // Sleeps in wall-clock time, since stepping frames does not move DateTime.Now.
        while (DateTime.Now < next)
            Thread.Sleep(50);
        Host.Step();
        Assert.False(button.timerView.isEnable());
        Assert.Equal("TAKE BONUS", button.timerView.labelTimer.text);
        button.SendMessage("OnClick");
        Assert.Equal(GameData.start_coins + GameData.bonus_coins(1), World.player.get_monets());
    }

    /// <summary>
    /// With a 20% wheel bonus, the shop lists seven packs, and the 7.99$ pack shows +45% and a
    /// total of 58000. An unconfirmed purchase credits nothing and leaves the shop open; once the
    /// next purchase is set to succeed, the same button credits 58000, clears the wheel bonus and
    /// closes the shop.
    /// </summary>
    [Fact]
    public void BuyCoins()
    {
        BootLobby();
        World.player.set_wheel_purchase_bonus(20);
        Find<LobbyHudHandler>().SendMessage("on_button_buy");
        Host.Run(2f);
        Window_BuyCoins shop = (Window_BuyCoins)Top().window;

        // Sorting by x − y puts grid cells further left or higher first; in that order the labels
        // must run from 99.99$ down to 1.99$.
        BuyGemsWindowLine[] lines = shop.gridCosts.GetComponentsInChildren<BuyGemsWindowLine>()
            .OrderBy(l => l.transform.localPosition.x - l.transform.localPosition.y).ToArray();
        Assert.Equal(new[] { "99.99$", "49.99$", "24.99$", "14.99$", "7.99$", "4.99$", "1.99$" }, lines.Select(l => l.labelCost.text));
        Assert.True(shop.wheelBonus.gameObject.activeSelf);
        Assert.Equal("+20%", shop.labelBonusPercent.text);
        // lines[4] is the 7.99$ pack: its own +25% plus the wheel's 20% give +45%, and both totals
        // fit a base of 40000, since 40000 × 1.25 = 50000 (PriceTotalAddsTheBonusPercents) and
        // 40000 × 1.45 = 58000 (PurchaseCreditsThePack for money_8).
        Assert.Equal("+45%", lines[4].labelPercent.text);
        // Formatting with N0 and checking only the end keeps the test independent of any label
        // prefix and of the culture's group separator.
        Assert.EndsWith(58000.ToString("N0"), lines[4].labelTotal.text);

        // The next purchase has not been set to succeed, so this attempt must credit nothing and
        // leave the same shop on top.
        lines[4].SendMessage("on_button_buy");
        Host.Run(0.5f);
        Assert.Equal(GameData.start_coins, World.player.get_monets());
        Assert.Same(shop, Top().window);
        OnePF.OpenIAB.TestSucceedNextPurchase();
        lines[4].SendMessage("on_button_buy");
        Host.Run(0.5f);
        Assert.Equal(GameData.start_coins + 58000, World.player.get_monets());
        Assert.Equal(0, World.player.get_wheel_purchase_bonus());
        Assert.Null(Top());
    }

    /// <summary>
    /// Checks the catalogue: seven coin packs in a fixed key order, six gem packs, three extras in
    /// order, the first-bonus price being the very money_2_first object, and the costs of two gem
    /// SKUs.
    /// </summary>
    [Fact]
    public void PriceCatalogue()
    {
        BootGame();
        PriceManager prices = World.priceManager;

        // Assert.Equal compares the sequences element by element, so the key order matters as well
        // as the set.
        Assert.Equal(new[] { "money_2", "money_5", "money_8", "money_15", "money_25", "money_50", "money_100" },
            prices.GetPriceByType(Price.EPriceType.coins).Keys);
        Assert.Equal(6, prices.GetPriceByType(Price.EPriceType.gems).Count);
        Assert.Equal(new[] { "bonus", "wild", "scatter" }, prices.GetPriceByType(Price.EPriceType.extra).Keys);
        // Assert.Same requires the same object, not just an equal one.
        Assert.Same(prices.price["money_2_first"], prices.GetFirstBonusPrice());
        Assert.Equal(9.99f, prices.GetCostBySku("gems_10"));
        Assert.Equal(0.99f, prices.GetCostBySku("gems_7"));
    }

    /// <summary>
    /// With no wheel bonus, money_8 totals 50000 with the text +25%, while money_2 totals 10000
    /// with an empty percent text; both rows pass wheel 0.
    /// </summary>
    [Theory]
    [InlineData("money_8", 0, 50000, "+25%")]
    [InlineData("money_2", 0, 10000, "")]
    public void PriceTotalAddsTheBonusPercents(string sku, int wheel, int total, string percent)
    {
        BootGame();
        World.player.set_wheel_purchase_bonus(wheel);
        Price price = World.priceManager.price[sku];

        Assert.Equal(total, price.GetTotal(true));
        Assert.Equal(percent, price.GetPercentText(true));
        // Since wheel is 0 in both rows, GetTotal(false) must give the same totals as
        // GetTotal(true).
        Assert.Equal(sku == "money_8" ? 50000 : 10000, price.GetTotal(false));
    }

    /// <summary>
    /// Each row buys one SKU with a 20% wheel bonus and gives the coins, gems, extra bonus, wild
    /// and scatter it credits, plus the wheel bonus left afterwards: money_8 gets 58000 and uses up
    /// the bonus, while the others leave it at 20. Every purchase must also hide the first-pay
    /// offer, fire onBuyCoins exactly once and save first_purchase_done.
    /// </summary>
    [Theory]
    [InlineData("money_8", 58000, 0, 0, 0, 0, 0)]
    [InlineData("money_2_first", 25000, 0, 0, 0, 0, 20)]
    [InlineData("gems_5", 0, 64, 0, 0, 0, 20)]
    [InlineData("wild", 0, 0, 0, 100, 0, 20)]
    [InlineData("extra_pack", 0, 0, 100, 100, 100, 20)]
    public void PurchaseCreditsThePack(string sku, int coins, int gems, int bonus, int wild, int scatter, int wheelAfter)
    {
        BootGame();
        Player player = World.player;
        player.set_wheel_purchase_bonus(20);
        int bought = 0;
        // onBuyCoins is static; the counter lets the test require exactly one notification per
        // buy.
        Player.onBuyCoins += () => bought++;

        player.buy(sku);

        Assert.Equal(GameData.start_coins + coins, player.get_monets());
        Assert.Equal(GameData.start_crystals + gems, player.get_crystals_count());
        Assert.Equal(new[] { bonus, wild, scatter }, new[] { player.get_extra_bonus_count(), player.get_extra_wild_count(), player.get_extra_scatter_count() });
        Assert.Equal(wheelAfter, player.get_wheel_purchase_bonus());
        Assert.False(Window_FirstPay.CanShowWindow());
        Assert.Equal(1, bought);
        // Reads the saved JSON straight after the buy, so the flag must already be in PlayerPrefs
        // at that point.
        Assert.Contains("\"first_purchase_done\":true", PlayerPrefs.GetString(PlayerMobile.STATE_KEY));
    }

    /// <summary>
    /// A SKU missing from the catalogue (money_7) makes BuyProccess return false and credits
    /// nothing; the first-pay offer stays available, and its window is on top after 1.2 seconds of
    /// frames.
    /// </summary>
    [Fact]
    public void UnknownPackBuysNothing()
    {
        BootGame();
        Host.Run(1.2f);
        Assert.False(World.priceManager.BuyProccess("money_7"));
        Assert.Equal(GameData.start_coins, World.player.get_monets());
        Assert.True(Window_FirstPay.CanShowWindow());
        Assert.Equal(EGameWindow.wnd_first_pay, Top().window_name);
    }

    #region helpers
    /// <summary>
    /// Runs 1.2 seconds of frames after boot, then closes every window, so tests start from a bare
    /// lobby.
    /// </summary>
    void BootLobby()
    {
        BootGame();
        Host.Run(1.2f);
        CloseWindows();
    }

    /// <summary>
    /// Boots only when no player exists, so values set beforehand survive; it then opens the bonus
    /// box, starts the game, waits for the coin screen plus half a second and returns the handler.
    /// </summary>
    MiniGameDropCoinHandler StartCoinGame()
    {
        if (World.player == null)
            BootLobby();
        WindowManager.show_window(EGameWindow.wnd_bonus_game_box);
        Top().window.SendMessage("on_button_start");
        Assert.True(Host.RunUntil(() => ScreenManager.get_current_screen() is ScreenCoinGame));
        Host.Run(0.5f);
        return Find<MiniGameDropCoinHandler>();
    }

    /// <summary>
    /// Clicks the coin twice, lets it fall into the prize and waits for the next round; returns the prize.
    /// </summary>
    static int Drop(MiniGameDropCoinHandler game, int coin, int prize)
    {
        // The "0" prefix makes an empty label read as 0, and TrimStart drops a leading x: "x3"
        // becomes "03", which is 3, and "" becomes "0".
        int value = int.Parse("0" + game.prizes[prize].labelPrize.text.TrimStart('x'));
        // After two clicks on the chosen coin, a click on the next one (index 2 wraps to 0) must
        // not release it: only the chosen coin may have gravity on.
        game.coins[coin].SendMessage("OnClick");
        game.coins[coin].SendMessage("OnClick");
        game.coins[(coin + 1) % 3].SendMessage("OnClick");
        Assert.True(game.coins[coin].rigidbody.useGravity);
        Assert.False(game.coins[(coin + 1) % 3].rigidbody.useGravity);
        // Sends OnTriggerStay to the prize by hand with the coin's collider, then 3.5 seconds of
        // frames let the round finish.
        game.prizes[prize].SendMessage("OnTriggerStay", game.coins[coin].collider);
        Host.Run(3.5f);
        return value;
    }

    /// <summary>
    /// Lists each nail's collider enabled flag; CoinDropGame requires both states to be present.
    /// </summary>
    static bool[] GetEnabledNails()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(NailHandler)).Select(n => ((NailHandler)n).collider.enabled).ToArray();
    }

    /// <summary>
    /// Presses at (700, 500), holds for a second, moves the touch to (600, 560) with a drag of −10
    /// in x and releases; then waits for the win window and returns the prize from its init_params.
    /// </summary>
    static ScreenWheel.WheelPrize SpinWheel()
    {
        FortuneWheelHandler wheel = Find<FortuneWheelHandler>();
        UICamera.currentTouch.pos = new Vector2(700f, 500f);
        wheel.SendMessage("OnPress", true);
        Host.Run(1f);
        UICamera.currentTouch.pos = new Vector2(600f, 560f);
        wheel.SendMessage("OnDrag", new Vector2(-10f, 0f));
        wheel.SendMessage("OnPress", false);
        Assert.True(Host.RunUntil(() => Top() != null && Top().window_name == EGameWindow.wnd_win_wheel_fortune));
        return (ScreenWheel.WheelPrize)Top().init_params;
    }

    /// <summary>
    /// Returns a reader for the balance a prize type feeds; any type not listed reads the extra
    /// wild count, and int balances widen to float.
    /// </summary>
    static Func<float> Stock(ScreenWheel.EWheelPrize type)
    {
        Player p = World.player;
        switch (type)
        {
            case ScreenWheel.EWheelPrize.coins: return () => p.get_monets();
            case ScreenWheel.EWheelPrize.gems: return () => p.get_crystals_count();
            case ScreenWheel.EWheelPrize.discount: return () => p.get_wheel_purchase_bonus();
            case ScreenWheel.EWheelPrize.bonus: return () => p.get_extra_bonus_count();
            case ScreenWheel.EWheelPrize.scatter: return () => p.get_extra_scatter_count();
            default: return () => p.get_extra_wild_count();
        }
    }
    #endregion
}
