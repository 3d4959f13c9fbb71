// Stand-in for NGUI's UIAtlas: the sprites of one texture, found by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		/// <summary>
		/// Where the sprite lies on the texture, in pixels.
		/// </summary>
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();

	public Texture texture
	{
		get { return spriteMaterial != null ? spriteMaterial.mainTexture : null; }
	}

	public Sprite GetSprite(string name)
	{
		foreach (Sprite sp in spriteList)
		{
			if (sp.name == name)
				return sp;
		}
		return null;
	}
}
