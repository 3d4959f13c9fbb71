using UnityEngine;

/// <summary>
/// Scale curves of the game's tweens; the time of the last key is the tween's length.
/// </summary>
public class SlotTweenManager {
	public static AnimationCurve get_curve(ETweenType type) {
		switch (type) {
			case ETweenType.window_show:
				// Grows from almost nothing, overshoots a little and settles at full size.
				return new AnimationCurve(new Keyframe(0f, 0.01f), new Keyframe(0.2f, 1.1f), new Keyframe(0.3f, 1f));
			case ETweenType.window_hide:
				return new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.2f, 0.01f));
			case ETweenType.elemet_win:
				return new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.25f, 1.2f), new Keyframe(0.5f, 1f));
		}
		return new AnimationCurve();
	}
}
