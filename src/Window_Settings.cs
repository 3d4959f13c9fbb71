/*
 * Settings window: the music and sound checkboxes start from SoundManager's flags and write
 * changes back through its setters. Init also destroys buttonFBLogin and moves controlsGroup to
 * (0, 40, 0).
 */
using UnityEngine;

public class Window_Settings : WindowBase
{
	public UICheckbox checkboxMusic;
	public UICheckbox checkboxSound;
	public UIButton buttonFBLogin;
	public Transform controlsGroup;

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_settings;
	}
	
	public override void Init(object init_params)
	{
		checkboxMusic.startsChecked = SoundManager.enable_music;
		checkboxSound.startsChecked = SoundManager.enable_sound;

		//Fb login is removed for WP8
		Destroy(buttonFBLogin.gameObject);
		controlsGroup.localPosition = new Vector3(0, 40, 0);
	}

	void OnCheckMusic(bool isChecked)
	{
		SoundManager.set_enable_music(isChecked);
	}
	
	void OnCheckSound(bool isChecked)
	{
		SoundManager.set_enable_sound(isChecked);
	}
}
