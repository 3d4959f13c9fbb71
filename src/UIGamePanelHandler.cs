using UnityEngine;

public class GamePanelPuzzleHandler : MonoBehaviour {

    public Transform panel;

    bool is_visible = false;
    bool process = false;

    Vector3 hide_pos = new Vector3(740f, 0f, 0f);
    Vector3 vis_pos = new Vector3(540f, 0f, 0f);
    float hide_time = 0.2f;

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
    }
}
