/// <summary>
/// Slot themes. loby is the lobby tile; the others are locations opened one after another.
/// </summary>
public enum ETheme
{
    loby,
    indiana,
    egypt,
}
