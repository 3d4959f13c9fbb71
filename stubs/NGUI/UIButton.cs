// Stand-in for NGUI's UIButton: a button is enabled while its collider is, and greys its widget
// when disabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;

	public bool isEnabled
	{
		get { Collider col = collider; return col != null && col.enabled; }
		set
		{
			Collider col = collider;
			if (col != null)
				col.enabled = value;
			UIWidget widget = GetComponentInChildren<UIWidget>();
			if (widget != null)
				widget.color = value ? defaultColor : Color.gray;
		}
	}
}
