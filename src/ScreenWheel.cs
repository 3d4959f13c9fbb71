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
    /// Lets the wheel shown, on the wheel screen or in the lobby's wheel window, take a press again.
    /// </summary>
    public static void Replay()
    {
        FortuneWheelHandler wheel = (FortuneWheelHandler)Object.FindObjectOfType(typeof(FortuneWheelHandler));
        if (wheel == null)
            return;

        wheel._BoxCollider.enabled = true;
        wheel.GUIFortuneHandler.ShowHand(true);
    }
}
