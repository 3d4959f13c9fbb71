/// <summary>
/// Runs the lobby screen: on start it sets up the promo button, banners and a downloaded logo, and
/// its button handlers open other screens or the wheel window. On back it tries, in order,
/// Chartboost's own back handling, one cached interstitial, a banner, and otherwise starts
/// notifications and quits.
/// </summary>
public class ScreenLobby:ScreenBase
{   
    public UnityEngine.GameObject promoButton;

    /// <summary>
    /// Set once an interstitial is shown, so later back presses on this instance skip straight to
    /// the banner or quit.
    /// </summary>
    private bool showCBAdd = false;

    public override EScreen GetScreenType()
    {
        return EScreen.lobby;
    }
    
    public override void Start()
    {
        base.Start();
        InitPromo();
        InitBanners();
        InitLogo();
    }
    
    private void InitLogo()
    {
        UnityEngine.GameObject tex = new UnityEngine.GameObject("Logo");
        tex.transform.parent = this.transform;
        tex.transform.localPosition = new UnityEngine.Vector3(0,286,0);
        tex.AddComponent<UITexture>();
        UITextureDownloader downloader = tex.AddComponent<UITextureDownloader>();
        downloader.transparent = true;
        downloader.use_pixel_perfect = true;     
        downloader.texture_name = "maniacs_logo";
        
        // With use_ok_mobile on, the default logo name is replaced: "English" gets indiana_logo,
        // any other language the _ru variant.
        if (World.instance.use_ok_mobile)
        {
            if (Localization.instance.currentLanguage == "English")
                downloader.texture_name = "indiana_logo";
            else
                downloader.texture_name = "indiana_logo_ru";
        }
        
        downloader.Download();
    }

    private void InitPromo()
    {
        PromoController.Init(promoButton);
    }

    private void InitBanners()
    {
        BannerController.Init();
    }
    
    private void on_button_map()
    {
        ScreenManager.load_screen(EScreen.map_screen);
    }

    private void on_button_museum()
    {
        ScreenManager.load_screen(EScreen.museum);
    }

    private void on_button_bonus()
    {
    }

    private void on_button_wheel()
    {
        WindowManager.show_window(EGameWindow.wnd_wheel_fortune, null, null);
    }

    public override void OnBack()
    {     
        // A true result means Chartboost consumed the back press, so nothing else runs.
        if (Chartboost.CBBinding.onBackPressed())
            return;

        if (!showCBAdd && World.use_chartboost && Chartboost.CBBinding.hasCachedInterstitial("Default"))
        {
            Chartboost.CBBinding.showInterstitial("Default");
            showCBAdd = true;
            return;
        }

        if (BannerController.CanShowBanner())
        {
            BannerController._instance.ShowBanner();
        }
        else
        {
            // Notifications are started before Quit, which is reached only when no banner can be
            // shown.
            NotificationUtils.StartNotification();
            UnityEngine.Application.Quit();
        }
    }
}
