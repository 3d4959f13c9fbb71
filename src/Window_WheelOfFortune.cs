/*
 * Wheel-of-fortune window with a 0.88 shadow alpha and a back action that does nothing.
 */
using UnityEngine;

public class Window_WheelOfFortune : WindowBase
{
	internal override float get_shadow_alfa ()
	{
		return 0.88f;
	}

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_wheel_fortune;
	}

	public override void OnBack()
	{
	}

}
