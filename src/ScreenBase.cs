using UnityEngine;

/// <summary>
/// A screen: the root of a prefab "prefabs/screens/&lt;EScreen&gt;" that ScreenManager loads under
/// the UI root. A plain ScreenBase reports the type it was loaded as.
/// </summary>
public class ScreenBase : MonoBehaviour
{
    internal EScreen screen_type;

    public virtual EScreen GetScreenType()
    {
        return screen_type;
    }

    /// <summary>
    /// Each screen starts the background music of the current theme.
    /// </summary>
    public virtual void Start()
    {
        SoundManager.PlayBackgroundMusic();
    }

    /// <summary>
    /// Back goes to the lobby.
    /// </summary>
    public virtual void OnBack()
    {
        ScreenManager.load_screen(EScreen.lobby);
    }
}
