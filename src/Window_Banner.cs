/*
 * Displays a Banner's texture. Init builds a new material for it, sizes the widget pixel-perfect
 * and moves the close button to the top-right corner. A click opens the banner's URL and hides the
 * window, and closing destroys the texture and material.
 */
using UnityEngine;

public class Window_Banner : WindowBase 
{
    public UITexture bannerTexture;
    public UIButton buttonClose;
    
    private Banner banner;
    
    public override EGameWindow GetWindowType() {return EGameWindow.wnd_banner;}
    
    public override void Init(object init_params)
    {        
        if ((init_params != null) && (init_params is Banner)) 
        { 
            banner = (Banner)init_params;
            bannerTexture.material = new Material(Shader.Find ("Unlit/Transparent Colored"));
            bannerTexture.material.mainTexture = banner.texture;            
            bannerTexture.MakePixelPerfect();
            
            Vector2 sizeBanner = new Vector2(banner.texture.width, banner.texture.height);
            Vector3 localPos = buttonClose.transform.localPosition;
            // Example: a 400 by 200 texture puts the button at (200, 100), half its width and
            // height from the centre.
            localPos.x = sizeBanner.x * 0.5f;
            localPos.y = sizeBanner.y * 0.5f;
            buttonClose.transform.localPosition = localPos;
        }
    }
    
    private void OnBannerClick()
    {
        if (banner != null && !string.IsNullOrEmpty(banner.url))
        {
            Application.OpenURL(banner.url);
            // Without a URL, a click does nothing.
            this.hide();
        }
    }
    
    public override void OnWindowClose()
    {
        // The banner's texture is destroyed along with the material, so the Banner object cannot
        // show it again.
        DestroyImmediate(bannerTexture.material.mainTexture);
        DestroyImmediate(bannerTexture.material);
    }
}
