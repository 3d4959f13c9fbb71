using System;
using UnityEngine;

public class UIGamePanelHandler : MonoBehaviour {

    public static UIGamePanelHandler instance;

    /// <summary>
    /// Raised with is_visible when a slide of the panel ends.
    /// </summary>
    public static event Action<bool> OnEndTweenPanel;

    public Transform panel;
    public UIGamePanelItem[] items;

    bool is_visible = false;
    bool process = false;

    Vector3 hide_pos = new Vector3(740f, 0f, 0f);
    Vector3 vis_pos = new Vector3(540f, 0f, 0f);
    float hide_time = 0.2f;

    void Awake() {
        instance = this;
        UISlotController.OnGameMarkFound += OnGameMarkFound;
    }

    void Start() {
        for (int i = 0; i < items.Length; i++) {
            items[i].Init(items[i].extraMark, this);
        }
    }

    void OnDestroy() {
        UISlotController.OnGameMarkFound -= OnGameMarkFound;
    }

    /// <summary>
    /// The panel item that collects the mark type, or null when none does.
    /// </summary>
    public static UIGamePanelItem GetGamePanelByType(EExtraMarkType markType) {
        foreach (UIGamePanelItem item in instance.items) {
            if (item.extraMark == markType)
                return item;
        }
        return null;
    }

    /// <summary>
    /// A game mark that a panel item collects queues the window that flies it to the panel.
    /// </summary>
    void OnGameMarkFound(EExtraMarkType markType, int count) {
        if (GetGamePanelByType(markType) != null)
            WindowManager.add_window_to_show_list(EGameWindow.wnd_add_game_mark, UISlotController.instance.GetSpritesByType(markType), null);
    }

    /// <summary>
    /// process blocks further clicks until the slide tween ends, so a quick double tap cannot start
    /// two opposite tweens.
    /// </summary>
    void on_button_click() {
        if (process)
            return;
        process = true;
        ShowPanel(!is_visible);
    }

    /// <summary>
    /// Calls from code skip the process guard. is_visible changes at once, before the 0.2 s slide
    /// finishes.
    /// </summary>
    internal void ShowPanel(bool _show) {
        TweenPosition tw = TweenPosition.Begin(panel.gameObject, hide_time, _show ? vis_pos : hide_pos);
        tw.OnEndTweenAction = OnEndTween;
        is_visible = _show;
    }

    private void OnEndTween(UITweener sender) {
        process = false;
        if (OnEndTweenPanel != null)
            OnEndTweenPanel(is_visible);
    }
}
