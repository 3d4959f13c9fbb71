/// <summary>
/// Names four colour slots, color1 to color4, with the values 0 to 3.
/// </summary>
public enum EColorLocation
{
    color1,
    color2,
    color3,
    color4,
}
