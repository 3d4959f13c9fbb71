/*
 * Main menu commands: Awake adds a wheel bonus timer from Resources beside this object, Start
 * hands a scene object named Button (promo) to PromoController, and the public handlers switch
 * screens, open the promo, show the leaderboard or quit. Scoring needs a sign-in first; OnSignIn
 * retries it and stores an autologin flag.
 */
using System.Reflection;
using UnityEngine;
[System.Reflection.ObfuscationAttribute(Exclude = true)]
public class MainMenuCommands : MonoBehaviour {

    public UILabel labelTimer;

    void Awake() {
        GameObject wheelTimerClone = (GameObject)Instantiate(Resources.Load("prefabs/screens/screen_ext/wheel_bonus_timer"));

        wheelTimerClone.name = "wheel_timer";
        // Parenting to this object's parent makes the timer a sibling; its scale and local
        // position are then set in that parent's space.
        wheelTimerClone.transform.parent = this.transform.parent;
        wheelTimerClone.transform.localScale = new Vector3(1, 1, 1);

        wheelTimerClone.transform.localPosition = new Vector3(246, 210, -1);
    }

	void Start () {
        // GameObject.Find searches active objects by name, so a missing or inactive button leaves
        // the promo uninitialized.
        GameObject go = GameObject.Find("Button (promo)");
        if (go != null) {
            PromoController.Init(go);
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void on_score_ok() {
        WindowManager.show_window(EGameWindow.wnd_rating_ok);
    }

    void Update() {
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void on_play() {
        ScreenManager.load_screen(EScreen.slots);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void on_museum() {
        ScreenManager.load_screen(EScreen.slot_museum);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void on_lobby() {
        ScreenManager.load_screen(EScreen.lobby);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void on_map() {
        ScreenManager.load_screen(EScreen.map_screen);
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void on_promo() {
        // The promo opens by message on an object named PROMO, which is looked up by name twice.
        if (GameObject.Find("PROMO") != null) {
            GameObject.Find("PROMO").SendMessage("OpenPromo");
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void on_score() {
        if (!NotificationUtils.supportGMS()) {
            WindowManager.show_window(EGameWindow.wnd_update_gms);
            return;
        }
        
        if (NerdGPG.Instance().isSignedIn()) {
            // Score is GameData.experience_on_level(level) plus current experience, rounded up; if
            // the first is 1000 and experience is 37.5, 1038 is submitted.
            float exp_to_user = GameData.experience_on_level(World.player.level);
            exp_to_user += World.player.experience;
            NerdGPG.Instance().submitScore(NerdGPG.coinsLeaderBoard, Mathf.CeilToInt(exp_to_user));
            NerdGPG.Instance().showLeaderBoards(NerdGPG.coinsLeaderBoard);
        } else {
            NerdGPG.Instance().signIn(OnSignIn);
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    private void OnSignIn(bool success) {
        if (success) {
            on_score();
            PlayerPrefs.SetInt("GPlusAutologin", 1);
            PlayerPrefs.Save();
        }
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    public void on_exit() {
        Application.Quit();
    }
}
