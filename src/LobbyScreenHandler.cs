/*
 * Lobby screen controls: Start registers the promo button with PromoController, and the button
 * handlers load the map or museum screen or open the fortune wheel window.
 */
using UnityEngine;

public class LobbyScreenHandler : MonoBehaviour {

    public GameObject promoButton;

	void Start () {
        InitPromo();
    }

    void InitPromo() {
        PromoController.Init(promoButton);
    }

    void on_button_map() {
        ScreenManager.load_screen(EScreen.map_screen);
    }

    void on_button_museum() {
        ScreenManager.load_screen(EScreen.museum);
    }

    void on_button_bonus() {

    }

    void on_button_wheel() {
        WindowManager.show_window(EGameWindow.wnd_wheel_fortune);
    }

    void on_button_fb() {
    }
}
