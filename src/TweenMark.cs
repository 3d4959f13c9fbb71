/*
 * Scales an object by the win-element curve in unscaled time and removes itself once elapsed time
 * reaches the curve's last key time, which Begin stores as playTime.
 */
using UnityEngine;

public class TweenMark : IgnoreTimeScale
{
	float elapsed = 0;
	float playTime = 0;
	AnimationCurve curve;

	Vector3 m_scale = Vector3.one;

	void Update()
	{
		float deltaTime = UpdateRealTimeDelta();
		elapsed += deltaTime;

		transform.localScale = m_scale * curve.Evaluate(elapsed);

		if (elapsed >= playTime)
			Destroy(this);
	}

	public static TweenMark Begin(GameObject go, Vector3 scale)
	{
		TweenMark comp = go.AddComponent<TweenMark>();
		comp.curve = SlotTweenManager.get_curve(ETweenType.elemet_win);
		comp.m_scale = scale;

		foreach (var key in comp.curve.keys)
		{
			if (key.time > comp.playTime)
				comp.playTime = key.time;
		}

		return comp;
	}
}
