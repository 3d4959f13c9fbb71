using UnityEngine;

/// <summary>
/// The busy overlay shown over the UI while a purchase or a social request is under way.
/// </summary>
public static class Transition
{
    static GameObject overlay;

    public static void Set(bool show)
    {
        if (overlay == null)
        {
            if (!show)
                return;
            overlay = new GameObject("Transition");
            UIRoot root = ScreenManager.get_root();
            if (root != null)
                overlay.transform.parent = root.transform;
        }
        overlay.SetActive(show);
    }
}
