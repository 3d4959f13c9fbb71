/*
 * Checks windows from the lobby: each window's buttons and their results, the back key, queued and
 * modal windows, and how loading a screen clears them. Windows are opened through WindowManager
 * and driven with SendMessage or the Escape key. Each of these actions is followed by half a
 * second of frames, so Top reflects the window after it has finished opening or closing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WindowTests : GameTest
{
    // The lobby once the first-pay offer that opens after boot is closed.
    void Lobby()
    {
        BootGame();
        Host.Run(1.1f);
        CloseWindows();
    }

    /// <summary>
    /// Fails unless the top window after half a second can be assigned to T.
    /// </summary>
    static T Show<T>(EGameWindow window, object init = null, System.Action<WindowData> on_close = null) where T : WindowBase
    {
        WindowManager.show_window(window, init, on_close);
        Host.Run(0.5f);
        return Assert.IsAssignableFrom<T>(Top().window);
    }

    static void Send(Component c, string message)
    {
        c.SendMessage(message);
        Host.Run(0.5f);
    }

    static void Back()
    {
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.5f);
    }

    /// <summary>
    /// Toggling music turns music off but leaves sound on. Reopening the window shows matching
    /// checkboxes, and PlayerPrefs holds enable_music as 0.
    /// </summary>
    [Fact]
    public void Settings()
    {
        Lobby();
        Send(Find<LobbyHudHandler>(), "on_button_settings");
        Window_Settings window = Assert.IsType<Window_Settings>(Top().window);
        Send(window.checkboxMusic, "OnClick");
        Assert.False(SoundManager.enable_music);
        Assert.True(SoundManager.enable_sound);
        Back();

        window = Show<Window_Settings>(EGameWindow.wnd_settings);
        Assert.False(window.checkboxMusic.isChecked);
        Assert.True(window.checkboxSound.isChecked);
        // The default of 1 makes the check fail if the key was never written.
        Assert.Equal(0, PlayerPrefs.GetInt("enable_music", 1));
    }

    /// <summary>
    /// Each button must open exactly the given URL and close its window.
    /// </summary>
    [Theory]
    [InlineData(EGameWindow.wnd_rate_us, "on_rate", "market://details?id=com.example.slots")]
    [InlineData(EGameWindow.wnd_update_gms, "on_update_gms", "market://details?id=com.google.android.gms")]
    public void RateUsAndUpdateGms(EGameWindow window, string button, string url)
    {
        Lobby();
        Send(Show<WindowBase>(window), button);
        Assert.Equal(new[] { url }, Host.OpenedUrls);
        Assert.Null(Top());
    }

    /// <summary>
    /// Back must not close either extra-game dialog; only a button does. The on_close callback then
    /// gets returnParametrs, true for start or continue and false for cancel or exit.
    /// </summary>
    [Theory]
    [InlineData(EGameWindow.wnd_start_extra_game, "on_button_start", true)]
    [InlineData(EGameWindow.wnd_start_extra_game, "on_button_cancel", false)]
    [InlineData(EGameWindow.wnd_stop_extra_game, "on_button_exit", false)]
    [InlineData(EGameWindow.wnd_stop_extra_game, "on_button_continue", true)]
    public void Dialogs(EGameWindow window, string button, bool answer)
    {
        Lobby();
        object result = null;
        WindowBase shown = Show<WindowBase>(window, null, d => result = d.returnParametrs);
        Back();
        Assert.Equal(window, Top().window_name);
        Send(shown, button);
        Assert.Null(Top());
        Assert.Equal(answer, result);
    }

    [Fact]
    public void AnimPopupAppliesSettingsAndIgnoresBack()
    {
        Lobby();
        AnimPopupSettings settings = new AnimPopupSettings { windowText = "Won" };
        // The window takes its text from the settings passed as init, and must lay out the label,
        // button and header at the values checked below with both particle systems emitting.
        Window_AnimPopup window = Show<Window_AnimPopup>(EGameWindow.wnd_anim_popup, settings);
        Assert.Equal("Won", window.labelWindowText.text);
        Assert.Equal(540, window.labelWindowText.lineWidth);
        Assert.Equal(-150f, window.buttonTransform.localPosition.y);
        Assert.Equal(150f, window.headerTransform.localPosition.y);
        Assert.True(window.windowParticles.emit && window.coinsParticles.emit);
        // Back must be ignored here, so the window closes only through its button.
        Back();
        Send(window, "OnButtonClick");
        Assert.Null(Top());
    }

    /// <summary>
    /// Continuing from the match3 win window costs five gems. With 3 gems the add-gems modal opens
    /// and Back returns to the win window. With 10, five are taken and match3 restarts on the same
    /// screen with 10 moves, 0 coins and a new board. Closing goes back to slots.
    /// </summary>
    [Fact]
    public void Match3WonContinueCostsFiveGems()
    {
        Lobby();
        ScreenManager.load_screen(EScreen.match3);
        Host.Run(0.5f);
        Assert.True(Match3Move());
        ScreenMatch3 match3 = Find<ScreenMatch3>();
        string board = Match3Tiles();
        Window_Math3Won window = Show<Window_Math3Won>(EGameWindow.wnd_match3_won, new float[] { 500, 2, 3 });
        Assert.Equal("You got 500 coins! +2 +3", window.labelCoins.text + " " + window.labelScatter.text + " " + window.labelWild.text);
        // update_crystals_count takes a delta, so this sets the count to exactly 3, and adding 7
        // later gives 10.
        World.player.update_crystals_count(3 - World.player.get_crystals_count());
        Send(window, "bonus_game_continue");
        Assert.Equal(EGameWindow.wnd_add_gems, WindowManager.modal_window.window_name);
        Back();
        Assert.Equal(EGameWindow.wnd_match3_won, Top().window_name);

        World.player.update_crystals_count(7);
        Send(window, "bonus_game_continue");
        Assert.Equal(5, World.player.get_crystals_count());
        Assert.Same(match3, ScreenManager.get_current_screen());
        Assert.Equal("10 0", match3.labelMoves.text + " " + match3.labelCoins.text);
        Assert.NotEqual(board, Match3Tiles());

        Send(Show<Window_Math3Won>(EGameWindow.wnd_match3_won), "bonus_game_close");
        Assert.Equal(EScreen.slots, ScreenManager.get_current_screen().GetScreenType());
    }

    /// <summary>
    /// After four achievements, closing a new-achievement window must keep its artifact name,
    /// switch to the map screen and empty the queued list.
    /// </summary>
    [Fact]
    public void NewAchievementOfNewThemeGoesToMap()
    {
        Lobby();
        Window_NewLocation location = Show<Window_NewLocation>(EGameWindow.wnd_new_location);
        Assert.Equal("I have opened a new location: Brazil!", location.labelLocation.text);
        Assert.Equal("location_01_brazil", location.spriteLocation.spriteName);
        Back();

        for (int i = 0; i < 4; i++)
            World.player.update_achievements_count();
        Show<Window_NewAchievment>(EGameWindow.wnd_new_achievement, "indiana_museum_art_04");
        WindowManager.add_window_to_show_list(EGameWindow.wnd_help);
        Back();
        Assert.Equal("indiana_museum_art_04", Window_NewAchievment.lastArtifactName);
        Assert.IsType<ScreenMap>(ScreenManager.get_current_screen());
        Assert.Equal(0, WindowManager.WindowsCountInList);
    }

    [Fact]
    public void WindowManagerQueueAndModal()
    {
        Lobby();
        List<EGameWindow> closed = new List<EGameWindow>();
        System.Action<WindowData> onClose = d => closed.Add(d.window_name);
        WindowManager.show_window(EGameWindow.wnd_help, null, onClose);
        WindowManager.show_window(EGameWindow.wnd_shop, null, onClose);
        WindowManager.show_modal_window(EGameWindow.wnd_add_gems, null, onClose);
        Host.Run(0.5f);
        Assert.Equal(EGameWindow.wnd_help, WindowManager.current_window.window_name);
        // Help is current and one window is waiting behind it; the modal opened after both must be
        // the first to close.
        Assert.Equal(1, WindowManager.WindowsCountInList);

        Back();
        Assert.Equal(EGameWindow.wnd_help, WindowManager.current_window.window_name);
        Back();
        Assert.Equal(EGameWindow.wnd_shop, WindowManager.current_window.window_name);

        // Three add calls leave a single entry in the list, and show_windows_list calls its
        // callback only once the last listed window has closed.
        WindowManager.add_window_to_show_list(EGameWindow.wnd_level_up);
        WindowManager.add_window_to_show_list(EGameWindow.wnd_level_up);
        WindowManager.add_window_to_show_list(EGameWindow.wnd_invite_fb);
        Assert.Equal(1, WindowManager.WindowsCountInList);
        bool all = false;
        WindowManager.show_windows_list(() => all = true);
        Back();
        Assert.Equal(EGameWindow.wnd_level_up, WindowManager.current_window.window_name);
        Assert.False(all);
        Back();
        Assert.True(all);
        // The close callbacks must run in the order the windows closed: modal first, then help,
        // then shop.
        Assert.Equal(new[] { EGameWindow.wnd_add_gems, EGameWindow.wnd_help, EGameWindow.wnd_shop }, closed);

        WindowManager.show_window(EGameWindow.wnd_help);
        WindowManager.add_window_to_show_list(EGameWindow.wnd_level_up);
        // Loading another screen must close the open window and clear the list.
        ScreenManager.load_screen(EScreen.museum);
        Host.Run(0.5f);
        Assert.Null(Top());
        Assert.Equal(0, WindowManager.WindowsCountInList);
    }

    /// <summary>
    /// A level-up during auto-spin shows level-up, rate-us and new-achievement in turn, each
    /// holding play until Back closes it; then auto-spin resumes. Turning auto off and pressing
    /// Back with nothing open leaves slots for the lobby.
    /// </summary>
    [Fact]
    public void WindowQueueAndBack()
    {
        OpenSlots();
        Host.Run(1f);
        CloseWindows();
        World.player.set_level(4);
        // Experience is set 0.01 below the level-5 threshold, so the first auto spin levels up.
        World.player.set_experience(GameData.experience_for_levelup(4) - 0.01f);
        UIAutoSpinButton auto = Find<UIAutoSpinButton>();
        auto.SendMessage("OnClick");
        Assert.True(Host.RunUntil(() => Top() != null));
        foreach (EGameWindow window in new[] { EGameWindow.wnd_level_up, EGameWindow.wnd_rate_us, EGameWindow.wnd_new_achievement })
        {
            Assert.Equal(window, Top().window_name);
            Assert.False(UISlotController.isPlaying);
            Back();
        }
        Assert.True(UISlotController.isPlaying);

        auto.SendMessage("OnClick");
        Assert.True(Host.RunUntil(() => !UISlotController.isPlaying));
        CloseWindows();
        Back();
        Assert.IsType<ScreenLobby>(ScreenManager.get_current_screen());
    }
}
