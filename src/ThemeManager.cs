using System;

/// <summary>
/// The current slot theme; changing it also sets the player's current theme.
/// </summary>
public static class ThemeManager
{
    public static ETheme CurrentTheme;
    public static event EventHandler onThemeChanged;

    /// <summary>
    /// The last theme of ETheme.
    /// </summary>
    public static ETheme max_theme
    {
        get { return (ETheme)(Enum.GetValues(typeof(ETheme)).Length - 1); }
    }

    public static void set_theme(ETheme theme)
    {
        CurrentTheme = theme;
        if (World.player != null)
            World.player.set_current_theme(theme);
        if (onThemeChanged != null)
            onThemeChanged(null, EventArgs.Empty);
    }

    /// <summary>
    /// How far up a mark's animation sits above its symbol, by mark type name.
    /// </summary>
    public static float get_delta_y_animation(string markType)
    {
        switch (markType)
        {
            case "wild": return 4f;
            case "scatter": return 8f;
            case "bonus": return 6f;
            default: return 0f;
        }
    }
}
