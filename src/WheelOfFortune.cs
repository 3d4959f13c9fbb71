public class WheelOfFortuneResult
{
    public int count = 0;
    public string textureName = string.Empty;
    public string spriteName = string.Empty;
    public string name = string.Empty;
}

/// <summary>
/// Each field holds the name of a WheelWin member as a string.
/// </summary>
public class WheelOfFortuneData
{
    internal string w1 = WheelWin.scatter.ToString();
	internal string w2 = WheelWin.treasury.ToString();
    internal string w3 = WheelWin.bonus.ToString();
    internal string w4 = WheelWin.crystals.ToString();
    internal string w5 = WheelWin.wild.ToString();
    internal string w6 = WheelWin.magic_box.ToString();
}
