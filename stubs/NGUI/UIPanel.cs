// Stand-in for NGUI's UIPanel: a clipped area of widgets, with the game's SetPanelPositionX.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	/// <summary>
	/// Centre of the clipped area in the panel's space.
	/// </summary>
	public Vector2 clipOffset = Vector2.zero;

	/// <summary>
	/// Keeps the panel's x within min..max; the clipped area stays where it was on screen.
	/// </summary>
	public void SetPanelPositionX(float min, float max)
	{
		Vector3 pos = transform.localPosition;
		float x = Mathf.Clamp(pos.x, min, max);
		clipOffset.x -= x - pos.x;
		pos.x = x;
		transform.localPosition = pos;
	}
}
