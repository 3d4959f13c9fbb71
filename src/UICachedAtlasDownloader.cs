using System;
using UnityEngine;

/// <summary>
/// Puts sprite_name of the atlas atlas_name (through ResourcesDownloader) into the UISprite on its
/// object.
/// </summary>
public class UICachedAtlasDownloader : MonoBehaviour {
	public string atlas_name = string.Empty;
	public string sprite_name = string.Empty;

	public void Download() {
		ResourcesDownloader.Download(atlas_name, EResourceType.atlas, OnAtlasDownloaded);
	}

	void OnAtlasDownloaded(object sender, EventArgs e) {
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null)
			return;
		if (sender is UIAtlas)
			sprite.atlas = (UIAtlas)sender;
		sprite.spriteName = sprite_name;
	}
}
