/*
 * Shows a wheel prize passed to Init as a ScreenWheel.WheelPrize. Gem, coin, discount and
 * extrapack prizes download a texture, while bonus, scatter and wild prizes download an animation
 * atlas and play its frames. OK hides the window with returnParametrs set to true. Spinning again
 * costs 10 crystals, leaves returnParametrs false and calls ScreenWheel.Replay.
 */
using UnityEngine;

public class Window_WheelOfFortuneResult : WindowBase
{
	public UILabel labelWinDescription;
	public UISprite spriteWin;
	public UITexture textureWin;
    
	private ScreenWheel.WheelPrize prize;

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_win_wheel_fortune;
	}
	
	public override void Init(object init_params)
	{
		// Any other value, including null, leaves the window with its default content.
		if (init_params == null || !(init_params is ScreenWheel.WheelPrize))
			return;

		prize = (ScreenWheel.WheelPrize)init_params;

		UITextureDownloader textureDownloader = textureWin.gameObject.AddComponent<UITextureDownloader>();
		textureDownloader.transparent = true;
		textureDownloader.use_pixel_perfect = true;
		textureDownloader.unload_on_destroy = false;
		
		UICachedAtlasDownloader atlasDownloader = spriteWin.gameObject.AddComponent<UICachedAtlasDownloader>();
		// Both downloaders are added for every prize, but only the branch matching the prize type
		// downloads anything; the animation runs at 10 frames per second with interval 5.
		UISpriteAnimation anim = spriteWin.gameObject.AddComponent<UISpriteAnimation>();
		anim.framesPerSecond = 10;
		anim.interval = 5;
		
		labelWinDescription.text = "+ " + prize.count;

		switch (prize.prizeType)
		{
			case ScreenWheel.EWheelPrize.gems:
			{
				textureDownloader.texture_name = "wheel_crystal";
				textureDownloader.Download();
				break;
			}
				
			case ScreenWheel.EWheelPrize.coins:
			{
				textureDownloader.texture_name = "wheel_gold";
				textureDownloader.Download();
				labelWinDescription.text += " " + Localization.instance.Get("lbl_coins");
				break;
			}
				
			case ScreenWheel.EWheelPrize.discount:
			{
				textureDownloader.texture_name = "wheel_gift";
				textureDownloader.Download();
				
				// A discount replaces the count label with localized text followed by the count as
				// a percent.
				labelWinDescription.text = Localization.instance.GetEx("lbl_discount") + "\n +" + prize.count + "%";
				break;
			}
				
			case ScreenWheel.EWheelPrize.extrapack:
			{
				textureDownloader.texture_name = "wheel_wbs";
				textureDownloader.Download();
				break;
			}
				
			case ScreenWheel.EWheelPrize.bonus:
			{
				atlasDownloader.atlas_name = "Bonus Anim Atlas";
				atlasDownloader.sprite_name = "a_bonus_01";
				anim.namePrefix = "a_bonus_";
				atlasDownloader.Download();
				break;
			}
				
			case ScreenWheel.EWheelPrize.scatter:
			{
				atlasDownloader.atlas_name = "Scatter Anim Atlas";
				atlasDownloader.sprite_name = "a_scatt_01";
				anim.namePrefix = "a_scatt_";
				atlasDownloader.Download();
				break;
			}
				
			case ScreenWheel.EWheelPrize.wild:
			{
				atlasDownloader.atlas_name = "Wild Anim Atlas";
				atlasDownloader.sprite_name = "a_wild_01";
				anim.namePrefix = "a_wild_";
				atlasDownloader.Download();
				break;
			}
		}
	}
	
	void wheel_again()
	{
		// This is set before the crystal check, so it stays false even when the add-gems window
		// opens instead.
		windowData.returnParametrs = false;
		if (World.player.get_crystals_count() < 10)
		{
			WindowManager.show_modal_window(EGameWindow.wnd_add_gems);
			return;
		}
        
        World.player.update_crystals_count(-10);
		hide();

		ScreenWheel.Replay();
	}
	
	private void on_button_ok()
	{
		windowData.returnParametrs = true;
		hide();
	}
	
	public override void OnBack()
	{
	}

}
