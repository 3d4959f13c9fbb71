using System;
using UnityEngine;

/// <summary>
/// Loads shared resources by name from Resources; the callback always comes, with the resource
/// as sender, or null when it is absent.
/// </summary>
public class ResourcesDownloader {
	public static void Download(string name, EResourceType type, EventHandler callback) {
		object resource = null;
		switch (type) {
			case EResourceType.atlas:
				GameObject go = Resources.Load("atlases/" + name) as GameObject;
				UIAtlas atlas = go != null ? go.GetComponent<UIAtlas>() : null;
				if (atlas != null) {
					atlas.name = name;
					resource = atlas;
				}
				break;
		}
		callback(resource, EventArgs.Empty);
	}
}
