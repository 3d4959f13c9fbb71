using System;
using System.Collections.Generic;
using System.IO;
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

    protected static WindowData Top()
    {
        return WindowManager.modal_window ?? WindowManager.current_window;
    }

    protected static T Find<T>() where T : Component
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }
}
