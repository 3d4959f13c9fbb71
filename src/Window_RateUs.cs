/*
 * Rate-us prompt: the rate button hides the window and opens the app's own store page.
 */
using UnityEngine;

public class Window_RateUs : WindowBase
{
    private void on_rate()
	{
		hide();
        NotificationUtils.OpenInMarket(NotificationUtils.getPackageName());
	}

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_rate_us;
	}
}
