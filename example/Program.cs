// The start: plays the host's part (the boot scene, the prefabs, the frames) and acts as a player
// would: opens the slots through the lobby's location tile, clicks bet and lines once, spins and
// closes each window that opens with its own button. Everything printed is read from the game.
// Usage: dotnet run --project example [spins]
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
    static WindowData shown;

    static void Main(string[] args)
    {
        int spins = args.Length > 0 ? int.Parse(args[0]) : 3;
        GameHost.Boot();
        Wait(() => ScreenManager.get_current_screen() is ScreenLobby);
        Frames(1.5f);
        LobbyHudHandler hud = Find<LobbyHudHandler>();
        Console.WriteLine("Lobby: level {0}, XP {1}, coins {2}, gems {3}", hud.labelLevel.text, hud.labelExpirience.text, hud.labelMoneyCount.text, hud.labelGemsCount.text);
        CloseWindows();
        OpenSlots();
        Find<BetCountManager>().SendMessage("on_button_bet");
        Find<LinesCountManager>().SendMessage("on_button_lines");
        for (int i = 1; i <= spins; i++)
            Spin(i);
    }

    static void Spin(int number)
    {
        OpenSlots();
        BetCountManager bet = Find<BetCountManager>();
        Console.WriteLine("Spin {0}: bet {1}, total bet {2}, lines {3}", number, bet.labelBet.text, bet.labelBetTotal.text, Find<LinesCountManager>().labelLinesCount.text);
        bool stopped = false;
        UISlotController.Event onStop = () => stopped = true;
        UISlotController.OnStopEvent += onStop;
        UISlotController.OnSpinCancelEvent += onStop;
        Find<UISpinButton>().SendMessage("OnClick");
        Wait(() => stopped);
        UISlotController.OnStopEvent -= onStop;
        UISlotController.OnSpinCancelEvent -= onStop;
        Frames(1f);
        foreach (UIBaraban reel in UISlotController.instance.barabans)
        {
            List<UIBarabanSprite> visible = new List<UIBarabanSprite>(reel.GetComponentsInChildren<UIBarabanSprite>());
            visible.RemoveAll(s => Mathf.Abs(s.transform.localPosition.y) > reel.visible_size.y / 2f);
            visible.Sort((a, b) => b.transform.localPosition.y.CompareTo(a.transform.localPosition.y));
            Console.WriteLine("  reel {0}: {1}", reel.id, string.Join(" ", visible.ConvertAll(s => s.spriteName)));
        }
        Console.WriteLine("  win {0}, coins {1}", Find<WinDoubleManager>().label_win_coins.text, Find<LobbyHudHandler>().labelMoneyCount.text);
        CloseWindows();
    }

    /// <summary>
    /// From any screen back to the lobby with the back key, then the tile of the current theme.
    /// </summary>
    static void OpenSlots()
    {
        if (ScreenManager.get_current_screen().GetScreenType() == EScreen.slots)
            return;
        if (!(ScreenManager.get_current_screen() is ScreenLobby))
        {
            Host.PressKey(KeyCode.Escape);
            Wait(() => ScreenManager.get_current_screen() is ScreenLobby);
        }
        foreach (LobbyLocationHandler tile in UnityEngine.Object.FindObjectsOfType(typeof(LobbyLocationHandler)))
            if (tile.theme == World.player.get_current_theme())
                tile.SendMessage("OnClick");
        Wait(() => ScreenManager.get_current_screen().GetScreenType() == EScreen.slots);
        Frames(0.5f);
    }

    /// <summary>
    /// Presses the button of each window that shows until none is left.
    /// </summary>
    static void CloseWindows()
    {
        for (WindowData top = Top(); top != null; top = Top())
        {
            Frames(top.window is Window_AddGameMark ? 3f : 0.5f);
            if (top == Top())
                top.window.SendMessage(Button(top.window));
            Frames(0.5f);
        }
    }

    static string Button(WindowBase window)
    {
        if (window is Window_BonusGame || window is Window_BonusGameBox)
            return "on_button_start";
        if (window is Window_AnimPopup)
            return "OnButtonClick";
        if (window is Window_CoinGameRisk)
            return "on_button_take";
        return "hide";
    }

    static WindowData Top()
    {
        return WindowManager.modal_window ?? WindowManager.current_window;
    }

    static T Find<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }

    static void Frames(float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 30f)
            Step();
    }

    static void Wait(Func<bool> done)
    {
        for (float t = 0f; t < 30f && !done(); t += 1f / 30f)
            Step();
    }

    static void Step()
    {
        Host.Step();
        WindowData top = Top();
        if (top != null && top != shown)
            Console.WriteLine("  window: {0}", top.window_name);
        shown = top;
    }
}
