/*
 * Wraps the Facebook SDK for initialisation, login, score posting, friend invites, canvas payments
 * and feed posts. Start stores this component in the static instance field and calls FB.Init.
 * OnInitComplete sets isInited and, for an existing session, creates the shared FacebookUser me
 * and requests its profile, and the arrival of that profile sets hasUser. Actions that need a
 * session check connectivity and FB.IsLoggedIn first and open a connection-error or connect window
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Parse;

public class FacebookManager : MonoBehaviour {
    #region Facebook BRAG
    const string LINK_URL = "https://apps.facebook.com/slotmaniacsworld";
    const string CAPTION = "Slot Maniacs";
    const string LINK_NAME = "Slot Maniacs";
    const string LINK_IMG = "http://slots.seldatra.example/assets/promos/ic_angr_128-f6cb63721e0cdccbf2aa3f7f0a236d62.png";
    const string LINK_IMG_LOCATION = "http://sm.seldatra.example/images/facebook/wall/locations/";
    const string LINK_IMG_ARTIFACT = "http://sm.seldatra.example/images/facebook/wall/artifacts/";

    const string LINK_CREATE_LOCATION = "https://graph.facebook.com/v2.0/me/objects/slotmaniacsworld:new_location";
    const string LINK_POST_LOCATION = "https://graph.facebook.com/v2.0/me/slotmaniacsworld:open";

    const string LINK_CREATE_ARTIFACT = "https://graph.facebook.com/v2.0/me/objects/slotmaniacsworld:artifact";
    const string LINK_POST_ARTIFACT = "https://graph.facebook.com/v2.0/me/slotmaniacsworld:artifact";
    #endregion

    public static bool isLoggedIn = false, hasUser = false;
    public static FacebookUser me;

    #region init
    public static bool isInited = false;

    public string GetAccessToken() {
        return FB.AccessToken;
    }

    public DateTime GetExpireToken() {
        return FB.AccessTokenExpiresAt;
    }

    public string GetAppId() {
        return GameConfData.Instance.m_FB_App_Id;
    }

    void Start() {
        instance = this;
        // Initialize the Facebook SDK
        FB.Init(OnInitComplete, null);
    }

    void OnInitComplete() {
        FacebookUser.OnRecieveProfile += OnRecieveProfile;

        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

        isInited = true;

        // Assigns and tests in one step, so isLoggedIn mirrors the SDK's state after init.
        if (isLoggedIn = FB.IsLoggedIn) {
            me = new FacebookUser();
            me.GetProfile();
        }
    }

    void OnRecieveProfile() {
        hasUser = true;
    }
    #endregion

    public static Action<bool> OnFacebookLogin;
    public void Login() {
        // Requests email, friend list and publishing permissions; the outcome arrives in
        // LoginCallback.
        FB.Login( "email,user_friends,publish_actions", LoginCallback  );
    }

    /// <summary>
    /// An error is only logged and does not raise OnFacebookLogin. A login that ends without a
    /// session reports false, after showing the connection-error window when the device is offline.
    /// A session creates me, requests its profile and reports true.
    /// </summary>
    void LoginCallback( FBResult result ) {
        if ( result.Error != null ) {
            Debug.LogError( "Error Response:\n" + result.Error );
        }
        else {
            if ( ! FB.IsLoggedIn ) {
                if ( Application.internetReachability == NetworkReachability.NotReachable ) {
					WindowManager.show_window( EGameWindow.wnd_connection_error, null, null );
                }
                if ( OnFacebookLogin != null ) {
                    OnFacebookLogin( false );
                }
            } else {
                isLoggedIn = true;
                me = new FacebookUser();
                me.GetProfile();
                if ( OnFacebookLogin != null ) {
                    OnFacebookLogin( true );
                }
            }
        }
    }

    public void OpenRating() {
		// Connectivity is checked before login state, so an offline player sees the connection
		// error rather than the connect window.
		if ( Application.internetReachability == NetworkReachability.NotReachable ) {
			WindowManager.show_window( EGameWindow.wnd_connection_error, null, null );
			return;
		}
        if ( ! FB.IsLoggedIn ){
			ShowConnectWindow();
            return;
		}
        WindowManager.add_window_to_show_list( EGameWindow.wnd_rating_fb, null, null );
        WindowManager.show_windows_list();
    }

    public void OnButtonInviteClick() {
		if ( Application.internetReachability == NetworkReachability.NotReachable ) {
			WindowManager.show_window( EGameWindow.wnd_connection_error, null, null );
			return;
		}
        if ( ! FB.IsLoggedIn ){
			ShowConnectWindow();
            return;
        }
        InviteFriends();
        // Stays on until InviteFriendsCallback turns it off.
        Transition.Set(true);
    }

    public void OnButtonInviteClickWP8() {
        WindowManager.show_window( EGameWindow.wnd_invite_fb, null, null ); 
    }

    #region POST SCORE
    /// <summary>
    /// Posts total experience, truncated to int, and copies it to me and to me's own entry in the
    /// friends map, keyed by id, so both local copies agree. That entry must be a FacebookUser for
    /// the cast.
    /// </summary>
    public void PostScore() {
        if ( ! FB.IsLoggedIn ){
            return;
        }
        int score = (int)World.player.get_total_expirience();
        WWWForm form = new WWWForm();
        form.AddField( "score", score );
        FB.API( "me/scores", Facebook.HttpMethod.POST, RequestResult, form );
        if ( me != null ) {
            me.score = score;
            me.updateScore();
            // update friends too!
            foreach ( KeyValuePair<string, SocialUser> pair in me.friends ) {
                if ( pair.Key == me.id ) {
                    pair.Value.score = score;
                    ( ( FacebookUser )pair.Value ).updateScore();
                }
            }
        }
    }

    public void UpdateFriends() {
        if ( me != null ) {
            me.GetInGameFriends();
        }
    }
    #endregion

    #region Buy Packages for fb
    //http://developers.facebook.com/docs/games/payments/payment-page/#purchaseitem
    public void Pay( string pack_name ) {
        Price p = World.priceManager.price[pack_name];
        string server_url = "http://sm.seldatra.example/payments/facebook/packages/";
        // The request id is the tick time in seconds, '@', then the package name, for example
        // 63500000000.5@pack_a, and OnPay relies on that format to recover the package.
        TimeSpan t=TimeSpan.FromTicks(DateTime.Now.Ticks);
        FB.Canvas.Pay(server_url + pack_name, t.TotalSeconds + "@" + pack_name ,OnPay, "purchaseitem");
    }

    /// <summary>
    /// Only a completed status grants anything. The request id is split on '@', and when exactly
    /// two parts come back the second goes to World.player.buy; other statuses and malformed ids
    /// are ignored.
    /// </summary>
    void OnPay(FBResult result) {
        OnePF.JSON json = new OnePF.JSON( result.Text );
        if ( json.ToString( "status" ) == "completed" ) {
            string payment_id = json.ToString( "payment_id" );
            string request_id = json.ToString( "request_id" );
            string[] split = request_id.Split('@');
            if (split.Length == 2){
                World.player.buy(split[1]);
            }
        }
    }
    #endregion
    /// <summary>
    /// Defaults for the invite dialog. The message is replaced from localization on every invite,
    /// and the empty strings mean no recipient cap and no exclusions.
    /// </summary>
    private string FriendSelectorTitle    = "Invite friends";
    private string FriendSelectorMessage  = "Hi! Try new \"Slot Maniacs\", seems it's best slots for now.";
    /// <summary>
    /// Limits the selector to friends who are not yet app users.
    /// </summary>
    private string FriendSelectorFilters  = "[\"app_non_users\"]";
    private string FriendSelectorData     = "{}";
    private string FriendSelectorExcludeIds = string.Empty;
    private string FriendSelectorMax      = string.Empty;

    private void InviteFriends() {
        FriendSelectorMessage = Localization.instance.Get("lbl_facebook_invite");
        // A cap that fails to parse is left null.
        int? maxRecipients = null;
        if ( FriendSelectorMax != string.Empty ) {
            try {
                maxRecipients = int.Parse( FriendSelectorMax );
            } catch ( Exception e ) {
                // ignore
            }
        }
        // Comma-separated ids become the exclusion list, and an empty string gives null.
        string[] exludeIds = ( FriendSelectorExcludeIds == string.Empty ) ? null : FriendSelectorExcludeIds.Split(',');
        FB.AppRequest(
            FriendSelectorMessage,
            null,
            FriendSelectorFilters,
            exludeIds,
            maxRecipients,
            FriendSelectorData,
            FriendSelectorTitle,
            InviteFriendsCallback
            );
    }

    /// <summary>
    /// Clears the transition started by OnButtonInviteClick and only logs the result.
    /// </summary>
    void InviteFriendsCallback( FBResult result ) {
        Transition.Set(false);
        if ( result.Error != null ) {
            Debug.LogWarning( "InviteFriendsCallback Error = " + result.Error );
        } else {
            Debug.LogWarning( "InviteFriendsCallback Text = " + result.Text );
        }
    }

    #region BRAG NEW ARTIFACT
    /// <summary>
    /// The feed picture is the artifact base path plus Window_NewAchievment.lastArtifactName and
    /// .jpg, the description is localized, and the name comes from GameConfData.
    /// </summary>
    public void BragNewArtifact() {
        if ( ! FB.IsLoggedIn ){
            ShowConnectWindow();
            return;
        }
        string Description = Localization.instance.Get( "lbl_fb_brag_artifact" );
        string Link = LINK_URL;
        string Caption = "The treasure hunting has begun!";
        string PictureURL = LINK_IMG_ARTIFACT + Window_NewAchievment.lastArtifactName + ".jpg";
        string Name = "Slot Maniacs";

		WWWForm form = new WWWForm();
        form.AddField( "picture", PictureURL );
        form.AddField( "link", Link );
        form.AddField( "caption", Caption );
        form.AddField( "name", GameConfData.Instance.m_AppName );
        form.AddField( "description", Description );
        FB.API( "me/feed", Facebook.HttpMethod.POST, RequestResult, form );
    }
    #endregion
	#region BRAG NEW LOCATION
	public void BragNewLocation() {
        if ( ! FB.IsLoggedIn ){
			ShowConnectWindow();
			return;
		}
        Debug.LogWarning( "BragNewLocation" );
        // The last theme's number, padded to two digits, picks the name key, so theme 4 gives
        // location_name_04, which replaces &location in the description. The picture uses the
        // theme's enum name instead.
        string locationName = Localization.instance.Get( "location_name_" + ((int)World.player.get_last_theme()).ToString().PadLeft(2,'0') );
        string Description = Localization.instance.Get( "lbl_fb_brag_location" ).Replace("&location",locationName);
        string PictureURL = LINK_IMG_LOCATION + World.player.get_last_theme().ToString() + "_location.jpg";
        string Link = LINK_URL;
        string Caption = "The treasure hunting has begun!";

        WWWForm form = new WWWForm();
        form.AddField( "picture", PictureURL );
        form.AddField( "caption", Caption );
        // This story links to the app center page for the configured app id rather than LINK_URL.
        form.AddField( "link", "https://www.facebook.com/appcenter?app_id=" + GameConfData.Instance.m_FB_App_Id );
        form.AddField( "name", GameConfData.Instance.m_AppName );
        form.AddField( "description", Description );
        FB.API( "me/feed", Facebook.HttpMethod.POST, RequestResult, form );
	}
	#endregion
    /// <summary>
    /// Shared callback for score and feed posts that only logs.
    /// </summary>
    void RequestResult( FBResult result ) {
        if ( result.Error != null ) {
            Debug.LogWarning( "RequestResult Error = " + result.Error );
        }
        else {
            Debug.LogWarning( "RequestResult Text = " + result.Text );
        }
    }

    /// <summary>
    /// On the map screen this does nothing.
    /// </summary>
    private void ShowConnectWindow() {      
		if ( ScreenManager.get_current_screen().GetScreenType() != EScreen.map_screen ) {
			WindowManager.show_window( EGameWindow.wnd_facebook_connect, null, null );
		} 
    }

    void OnDestroy() {
    }

    public Action<string> OnFacebookInvite;
    /// <summary>
    /// Joins the ids with commas, so a and b give a,b, then raises OnFacebookInvite; an empty list
    /// raises nothing.
    /// </summary>
    public void InviteFriends(List<string> lst)
    {
        string ids = string.Empty;
        lst.ForEach(id => ids += id + ",");
        ids = ids.TrimEnd(new char[] { ',' });
        if (ids == string.Empty)
            return;

        if (OnFacebookInvite != null)
        {
            OnFacebookInvite(ids);
        }
    }
    #region instance
    /// <summary>
    /// Set in Start, so it is null until this component has started.
    /// </summary>
    public static FacebookManager instance;
    #endregion
}
