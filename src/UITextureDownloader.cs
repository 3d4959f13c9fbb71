using UnityEngine;

/// <summary>
/// Loads the texture "textures/&lt;texture_name&gt;" into the UITexture on its object, with a
/// transparent or an opaque material; the material goes with the object when unload_on_destroy.
/// </summary>
public class UITextureDownloader : MonoBehaviour {
	public bool transparent;
	public bool use_pixel_perfect;
	public string texture_name = string.Empty;
	public bool unload_on_destroy = true;

	private Material material;

	public void Download() {
		Texture texture = Resources.Load("textures/" + texture_name) as Texture;
		UITexture uiTexture = GetComponent<UITexture>();
		if (texture == null || uiTexture == null)
			return;
		material = new Material(Shader.Find(transparent ? "Unlit/Transparent Colored" : "Unlit/Texture"));
		material.mainTexture = texture;
		uiTexture.material = material;
		if (use_pixel_perfect)
			uiTexture.MakePixelPerfect();
	}

	void OnDestroy() {
		if (unload_on_destroy && material != null)
			Destroy(material);
	}
}
