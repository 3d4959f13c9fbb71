/// <summary>
/// The prizes on the sectors of the wheel of fortune.
/// </summary>
public enum WheelWin
{
    crystals,
    treasury,
    magic_box,
    wild,
    bonus,
    scatter,
}
