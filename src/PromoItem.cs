/*
 * Fills one promo row from a JSON object and, when an icon url is given and a texture exists,
 * downloads the icon in a coroutine; the row's url is opened on click. Init must run before a
 * click can open anything, since url starts empty.
 */
using System.Collections;
using UnityEngine;
using OnePF;

/// <summary>
/// One promo of the promo window: name, description and icon from the promo JSON; a click opens its url.
/// </summary>
public class PromoItem : MonoBehaviour {
    public UILabel labelName;
    public UILabel labelDescription;
    public UITexture textureIcon;

    private string url = string.Empty;

    public void Init( JSON promo ) {
        labelName.text = promo.ToString( "name" );
        labelDescription.text = promo.ToString( "description" );
        url = promo.ToString( "url" );
        string icon_url = promo.ToString( "icon" );
        if ( textureIcon != null && icon_url != string.Empty ) {
            StartCoroutine( LoadIcon( icon_url ) );
        }
    }

    IEnumerator LoadIcon( string icon_url ) {
        WWW www = new WWW( icon_url );
        // On error the texture keeps what it had; the request is disposed either way.
        yield return www;
        if ( www.error == null ) {
            textureIcon.material = new Material( Shader.Find( "Unlit/Transparent Colored" ) );
            textureIcon.material.mainTexture = www.texture;
            textureIcon.MakePixelPerfect();
        }
        www.Dispose();
    }

    void OnClick() {
        if ( url != string.Empty ) {
            Application.OpenURL( url );
        }
    }
}
