using UnityEngine;

public class Window_BonusGameBox : WindowBase
{
	public override EGameWindow GetWindowType() { return EGameWindow.wnd_bonus_game_box; }
	
	private void on_button_start()
	{
		this.hide();
	}

	public override void OnWindowClose()
	{
		// The coin-drop screen loads only after the hide animation is done.
		ScreenManager.load_screen(EScreen.coin_game);
	}

	/// <summary>
	/// Back behaves like the start button, so it also goes to the bonus game.
	/// </summary>
	public override void OnBack() { this.on_button_start(); }
}
