/*
 * A leaderboard button that works only when World.instance.use_g_plus is on; otherwise Awake
 * removes this component, leaving its GameObject.
 */
using UnityEngine;

public class LobbyScoreButtonHandler : MonoBehaviour {

    public UISprite spriteLogo;

    void Awake() {
        if (!World.instance.use_g_plus) {
            DestroyImmediate(this);
        }
    }

    void Start () {
        if (!World.instance.use_g_plus) {
            return;
        }
	}

    void OnClick() {
        if (!World.instance.use_g_plus) {
            return;
        }
        on_score();
    }


    void on_score_ok() {
        WindowManager.show_window(EGameWindow.wnd_rating_ok);
    }

    void on_score() {
        // When NotificationUtils.supportGMS() fails, the update window opens instead.
        if (!NotificationUtils.supportGMS()) {
            WindowManager.show_window(EGameWindow.wnd_update_gms);
            return;
        }

        if (NerdGPG.Instance().isSignedIn()) {
            // The score is the total experience rounded up, so 1234.2 submits 1235.
            float exp_to_user = World.player.get_total_expirience();
            NerdGPG.Instance().submitScore(NerdGPG.coinsLeaderBoard, Mathf.CeilToInt(exp_to_user));
            NerdGPG.Instance().showLeaderBoards(NerdGPG.coinsLeaderBoard);
        } else {
            NerdGPG.Instance().signIn(OnSignIn);
        }
    }

    void OnSignIn(bool success) {
        // After a successful sign-in the score is submitted again and GPlusAutologin is stored as
        // 1.
        if (success) {
            on_score();
            PlayerPrefs.SetInt("GPlusAutologin", 1);
            PlayerPrefs.Save();
        }
    }
}
