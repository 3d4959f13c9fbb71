using UnityEngine;

/// <summary>
/// A banner from the promo host: its picture and the url a click opens.
/// </summary>
public class Banner {
    public Texture2D texture;
    public string url;

    public Banner( Texture2D texture, string url ) {
        this.texture = texture;
        this.url = url;
    }
}
