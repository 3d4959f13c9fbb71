using UnityEngine;

/// <summary>
/// Scales an object by `scale` times the SlotTweenManager curve of its type; at the end it sends
/// functionName to eventReciever.
/// </summary>
public class SlotTweenScale : UITweener {
	public GameObject eventReciever;
	public string functionName;

	private AnimationCurve curve;
	private Vector3 scale = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) {
		transform.localScale = scale * curve.Evaluate(factor * duration);
		if (isFinished && eventReciever != null && !string.IsNullOrEmpty(functionName))
			eventReciever.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}

	public static SlotTweenScale Begin(GameObject go, ETweenType type, Vector3 scale) {
		AnimationCurve curve = SlotTweenManager.get_curve(type);
		float length = 0f;
		foreach (Keyframe key in curve.keys) {
			if (key.time > length)
				length = key.time;
		}
		SlotTweenScale comp = UITweener.Begin<SlotTweenScale>(go, length);
		comp.curve = curve;
		comp.scale = scale;
		comp.eventReciever = null;
		comp.functionName = null;
		return comp;
	}
}
