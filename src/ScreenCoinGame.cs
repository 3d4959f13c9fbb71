/// <summary>
/// The coin-drop bonus game; its prefab holds the MiniGameDropCoinHandler with its coins and prizes.
/// </summary>
public class ScreenCoinGame : ScreenBase
{
    public override EScreen GetScreenType()
    {
        return EScreen.coin_game;
    }

    /// <summary>
    /// The round 1 prizes are shares of the player's total bet (bet times lines).
    /// </summary>
    public override void Start()
    {
        base.Start();

        MiniGameDropCoinHandler game = GetComponentInChildren<MiniGameDropCoinHandler>();
        game.Init(World.player.get_last_bet() * World.player.get_last_bet_lines());
        game.Go();
    }
}
