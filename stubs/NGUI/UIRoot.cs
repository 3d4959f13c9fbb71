// Stand-in for NGUI's UIRoot: scales the UI so that manualHeight units fill the screen height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualHeight = 480;

	/// <summary>
	/// The root's scale: the screen is 2 world units high.
	/// </summary>
	public float GetScaleCoeff()
	{
		return 2f / manualHeight;
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void Update()
	{
		transform.localScale = Vector3.one * GetScaleCoeff();
	}
}
