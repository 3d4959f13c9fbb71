/// <summary>
/// What the magic box of the wheel holds this time.
/// </summary>
public enum WheelWinExt
{
    none,
    discount,
    extra_pack,
}
