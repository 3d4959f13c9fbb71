using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens windows from the prefabs "prefabs/windows/&lt;wnd_*&gt;" under the UI root. One window is
/// current at a time; the others wait in a list and show one after another as each closes. A modal
/// window shows at once over the current one.
/// </summary>
public static class WindowManager
{
    public static WindowData current_window;
    public static WindowData modal_window;

    static List<WindowData> windows_list = new List<WindowData>();
    static Action on_list_closed;

    public static int WindowsCountInList
    {
        get { return windows_list.Count; }
    }

    /// <summary>
    /// Shows the window now, or after the current one when a window is open.
    /// </summary>
    public static void show_window(EGameWindow window_name, object init_params = null, Action<WindowData> on_close = null)
    {
        WindowData data = new WindowData(window_name, init_params, on_close);
        if (current_window != null)
            windows_list.Add(data);
        else
            open(data, false);
    }

    public static void show_modal_window(EGameWindow window_name, object init_params = null, Action<WindowData> on_close = null)
    {
        open(new WindowData(window_name, init_params, on_close), true);
    }

    /// <summary>
    /// Queues the window without showing it. A window without a prefab is not queued, and a window
    /// type that is OnlyOneInList is not queued twice.
    /// </summary>
    public static void add_window_to_show_list(EGameWindow window_name, object init_params = null, Action<WindowData> on_close = null)
    {
        GameObject prefab = load(window_name);
        if (prefab == null)
            return;

        WindowBase window = prefab.GetComponent<WindowBase>();
        if ((window == null || window.OnlyOneInList()) && windows_list.Exists(d => d.window_name == window_name))
            return;

        windows_list.Add(new WindowData(window_name, init_params, on_close));
    }

    /// <summary>
    /// Shows the queued windows one after another; on_all_closed is called once the last has closed.
    /// </summary>
    public static void show_windows_list(Action on_all_closed = null)
    {
        on_list_closed += on_all_closed;
        if (current_window == null)
            show_next();
    }

    public static void clear_window_list()
    {
        windows_list.Clear();
    }

    /// <summary>
    /// Called by a window when its hide has ended: the next queued window shows.
    /// </summary>
    public static void OnWindowClose(WindowBase window)
    {
        if (modal_window != null && modal_window.window == window)
        {
            modal_window = null;
        }
        else if (current_window != null && current_window.window == window)
        {
            current_window = null;
            show_next();
        }
    }

    /// <summary>
    /// Removes the open windows at once (no hide, no close actions) and drops the queue and its
    /// listener; ScreenManager does this when the screen they belong to goes.
    /// </summary>
    internal static void close_all()
    {
        foreach (WindowData data in new WindowData[] { current_window, modal_window })
        {
            if (data != null && data.window != null)
                UnityEngine.Object.Destroy(data.window.gameObject);
        }

        current_window = null;
        modal_window = null;
        windows_list.Clear();
        on_list_closed = null;
    }

    static void show_next()
    {
        while (current_window == null && windows_list.Count > 0)
        {
            WindowData data = windows_list[0];
            windows_list.RemoveAt(0);
            open(data, false);
        }

        if (current_window == null && on_list_closed != null)
        {
            Action action = on_list_closed;
            on_list_closed = null;
            action();
        }
    }

    static GameObject load(EGameWindow window_name)
    {
        GameObject prefab = Resources.Load("prefabs/windows/" + window_name.ToString()) as GameObject;
        if (prefab == null)
            Debug.LogError("WindowManager: no prefab for " + window_name);
        return prefab;
    }

    /// <summary>
    /// Makes the window, hands it its data and close action, then Init and show. A window without
    /// a prefab is skipped.
    /// </summary>
    static void open(WindowData data, bool modal)
    {
        GameObject prefab = load(data.window_name);
        if (prefab == null)
            return;

        if (modal)
            modal_window = data;
        else
            current_window = data;

        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.name = data.window_name.ToString();
        ScreenManager.attach(go.transform);

        data.window = go.GetComponent<WindowBase>();
        data.window.windowData = data;
        data.window.OnWindowCloseAction = data.on_close;
        data.window.Init(data.init_params);
        data.window.show();
    }
}
