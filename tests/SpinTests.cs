using UnityEngine;
using Xunit;

public class SpinTests : GameTest
{
    [Fact]
    public void Boot()
    {
        World world = BootGame();

        Assert.True(World.player.isInited);
        Assert.Equal(GameData.start_coins, World.player.get_monets());
        Assert.Equal(ETheme.indiana, ThemeManager.CurrentTheme);
        Assert.NotNull(GameObject.Find("OpenIAB"));
        Host.Run(1.2f);
        Assert.Equal(EGameWindow.wnd_first_pay, WindowManager.current_window.window_name);
    }

    [Fact]
    public void Spin()
    {
        UISlotController slot = OpenSlots();
        float coins = World.player.get_monets();
        float bet = World.player.get_last_bet() * World.player.get_last_bet_lines();
        Host.Step();

        SpinResult result = SpinOnce();

        Assert.Equal(coins - bet + result.CalculateWonResult(), World.player.get_monets(), 3);
        Assert.False(UISlotController.isPlaying);
    }
}
