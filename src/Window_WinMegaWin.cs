/*
 * Mega-win window with a fixed window type and a back action that does nothing.
 */
using UnityEngine;

public class Window_WinMegaWin : WindowBase 
{
	public Window_WinMegaWin()
	{
	}

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_mega_win;
	}

	public override void OnBack ()
	{
	}
}
