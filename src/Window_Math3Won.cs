/*
 * Result window for the match-3 bonus game; Init expects a float array that holds the coin,
 * scatter and wild wins in that order. Closing sets is_exit so that OnWindowClose returns to the
 * slots screen. Continuing costs 5 crystals, or opens the add-gems window when fewer remain, and
 * then sends RestartGame to the current screen.
 */
using UnityEngine;

public class Window_Math3Won : WindowBase
{
	public UILabel labelScatter;
	public UILabel labelWild;
	public UILabel labelCoins;
	
	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_match3_won;
	}
	
	public override void Init (object init_params)
	{
		if (init_params == null)
			return;

		float[] won = (float[])init_params;
		
		labelCoins.text = Localization.instance.Get("lbl_got_coins").Replace("&value", won[0].ToString());
		
		labelScatter.text = "+" + won[1].ToString();
		labelWild.text = "+" + won[2].ToString();
	}

	
	bool is_exit = false;
	private void bonus_game_close()
	{
		hide();
		is_exit = true;
	}
	
	private void bonus_game_continue()
	{
		if (World.player.get_crystals_count() < 5)
		{
			WindowManager.show_modal_window(EGameWindow.wnd_add_gems);
			return;
		}
        
        World.player.update_crystals_count(-5);
		hide();

		ScreenManager.get_current_screen_object().SendMessage("RestartGame");
	}

	
	/// <summary>
	/// The back action does nothing while this window is open.
	/// </summary>
	public override void OnBack ()
	{
	}

	public override void OnWindowClose()
	{
		if (is_exit)
			ScreenManager.load_screen(EScreen.slots);
	}


}
