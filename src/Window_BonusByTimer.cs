/*
 * Shows the player's bonus coins, read from World.player; Init ignores its argument.
 */
using UnityEngine;

public class Window_BonusByTimer : WindowBase
{
	public UILabel labelBonus;

	public override EGameWindow GetWindowType() { return EGameWindow.wnd_bonus_by_timer; }
	
	public override void Init(object init_params) 
	{
		labelBonus.text = World.player.get_bonus_coins().ToString();
	}
}
