using System.Collections;
using UnityEngine;
using OnePF;

/// <summary>
/// Fetches the banner (its JSON, then its picture) from the promo host once, and shows it in wnd_banner.
/// </summary>
public class BannerController : MonoBehaviour {
    private static string base_url = "http://promo.example/banner.json";

    public static BannerController _instance;

    private Banner banner;

    public static void Init() {
        if ( _instance == null ) {
            GameObject go = new GameObject( "BannerController" );
            DontDestroyOnLoad( go );
            _instance = go.AddComponent<BannerController>();
            _instance.StartCoroutine( _instance.WebRequest() );
        }
    }

    // Window_Banner destroys the texture when it closes, so a banner shows once.
    public static bool CanShowBanner() {
        return _instance != null && _instance.banner != null && _instance.banner.texture != null;
    }

    IEnumerator WebRequest() {
        WWW w = new WWW( base_url );
        yield return w;
        if ( w.error == null ) {
            JSON json = new JSON( w.text );
            string image_url = json.ToString( "image" );
            if ( image_url != string.Empty ) {
                WWW image = new WWW( image_url );
                yield return image;
                if ( image.error == null ) {
                    banner = new Banner( image.texture, json.ToString( "url" ) );
                }
                image.Dispose();
            }
        }
        w.Dispose();
    }

    public void ShowBanner() {
        WindowManager.show_window( EGameWindow.wnd_banner, banner, null );
    }
}
