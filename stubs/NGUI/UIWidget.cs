// Stand-in for NGUI's UIWidget: keeps a widget's colour, depth, pivot and material, and fills its
// geometry when marked as changed; nothing is drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth = 0;
	public Pivot pivot = Pivot.Center;
	[SerializeField] protected Material mMat;

	BetterList<Vector3> mVerts = new BetterList<Vector3>();
	BetterList<Vector2> mUVs = new BetterList<Vector2>();
	BetterList<Color> mCols = new BetterList<Color>();

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public virtual Material material
	{
		get { return mMat; }
		set { mMat = value; }
	}

	/// <summary>
	/// The game's way of swapping the material.
	/// </summary>
	public Material materialEx
	{
		get { return material; }
		set { material = value; }
	}

	public Texture mainTexture
	{
		get { Material mat = material; return mat != null ? mat.mainTexture : null; }
		set
		{
			if (material == null)
				material = new Material(Shader.Find("Unlit/Transparent Colored"));
			material.mainTexture = value;
		}
	}

	/// <summary>
	/// Sizes the widget to its texture, one unit per pixel.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null)
			transform.localScale = new Vector3(tex.width, tex.height, 1f);
	}

	public void MarkAsChanged()
	{
		mVerts.Clear();
		mUVs.Clear();
		mCols.Clear();
		OnFill(mVerts, mUVs, mCols);
	}

	/// <summary>
	/// One quad over the widget's unit rect, placed by the pivot.
	/// </summary>
	public virtual void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
	{
		FillQuad(verts, uvs, cols, new Rect(0f, 0f, 1f, 1f));
	}

	protected void FillQuad(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols, Rect uv)
	{
		float x = -((int)pivot % 3) * 0.5f;
		float y = ((int)pivot / 3) * 0.5f - 1f;
		verts.Add(new Vector3(x, y, 0f));
		verts.Add(new Vector3(x, y + 1f, 0f));
		verts.Add(new Vector3(x + 1f, y + 1f, 0f));
		verts.Add(new Vector3(x + 1f, y, 0f));
		uvs.Add(new Vector2(uv.xMin, uv.yMin));
		uvs.Add(new Vector2(uv.xMin, uv.yMax));
		uvs.Add(new Vector2(uv.xMax, uv.yMax));
		uvs.Add(new Vector2(uv.xMax, uv.yMin));
		for (int i = 0; i < 4; i++)
			cols.Add(color);
	}
}
