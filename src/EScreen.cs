/// <summary>
/// Every screen the game loads; the name is also the prefab name under "prefabs/screens/".
/// </summary>
public enum EScreen
{
    lobby,
    slots,
    map_screen,
    museum,
    slot_museum,
    wheel,
    match3,
    coin_game,
}
