/*
 * Downloads an image from a URL on a temporary GameObject that runs the coroutine. The texture is
 * passed to the callback, then the host object is destroyed, so Download is the only call needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookImageDownloader : MonoBehaviour {
    static public void Download( string url, Action<Texture2D> callBackAction ) {
        GameObject o = new GameObject( "ImageDownloader" );
        FacebookImageDownloader fid = o.AddComponent<FacebookImageDownloader>();
        fid.Init( url, callBackAction );
    }

    System.Action<Texture2D> onDownloadComplite;

    string url = string.Empty;
    public void Init( string url, Action<Texture2D> callBackAction  ) {
        onDownloadComplite = callBackAction;
        this.url = url;
        StartCoroutine( "load_image", url );
    }

    IEnumerator load_image( string _path ) {
        WWW www = new WWW( _path );
        yield return www;

        // LoadImageIntoTexture resizes this 256x256 placeholder to the downloaded image's size.
        Texture2D image = new Texture2D( 256, 256, TextureFormat.RGB24, false );
        www.LoadImageIntoTexture( image );

        if ( onDownloadComplite != null ) {
            onDownloadComplite( image );
        }

        Destroy( gameObject );
    }
}
