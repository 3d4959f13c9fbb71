using System;
using System.Collections.Generic;

/// <summary>
/// Asks before the third coin-drop round: risk the win (true) or take it (false).
/// </summary>
public class Window_CoinGameRisk : WindowBase
{
	private List<Action<bool>> answers = new List<Action<bool>>();

	public override EGameWindow GetWindowType() { return EGameWindow.wnd_coingame_risk; }

	public override void Init(object init_params)
	{
		if (init_params is List<Action<bool>>)
			answers = (List<Action<bool>>)init_params;
	}

	private void answer(bool risk)
	{
		answers.ForEach(a => a(risk));
		hide();
	}

	private void on_button_risk()
	{
		answer(true);
	}

	private void on_button_take()
	{
		answer(false);
	}

	/// <summary>
	/// Back takes the win.
	/// </summary>
	public override void OnBack() { this.on_button_take(); }
}
