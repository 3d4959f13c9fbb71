/*
 * Stores a chain of cubic Bezier segments in parallel arrays: segment i runs from points[i] to
 * points[i+1], uses tangents[2i] and tangents[2i+1] as control points, and is sampled
 * segments_per_line[i] times. GetSegment copies one segment out, ApplaySegment writes an edited
 * copy back, and Evaluate gives a point on a segment.
 */
using UnityEngine;
using System;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class BezierLine : MonoBehaviour
{
    public UIRoot root;
	
	[SerializeField] public Vector3[] points = new Vector3[0];
	[SerializeField] public int[] segments_per_line = new int[0];
	[SerializeField] public Vector3[] tangents = new Vector3[0];

	[HideInInspector] public int current_segment_id = 0;
	

	void Awake()
	{
		if (root == null)
			root = ScreenManager.get_root();
	}

	public void AddPoint(Vector3 point)
	{
		// An empty line is seeded with the origin, so the first call leaves two points and one
		// segment.
		if (points.Length == 0)
		{
			Array.Resize(ref points, 1);
			points[0] = Vector3.zero;
		}

		int points_length = points.Length;
		Array.Resize(ref points, points_length + 1);
		points_length++;
		
		Array.Resize(ref segments_per_line, points_length - 1);
		// Two control points per segment: with 3 points the array holds 4 tangents.
		Array.Resize(ref tangents, (points_length - 2) * 2 + 2);
		
		points[points.Length - 1] = point;
		
		segments_per_line[segments_per_line.Length - 1] = 50;
		
		// New control points sit at (1, 1) offsets from the two endpoints, and each new segment
		// gets 50 samples.
		tangents[tangents.Length - 2] = points[points.Length - 2] + new Vector3(1f, 1f);
		tangents[tangents.Length - 1] = points[points.Length - 1] + new Vector3(1f, 1f);
	}
	
	public BezierSegment GetSegment(int idx)
	{
		if (idx >= segments_per_line.Length)
			return null;
		
		return new BezierSegment() {
			index = idx,
			point1  = points[idx], 
			point2  = points[idx + 1], 
			tangent1 = tangents[idx * 2],
			tangent2 = tangents[idx * 2 + 1],
			segments_per_line = segments_per_line[idx]
		};
	}
	
	public void SetCurrentSegment(int i)
	{
		current_segment_id = i;
	}
	
	/// <summary>
	/// Writes back by bs.index, because GetSegment returns a new object and edits to it do not
	/// reach the arrays until this call.
	/// </summary>
	public void ApplaySegment(BezierSegment bs)
	{
		int i = bs.index;
		
		points[i] = bs.point1;
		points[i + 1] = bs.point2;
		
		tangents[i * 2] = bs.tangent1;
		tangents[i * 2 + 1] = bs.tangent2;
		
		segments_per_line[i] = bs.segments_per_line;
	}
	
	public Vector3 Evaluate(float t, BezierSegment segment)
	{
		// Cubic Bernstein form: t = 0 returns point1 and t = 1 returns point2, while the tangents
		// pull the curve without lying on it.
		float rt = 1 - t;
		
		return rt * rt * rt * segment.point1 +
			3 * t * rt * rt * segment.tangent1 +
				3 * t * t * rt * segment.tangent2 +
				t * t * t * segment.point2;
	}
	
	public void OnDrawGizmosSelected() 
	{
		for (int i = 0; i < segments_per_line.Length; i++)
		{
			// current_segment_id only chooses which segment the gizmo highlights.
			Gizmos.color = i == current_segment_id ? Color.green : Color.blue;

			BezierSegment s = GetSegment(i);

			for (int j = 1; j < s.segments_per_line; j++)
			{
				float t1 = (j - 1f) / (s.segments_per_line - 1);
				float t2 = (j + 0f) / (s.segments_per_line - 1);

				Gizmos.DrawLine(Evaluate(t1, s) * root.GetScaleCoeff(), Evaluate(t2, s) * root.GetScaleCoeff());
			}
		}
	}
}

public class BezierSegment
{
	public int index;
	public Vector3 point1;
	public Vector3 tangent1;
	public Vector3 point2;
	public Vector3 tangent2;
	public int segments_per_line;
}
