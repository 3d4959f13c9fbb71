/// <summary>
/// Curves of SlotTweenManager: window show and hide, and the win pulse of a mark.
/// </summary>
public enum ETweenType {
	window_show,
	window_hide,
	elemet_win
}
