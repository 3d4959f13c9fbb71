using System;

/// <summary>
/// One window request: what to open with which parameters, the window once it is open, and what
/// the window hands back to the caller's close action.
/// </summary>
public class WindowData
{
    public EGameWindow window_name;
    public object init_params;
    public object returnParametrs;
    public WindowBase window;

    internal Action<WindowData> on_close;

    public WindowData(EGameWindow window_name, object init_params, Action<WindowData> on_close)
    {
        this.window_name = window_name;
        this.init_params = init_params;
        this.on_close = on_close;
    }

    public void hide()
    {
        if (window != null)
            window.hide();
    }
}
