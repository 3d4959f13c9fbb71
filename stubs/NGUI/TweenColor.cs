// Stand-in for NGUI's TweenColor: tweens the colour of the widget on the object (or under it).
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.color = from * (1f - factor) + to * factor;
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		UIWidget widget = go.GetComponentInChildren<UIWidget>();
		comp.from = widget != null ? widget.color : Color.white;
		comp.to = color;
		return comp;
	}
}
