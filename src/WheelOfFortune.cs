/// <summary>
/// Plain data holders for the wheel of fortune: a result record with a count and texture, sprite
/// and name strings, and six sector labels taken from WheelWin value names.
/// </summary>
public class WheelOfFortuneResult
{
    public int count = 0;
    public string textureName = string.Empty;
    public string spriteName = string.Empty;
    public string name = string.Empty;
}

public class WheelOfFortuneData
{
    internal string sector1 = WheelWin.scatter.ToString();
	internal string sector2 = WheelWin.treasury.ToString();
    internal string sector3 = WheelWin.bonus.ToString();
    internal string sector4 = WheelWin.crystals.ToString();
    internal string sector5 = WheelWin.wild.ToString();
    internal string sector6 = WheelWin.magic_box.ToString();
}
