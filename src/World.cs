/*
 * Sets up the game's global state as a scene singleton. Awake publishes the instance and the price
 * manager. Start creates a mobile player and, if enabled, polls until a Facebook login or user
 * appears, then swaps in a Facebook player. A web page can call InitApi to pick the player from a
 * parameter string. Each player is initialized with OnPlayerInited, which loads the lobby, starts
 * timers, applies the theme and creates persistent service objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Reflection.Obfuscation(Exclude=true)]
public class World : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The static properties below read through it, so using them before Awake throws
    /// a null reference.
    /// </summary>
    public static World instance;

    public bool SingleMode = false;
    /// <summary>
    /// Replaced whenever the player source changes: Start, ChekFBInited and InitApi each assign a
    /// new Player.
    /// </summary>
    public static Player player;
    public ESocialPlatrfom socialPlatform;
    public ETheme start_theme;

    public bool debug = false;
    public bool use_facebook = false;
    public bool use_ok = false;
    public bool use_ok_mobile = false;
    public bool use_g_plus;

    private PriceManager m_priceManager;
    public static PriceManager priceManager 
    {
        get 
        {
            return instance.m_priceManager;
        }
    }
    
    public UIFont m_game_font;
    public static UIFont GameFont
    {
        get 
        {
            return instance.m_game_font;
        }
    }
    
    public UIAtlas m_game_atlas;
    public static UIAtlas GameAtlas
    {
        get 
        {
            return instance.m_game_atlas;
        }
    }
    
    public bool m_use_chartboost;
    public static bool use_chartboost
    {
        get
        {
            return instance.m_use_chartboost;
        }
    }
    
    
    internal UIGamePanelHandler gamePanelContainer;

    void Awake() 
    {
        // In single mode the Facebook coroutine in Start never runs, whatever the inspector says.
        if (SingleMode)
        {
            use_facebook = false;
        }
        
        m_priceManager = GameConfData.Instance.m_priceManager;
        
        Utils.debug = debug;
        instance = this;
    }

    // Use this for initialization
    void Start () 
    {
        player = new PlayerMobile();
        player.init(OnPlayerInited);
        if (use_facebook)
            StartCoroutine(ChekFBInited());
        
        // The subscribed handler is currently empty.
        Player.onLevelUpdated += OnPlayerLevelUp;
    }

    private IEnumerator ChekFBInited() 
    {
        // Polls every half second and stops as soon as either the login flag or the user flag
        // becomes true.
        while(!FacebookManager.isLoggedIn &&
            !FacebookManager.hasUser)
        {
            yield return new WaitForSeconds(0.5f);
        }
				
        player = new PlayerFacebook();
        player.init(OnPlayerInited);
        // Waits for isInited and then calls OnPlayerInited directly with null arguments.
        StartCoroutine( ChekPlayerInited() );
    }
	
    private IEnumerator ChekPlayerInited() 
    {
        while(!player.isInited)
        {
            yield return new WaitForSeconds(0.5f);
        }
        
        OnPlayerInited(null, null);
        
        yield return 0;
    }
	
    /// <summary>
    /// Runs callbac after sec seconds of scaled time. The caller must start it with StartCoroutine.
    /// </summary>
    public IEnumerator WaitAndCall(float sec, System.Action callbac)
    {
        yield return new WaitForSeconds(sec);
        callbac();
        yield return 0;
    }
    

    void OnEnable () 
    {
        if (m_use_chartboost)
        {
            // Initialize Chartboost plugin
            Chartboost.CBBinding.init(GameConfData.Instance.m_ChartboostAppId, GameConfData.Instance.m_ChartboostAppSignature);
            // Caches an interstitial for the "Default" location so it can be shown without a load
            // delay.
            Chartboost.CBBinding.cacheInterstitial("Default");
        }
    }
    
    void OnApplicationPause(bool paused) 
    {
        if (m_use_chartboost)
        {
            Chartboost.CBBinding.pause(paused);
        }
    }
    
    void OnDisable () 
    {
        if (m_use_chartboost)
        {
            // Paired with the init in OnEnable. Both are gated on the same flag.
            Chartboost.CBBinding.destroy();
        }
    }
    
    private void OnPlayerLevelUp(int lvl)
    {
        
    }

    private void test(string message)
    {
        Application.ExternalCall("debugLog", message + " || " + Application.absoluteURL);
    }

    [System.Reflection.Obfuscation(Exclude=true)]
    void InitApi(string parameter)
    {
        // Removes the player file name from the page URL and appends the api/ segment to form the
        // server base address.
        string url = Application.absoluteURL.Replace("game.unity3d", string.Empty) + "api/";
        ServerHandler.absolute_uri = url;

        // Expects a semicolon-separated list of key=value pairs. For example, "network=ok;lang=en"
        // sets socialPlatform to ok. Other keys and other network values are ignored.
        var parameters = parameter.Split(';');
        foreach (var item in parameters)
        {
            var keyValue = item.Split('=');

            if (keyValue[0] == "network")
            {
                switch (keyValue[1])
                {
                case "ok":
                    socialPlatform = ESocialPlatrfom.ok;
                    break;
                }
            }
        }
        
        // For any platform other than ok, the existing player is kept and initialized again.
        switch (socialPlatform)
        {
        case ESocialPlatrfom.ok:
            player = new PlayerOk();
            break;
        }
                    
        player.init(OnPlayerInited);
    }

    private void OnPlayerInited(object sender, System.EventArgs e)
    {
        Player.PlayerInited();
        
        ScreenManager.load_screen(EScreen.lobby);
        TimerManager.StartTimers(gameObject);

        // The theme comes from the player, so this relies on the player having finished
        // initializing.
        ThemeManager.set_theme(player.get_current_theme());
        
        StartCoroutine(CheckFirstPurchace());
        InitComponents();
    }
    
    IEnumerator CheckFirstPurchace()
    {
        // Waits one second after initialization before checking whether the first-purchase window
        // may be shown.
        yield return new WaitForSeconds(1f);
        if (Window_FirstPay.CanShowWindow())
        {
            WindowManager.show_window(EGameWindow.wnd_first_pay, null, null);
        }
    }
    
    void InitComponents()
    {
        // Unity's NeverSleep value, which keeps the screen from dimming during play.
        Screen.sleepTimeout = -1;
        
        // These objects survive scene loads, so the name lookup keeps repeated calls from creating
        // duplicates.
        if (GameObject.Find("GooglePlus") == null)
        {
            GameObject google = new GameObject("GooglePlus");
            google.AddComponent<NerdGPG>();
            google.AddComponent<NotificationUtils>();
            DontDestroyOnLoad(google);
        }
        
        if (use_ok_mobile)
        {
            // This object is created on every call without a name check and is not kept across
            // scene loads.
            GameObject odnoklassniki = new GameObject("Odnoklassniki");
            odnoklassniki.AddComponent<Odnoklassniki>();
        }

        if (GameObject.Find("OpenIAB") == null)
        {
            GameObject openIAB = new GameObject("OpenIAB");
            openIAB.AddComponent<OpenIABSlots>();
            DontDestroyOnLoad(openIAB);
        }
        
        if (GameObject.Find("OpenIABEventManager") == null)
        {
            GameObject openIABEvent = new GameObject("OpenIABEventManager");
            openIABEvent.AddComponent<OpenIABEventManager>();
            DontDestroyOnLoad(openIABEvent);
        }
        
        if (GameObject.Find("GoogleAnalitics") == null)
        {
            GameObject google = new GameObject("GoogleAnalitics");
            google.AddComponent<GoogleAnalytics>();
            DontDestroyOnLoad(google);
        }
        
        if (GameObject.Find("Localization") != null)
        {
            DontDestroyOnLoad(GameObject.Find("Localization"));
        }
    }
    
    [System.Reflection.Obfuscation(Exclude=true)]
    public void PurchaseOk(string sku)
    {
        Application.ExternalCall("buy", sku);
        purchase_ok_process = true;
    }

    private bool purchase_ok_process = false;
    
    private static Dictionary<string,int> ds;
    
    public static EGameWindow GetRandomGame()
    {
        // r is in the range 0 to 99. Values 51–99 (49 of 100) return the box game, and 0–50 (51 of
        // 100) return the plain bonus game.
        int r = Random.Range(0, 100);
        if (r > 50)
        {
            return EGameWindow.wnd_bonus_game_box;
        }
        else 
        {
            return EGameWindow.wnd_bonus_game;
        }
    }
}
