using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state (World, Player events, UISlotController), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a reset host, acts as the host would (GameHost's scene and prefabs, frames,
/// clicks sent as messages) and reads the result through the game's own classes.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameServer server;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PREFS_DIR", Path.Combine(Path.GetTempPath(), "slot-game-tests-" + Environment.ProcessId));
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        Host.Reset(typeof(World).Assembly, typeof(GameHost).Assembly);
    }

    public void Dispose()
    {
        if (server != null)
            server.Stop();
    }

    protected GameServer StartServer()
    {
        server = GameServer.Start();
        server.MapHosts();
        return server;
    }

    /// <summary>
    /// Boots the game and runs frames until the lobby shows.
    /// </summary>
    protected World BootGame(Action<World> setup = null)
    {
        World world = GameHost.Boot(setup);
        Assert.True(Host.RunUntil(() => ScreenManager.get_current_screen() is ScreenLobby));
        return world;
    }

    /// <summary>
    /// Boots and opens the slots screen through the lobby's tile of the current theme.
    /// </summary>
    protected UISlotController OpenSlots(Action<World> setup = null)
    {
        BootGame(setup);
        CloseWindows();
        foreach (LobbyLocationHandler tile in UnityEngine.Object.FindObjectsOfType(typeof(LobbyLocationHandler)))
            if (tile.theme == World.player.get_current_theme())
                tile.SendMessage("OnClick");
        Assert.True(Host.RunUntil(() => ScreenManager.get_current_screen().GetScreenType() == EScreen.slots && UISlotController.instance.barabans != null));
        Host.Run(0.2f);
        return UISlotController.instance;
    }

    /// <summary>
    /// Clicks the spin button and runs frames until the reels stop; returns the spin's result.
    /// </summary>
    protected SpinResult SpinOnce()
    {
        SpinResult result = null;
        bool stopped = false;
        UISlotController.EventSpinResult onResult = r => result = r;
        UISlotController.Event onStop = () => stopped = true;
        UISlotController.OnSpinResultEvent += onResult;
        UISlotController.OnStopEvent += onStop;
        Find<UISpinButton>().SendMessage("OnClick");
        Assert.True(Host.RunUntil(() => stopped));
        UISlotController.OnSpinResultEvent -= onResult;
        UISlotController.OnStopEvent -= onStop;
        return result;
    }

    /// <summary>
    /// Hides every open window and the ones queued after it; returns their names in order.
    /// </summary>
    protected List<EGameWindow> CloseWindows()
    {
        List<EGameWindow> shown = new List<EGameWindow>();
        Host.Run(0.5f);
        for (int i = 0; i < 20 && Top() != null; i++)
        {
            shown.Add(Top().window_name);
            Top().window.hide();
            Host.Run(0.5f);
        }
        return shown;
    }

    /// <summary>
    /// The match3 board's tiles, x from the left and y from the top.
    /// </summary>
    protected static UISprite[,] Match3Board()
    {
        UISprite[,] board = new UISprite[6, 6];
        foreach (Match3Cell cell in UnityEngine.Object.FindObjectsOfType(typeof(Match3Cell)))
            board[cell.x, cell.y] = cell.GetComponent<UISprite>();
        return board;
    }

    protected static string Match3Tiles()
    {
        return string.Join(" ", Match3Board().Cast<UISprite>().Select(t => t.spriteName));
    }

    /// <summary>
    /// Clicks the first two neighbouring tiles whose swap makes a line of three; false if none does.
    /// </summary>
    protected static bool Match3Move()
    {
        UISprite[,] board = Match3Board();
        string[,] t = new string[6, 6];
        for (int i = 0; i < 36; i++)
            t[i % 6, i / 6] = board[i % 6, i / 6].spriteName;
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 6; y++)
                foreach ((int nx, int ny) in new[] { (x + 1, y), (x, y + 1) })
                {
                    if (nx == 6 || ny == 6)
                        continue;
                    (t[x, y], t[nx, ny]) = (t[nx, ny], t[x, y]);
                    bool line = HasLine(t);
                    (t[x, y], t[nx, ny]) = (t[nx, ny], t[x, y]);
                    if (line)
                    {
                        board[x, y].SendMessage("OnClick");
                        board[nx, ny].SendMessage("OnClick");
                        return true;
                    }
                }
        return false;
    }

    static bool HasLine(string[,] t)
    {
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 6; y++)
                if (x >= 2 && t[x, y] == t[x - 1, y] && t[x, y] == t[x - 2, y] || y >= 2 && t[x, y] == t[x, y - 1] && t[x, y] == t[x, y - 2])
                    return true;
        return false;
    }

    protected static WindowData Top()
    {
        return WindowManager.modal_window ?? WindowManager.current_window;
    }

    protected static T Find<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }
}
