using UnityEngine;

/// <summary>
/// Draws a line of lineWidth through points: one quad per segment, textured with the atlas
/// sprite and tinted with the widget colour.
/// </summary>
public class UILineRenderer : UIWidget {
	public UIAtlas atlas;
	public string spriteName;
	public float lineWidth = 1f;
	public Vector3[] points = new Vector3[0];

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols) {
		Rect uv = new Rect(0f, 0f, 1f, 1f);
		UIAtlas.Sprite sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sprite != null && atlas.texture != null)
			uv = NGUIMath.ConvertToTexCoords(sprite.outer, atlas.texture.width, atlas.texture.height);
		float half_width = lineWidth * 0.5f;
		for (int i = 1; i < points.Length; i++) {
			Vector3 side = RotateVector((points[i] - points[i - 1]).normalized * half_width, 90);
			verts.Add(points[i - 1] - side);
			verts.Add(points[i - 1] + side);
			verts.Add(points[i] + side);
			verts.Add(points[i] - side);
			uvs.Add(new Vector2(uv.xMin, uv.yMin));
			uvs.Add(new Vector2(uv.xMin, uv.yMax));
			uvs.Add(new Vector2(uv.xMax, uv.yMax));
			uvs.Add(new Vector2(uv.xMax, uv.yMin));
			for (int c = 0; c < 4; c++)
				cols.Add(color);
		}
	}

	/// <summary>
	/// Rotates v by degrees (counter-clockwise) in the XY plane; z is kept.
	/// </summary>
	public static Vector3 RotateVector(Vector3 v, float degrees) {
		float rad = degrees * Mathf.Deg2Rad;
		float cos = Mathf.Cos(rad);
		float sin = Mathf.Sin(rad);
		return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
	}
}
