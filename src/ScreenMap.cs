using UnityEngine;

/// <summary>
/// The map of locations. The route is one bezier line split evenly between the themes after the
/// first; when the map is loaded because a theme opened, the plane flies that theme's share and
/// the new location window follows.
/// </summary>
public class ScreenMap : ScreenBase
{
    public AirPlaneController airplane;
    public BezierLine line;
    public UIBezierLineSprite line_sprite;

    public override EScreen GetScreenType()
    {
        return EScreen.map_screen;
    }

    public override void Start()
    {
        base.Start();

        int per_theme = line.segments_per_line.Length / ((int)ThemeManager.max_theme - (int)ETheme.indiana);
        int first = ((int)World.player.get_last_theme() - (int)ETheme.indiana - 1) * per_theme;
        bool fly = ScreenManager.theme_opened && first >= 0;

        // The route flown before is drawn at once and the plane waits at its end.
        int flown = Mathf.Max(0, fly ? first : first + per_theme);
        for (int i = 0; i < flown; i++)
            line_sprite.FillSegment(line, i);

        Vector3 pos = line.points[flown] + line.transform.localPosition;
        pos.z = airplane.transform.localPosition.z;
        airplane.transform.localPosition = pos;

        if (fly)
            airplane.StartFly(line_sprite, line, first, first + per_theme - 1, OnFlyEnd);
    }

    /// <summary>
    /// The plane has landed: the new location becomes the current theme, which the window shows.
    /// </summary>
    void OnFlyEnd()
    {
        ThemeManager.set_theme(World.player.get_last_theme());
        WindowManager.show_window(EGameWindow.wnd_new_location);
    }
}
