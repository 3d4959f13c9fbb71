/// <summary>
/// Kinds of resource ResourcesDownloader can load.
/// </summary>
public enum EResourceType {
	atlas
}
