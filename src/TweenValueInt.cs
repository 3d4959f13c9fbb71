using UnityEngine;

/// <summary>
/// Tweens an int (rounded) from `from` to `to`. Each step, when target is set, the value goes to
/// target's functionName by SendMessage.
/// </summary>
public class TweenValueInt : UITweener {
	public int from;
	public int to;
	public int value;
	public Transform target;
	public string functionName;

	protected override void OnUpdate(float factor, bool isFinished) {
		value = Mathf.RoundToInt(from + (to - from) * factor);
		if (target != null && !string.IsNullOrEmpty(functionName))
			target.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Tweens from the current value to `to`.
	/// </summary>
	public static TweenValueInt Begin(GameObject go, float duration, int to) {
		TweenValueInt comp = UITweener.Begin<TweenValueInt>(go, duration);
		comp.from = comp.value;
		comp.to = to;
		return comp;
	}

	public static TweenValueInt Begin(GameObject go, float duration, int from, int to) {
		TweenValueInt comp = Begin(go, duration, to);
		comp.from = from;
		return comp;
	}
}
