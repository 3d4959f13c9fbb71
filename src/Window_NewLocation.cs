/*
 * Announces the current theme as a new location, using localized text and a sprite whose name is
 * built from the theme.
 */
using UnityEngine;

public class Window_NewLocation : WindowBase 
{
	public UILabel labelLocation;
	public UISprite spriteLocation;

	void Start()
	{
		ETheme lastTheme = ThemeManager.CurrentTheme;
		// The theme's enum value is padded to two digits: a value of 3 gives "location_name_03"
		// and a sprite named like "location_03_<theme>", with indiana taking "brazil" as the
		// suffix.
		string theme_name_key = "location_name_" + ((int)lastTheme).ToString().PadLeft(2, '0');
		string location_name = Localization.instance.Get(theme_name_key);
		string text_location = Localization.instance.Get("lbl_fb_brag_location").Replace("&location", location_name);
		string new_theme_str = (lastTheme == ETheme.indiana) ? "brazil" : lastTheme.ToString();
		string theme_sprite = "location_" + ((int)lastTheme).ToString().PadLeft(2, '0') + "_" + new_theme_str;

		if (labelLocation != null)
			labelLocation.text = text_location;

		if (spriteLocation != null)
		{
			spriteLocation.spriteName = theme_sprite;
			spriteLocation.MakePixelPerfect();
		}
	}
	
	public override EGameWindow GetWindowType ()
	{
		return EGameWindow.wnd_new_location;
	}

	public override void OnBack ()
	{
		hide();
	}
}
