/// <summary>
/// Selects no social platform or one of two; none is 0, the default.
/// </summary>
public enum ESocialPlatrfom
{
    none,
    facebook,
    ok,
}
