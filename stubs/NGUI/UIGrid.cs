// Stand-in for NGUI's UIGrid: lays its active children out in a row or a column of cells.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>
	/// Children go in order of their names; otherwise in child order.
	/// </summary>
	public bool sorted = true;
	/// <summary>
	/// Set it to lay the children out on the next update.
	/// </summary>
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
				children.Add(child);
		}
		if (sorted)
			children = children.OrderBy(t => t.gameObject.name, StringComparer.Ordinal).ToList();
		for (int i = 0; i < children.Count; i++)
		{
			float z = children[i].localPosition.z;
			children[i].localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
		}
	}
}
