// Stand-in for NGUI's UISprite: a widget showing one sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	protected Rect mOuterUV = new Rect(0f, 0f, 1f, 1f);

	public UIAtlas.Sprite sprite
	{
		get { return atlas != null ? atlas.GetSprite(spriteName) : null; }
	}

	public override Material material
	{
		get { return atlas != null ? atlas.spriteMaterial : mMat; }
	}

	/// <summary>
	/// Sizes the widget to the sprite, one unit per pixel.
	/// </summary>
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = sprite;
		if (sp != null)
			transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
	}

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color> cols)
	{
		UIAtlas.Sprite sp = sprite;
		Texture tex = mainTexture;
		if (sp != null && tex != null)
			mOuterUV = NGUIMath.ConvertToTexCoords(sp.outer, tex.width, tex.height);
		FillQuad(verts, uvs, cols, mOuterUV);
	}
}
