using UnityEngine;

/// <summary>
/// Loads the texture "textures/&lt;name&gt;" into the UITexture on its object.
/// </summary>
public class SlotTextureLoader : MonoBehaviour {
	public string texture_name = string.Empty;

	/// <summary>
	/// Loads texture_name, keeping the widget's size.
	/// </summary>
	public void load() {
		load_texture_by_name(texture_name, false);
	}

	public void load_texture_by_name(string name, bool pixel_perfect) {
		texture_name = name;
		Texture texture = Resources.Load("textures/" + name) as Texture;
		UITexture uiTexture = GetComponent<UITexture>();
		if (texture == null || uiTexture == null)
			return;
		uiTexture.mainTexture = texture;
		if (pixel_perfect)
			uiTexture.MakePixelPerfect();
	}
}
