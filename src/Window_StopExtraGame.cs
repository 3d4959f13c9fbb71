/// <summary>
/// Asks whether to leave an extra game. Exit hides the window with windowData.returnParametrs set
/// to false, continue sets it to true, and back is ignored.
/// </summary>
public class Window_StopExtraGame : WindowBase
{
	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_stop_extra_game;
	}
	
	public override void Init(object init_params)
	{
	}

	private void on_button_exit()
	{
		windowData.returnParametrs = false;
		hide();
	}

	private void on_button_continue()
	{
		windowData.returnParametrs = true;
		hide();
	}

	public override void OnBack()
	{
	}
}
