/// <summary>
/// Asks whether to start an extra game. Start hides the window with windowData.returnParametrs set
/// to true, cancel sets it to false, and back is ignored.
/// </summary>
public class Window_StartExtraGame : WindowBase
{
	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_start_extra_game;
	}
	
	public override void Init(object init_params)
	{
	}

	private void on_button_start()
	{
		windowData.returnParametrs = true;
		hide();
	}

	private void on_button_cancel()
	{
		windowData.returnParametrs = false;
		hide();
	}

	public override void OnBack()
	{
	}
}
