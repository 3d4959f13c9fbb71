/*
 * Shows a newly earned achievement texture; its name arrives as the Init string and is kept in the
 * static lastArtifactName. On close, if the player can open a theme, the window list is cleared
 * and the map screen is loaded.
 */
using UnityEngine;

public class Window_NewAchievment : WindowBase
{
    public static string lastArtifactName = string.Empty;
	public SlotTextureLoader textureAchievment;

	public override EGameWindow GetWindowType ()
	{
		return EGameWindow.wnd_new_achievement;
	}
	
	public override void Init (object init_params)
	{
        if (init_params != null && init_params is string && textureAchievment != null)
        {
            lastArtifactName = (string)init_params;
            textureAchievment.texture_name = lastArtifactName;
            textureAchievment.load();
        }
	}
	
	public override void OnWindowClose()
	{
		if (World.player.can_open_theme())
        {
            WindowManager.clear_window_list();
            ScreenManager.load_screen(EScreen.map_screen, true, false);
        }
	}

	public override void OnBack ()
	{
		hide();
	}
}
