using UnityEngine;

/// <summary>
/// Loads one screen at a time from the prefabs "prefabs/screens/&lt;EScreen&gt;" under the UI root.
/// Its one component lives on a "ScreenManager" object made with the first screen or window; it
/// sends the back key to the top window, or to the screen when no window is open.
/// </summary>
public class ScreenManager : MonoBehaviour
{
    static ScreenManager instance;
    static UIRoot root;
    static ScreenBase current_screen;

    /// <summary>
    /// True while the screen loaded last was loaded because a new theme opened.
    /// </summary>
    public static bool theme_opened { get; private set; }

    public static UIRoot get_root()
    {
        if (root == null)
            root = (UIRoot)Object.FindObjectOfType(typeof(UIRoot));
        return root;
    }

    public static ScreenBase get_current_screen()
    {
        return current_screen;
    }

    public static GameObject get_current_screen_object()
    {
        return current_screen != null ? current_screen.gameObject : null;
    }

    /// <summary>
    /// Loads the screen and closes the windows of the old one.
    /// </summary>
    public static void load_screen(EScreen screen)
    {
        load_screen(screen, false, true);
    }

    /// <summary>
    /// new_theme: the screen is loaded because a theme opened (the map then flies to it).
    /// close_windows: false when the caller deals with the windows itself, as a window that loads
    /// the screen from its own close does.
    /// </summary>
    public static void load_screen(EScreen screen, bool new_theme, bool close_windows)
    {
        GameObject prefab = Resources.Load("prefabs/screens/" + screen.ToString()) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("ScreenManager: no prefab for " + screen);
            return;
        }

        if (close_windows)
            WindowManager.close_all();
        if (current_screen != null)
            Destroy(current_screen.gameObject);

        theme_opened = new_theme;
        GameObject screen_object = (GameObject)Instantiate(prefab);
        screen_object.name = screen.ToString();
        attach(screen_object.transform);

        current_screen = screen_object.GetComponent<ScreenBase>();
        if (current_screen != null)
            current_screen.screen_type = screen;
    }

    /// <summary>
    /// Puts a screen or window under the UI root at its origin; the first one also makes the
    /// object that watches the back key.
    /// </summary>
    internal static void attach(Transform t)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("ScreenManager");
            instance = go.AddComponent<ScreenManager>();
            DontDestroyOnLoad(go);
        }

        if (get_root() != null)
            t.parent = get_root().transform;
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
    }

    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;

        WindowData top = WindowManager.modal_window != null ? WindowManager.modal_window : WindowManager.current_window;
        if (top != null && top.window != null)
            top.window.OnBack();
        else if (current_screen != null)
            current_screen.OnBack();
    }
}
