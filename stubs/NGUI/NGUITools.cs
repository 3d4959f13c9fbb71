// Stand-in for NGUI's NGUITools: adding children and widgets, activation.
using System.Linq;
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Adds a child widget drawn above every widget already under go.
	/// </summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = go.GetComponentsInChildren<UIWidget>().Select(w => w.depth + 1).DefaultIfEmpty(0).Max();
		T widget = AddChild<T>(go);
		widget.depth = depth;
		return widget;
	}
}
