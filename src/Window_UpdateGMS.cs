/*
 * When the update button fires, hides itself and opens the store page for com.google.android.gms.
 */
using UnityEngine;

public class Window_UpdateGMS : WindowBase
{
    private void on_update_gms()
	{
		hide();
        NotificationUtils.OpenInMarket("com.google.android.gms");
	}

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_update_gms;
	}
}
