using System;
using UnityEngine;

/// <summary>
/// Tweens a float from `from` to `to`. Each step the value goes to ActionValue (boxed float) and,
/// when target is set, to target's customFunction by SendMessage.
/// </summary>
public class TweenValue : UITweener {
	public float from;
	public float to;
	public float value;
	public Action<object> ActionValue;
	public Transform target;
	public string customFunction;

	protected override void OnUpdate(float factor, bool isFinished) {
		value = from + (to - from) * factor;
		if (ActionValue != null)
			ActionValue(value);
		if (target != null && !string.IsNullOrEmpty(customFunction))
			target.SendMessage(customFunction, value, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Tweens from the current value to `to`.
	/// </summary>
	public static TweenValue Begin(GameObject go, float duration, float to) {
		TweenValue comp = UITweener.Begin<TweenValue>(go, duration);
		comp.from = comp.value;
		comp.to = to;
		return comp;
	}

	public static TweenValue Begin(GameObject go, float duration, float from, float to) {
		TweenValue comp = Begin(go, duration, to);
		comp.from = from;
		return comp;
	}

	/// <summary>
	/// Writes string.Format(format, value) into the UILabel on target each step.
	/// </summary>
	public static TweenValue BeginUILabel(GameObject go, Transform target, float duration, float from, float to, string format) {
		TweenValue comp = Begin(go, duration, from, to);
		comp.target = target;
		UILabel label = target.GetComponent<UILabel>();
		comp.ActionValue = (object v) => { label.text = string.Format(format, v); };
		return comp;
	}

	/// <summary>
	/// Sets the sliderValue of the UISlider on target each step.
	/// </summary>
	public static TweenValue BeginUISlider(GameObject go, Transform target, float duration, float from, float to) {
		TweenValue comp = Begin(go, duration, from, to);
		comp.target = target;
		UISlider slider = target.GetComponent<UISlider>();
		comp.ActionValue = (object v) => { slider.sliderValue = (float)v; };
		return comp;
	}
}
