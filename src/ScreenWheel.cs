using UnityEngine;

/// <summary>
/// The wheel of fortune screen; its prefab holds the wheel (FortuneWheelHandler), its arrow, the
/// prize labels (WheelWinManager) and the GUIWheelOfFortuneHandler that spins it.
/// </summary>
public class ScreenWheel : ScreenBase
{
    public enum EWheelPrize
    {
        gems,
        coins,
        discount,
        extrapack,
        bonus,
        scatter,
        wild,
    }

    /// <summary>
    /// What the wheel gave: a count of coins, gems, extra spins or a discount percent.
    /// </summary>
    public class WheelPrize
    {
        public int count;
        public EWheelPrize prizeType;
    }

    public override EScreen GetScreenType()
    {
        return EScreen.wheel;
    }

    /// <summary>
    /// Lets the wheel of the current wheel screen take a press again.
    /// </summary>
    public static void Replay()
    {
        ScreenWheel screen = ScreenManager.get_current_screen() as ScreenWheel;
        if (screen == null)
            return;

        screen.GetComponentInChildren<FortuneWheelHandler>()._BoxCollider.enabled = true;
        screen.GetComponentInChildren<GUIWheelOfFortuneHandler>().ShowHand(true);
    }
}
