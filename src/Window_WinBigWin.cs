/*
 * Big-win window with a fixed window type and a back action that does nothing.
 */
using UnityEngine;

public class Window_WinBigWin : WindowBase 
{
	public Window_WinBigWin()
	{
	}

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_big_win;
	}

	public override void OnBack ()
	{
	}
}
