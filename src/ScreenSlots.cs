/// <summary>
/// The slot machine screen; its prefab holds the reels (UISlotController) and the slot HUD.
/// </summary>
public class ScreenSlots : ScreenBase
{
    public override EScreen GetScreenType()
    {
        return EScreen.slots;
    }
}
