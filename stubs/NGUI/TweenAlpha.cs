// Stand-in for NGUI's TweenAlpha: fades the widget on the object, or every widget under it.
using System;
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIWidget[] Widgets()
	{
		UIWidget widget = GetComponent<UIWidget>();
		return widget != null ? new UIWidget[] { widget } : GetComponentsInChildren<UIWidget>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = from + (to - from) * factor;
		foreach (UIWidget widget in Widgets())
			widget.alpha = alpha;
	}

	/// <summary>
	/// Fades from the current alpha to alpha.
	/// </summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = UITweener.Begin<TweenAlpha>(go, duration);
		UIWidget[] widgets = comp.Widgets();
		comp.from = widgets.Length > 0 ? widgets[0].alpha : 1f;
		comp.to = alpha;
		return comp;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float from, float to, Action<UITweener> onEnd = null)
	{
		TweenAlpha comp = Begin(go, duration, to);
		comp.from = from;
		if (onEnd != null)
			comp.OnEndTweenAction = onEnd;
		return comp;
	}
}
