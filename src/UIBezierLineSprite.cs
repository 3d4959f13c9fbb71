/*
 * An NGUI sprite whose geometry is a ribbon of quads along a BezierLine. FillSegment and
 * FillSubSegment append quads to the v, u and c lists, and OnFill copies every stored quad into
 * NGUI's buffers when the widget rebuilds. Callers must therefore call MarkAsChanged after
 * filling.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBezierLineSprite : UISprite
{
	bool inited = false;
	
	Vector2 u1;
	Vector2 u2;

	List<Vector3> v = new List<Vector3>();
	List<Vector2> u = new List<Vector2>();
	List<Color> c = new List<Color>();
	
	float half_width = 8f;
	
	void Start()
	{
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Reads the sprite's outer rectangle as texture coordinates; the fill methods run this on
	/// first use.
	/// </summary>
	void Init()
	{
		mOuterUV = NGUIMath.ConvertToTexCoords(sprite.outer, atlas.texture.width, atlas.texture.height);
		u1 = new Vector2(mOuterUV.xMin, mOuterUV.yMin);
		u2 = new Vector2(mOuterUV.xMax, mOuterUV.yMax);
		inited = true;
	}
	
	public void FillSegment(BezierLine line, int segment_id)
	{
		if (!inited)
			Init();
		
		BezierSegment curr_segment = line.GetSegment(segment_id);
		
		// Sub-segments 1 to n-1 cover t from 0 to 1, one quad each.
		for (int i = 1; i < curr_segment.segments_per_line; i++)
		{
			 FillSubSegment(line, curr_segment, i);
		}

		MarkAsChanged();
	}

	public void FillSubSegment(BezierLine line, BezierSegment bs, int sub_segment_id)
	{
		if (!inited)
			Init();
		
		float t1 = (sub_segment_id - 1f) / (bs.segments_per_line - 1);
		float t2 = (sub_segment_id + 0f) / (bs.segments_per_line - 1);
		
		Vector3 curr_point = line.Evaluate(t1, bs);
		Vector3 next_point = line.Evaluate(t2, bs);
		
		// The corners lie half_width to either side of the chord between two samples, using the
		// chord direction passed to RotateVector with -90 and 90, which makes a band 16 units
		// wide.
		Vector3 l1 = curr_point + UILineRenderer.RotateVector((next_point - curr_point).normalized * half_width, -90);
		Vector3 l2 = curr_point + UILineRenderer.RotateVector((next_point - curr_point).normalized * half_width, 90);
		Vector3 l3 = next_point + UILineRenderer.RotateVector((next_point - curr_point).normalized * half_width, 90);
		Vector3 l4 = next_point + UILineRenderer.RotateVector((next_point - curr_point).normalized * half_width, -90);
		
		v.Add(l1);
		v.Add(l2);
		v.Add(l3);
		v.Add(l4);
		
		// Each quad maps the full sprite rectangle, in the same corner order as its vertices.
		u.Add(u2);
		u.Add(new Vector2(u2.x, u1.y));
		u.Add(u1);
		u.Add(new Vector2(u1.x, u2.y));
		
		c.Add(Color.white);
		c.Add(Color.white);
		c.Add(Color.white);
		c.Add(Color.white);
	}
	
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
	{
		v.ForEach(vv => { verts.Add(vv); });
		u.ForEach(uu => { uvs.Add(uu); });
		c.ForEach(cc => { cols.Add(cc); });
	}
}
