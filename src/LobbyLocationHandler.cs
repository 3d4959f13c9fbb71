/*
 * A lobby tile for one theme. Start shows it locked, grayed and starless when its theme is past
 * the player's last_theme, and otherwise removes the lock, colors the background and lights stars:
 * all of them for passed themes, achievements_count of them for the current one. onLastThemeOpened
 * unlocks tiles while the lobby is open. A click on the loby tile opens the promo, and on an open
 * tile loads the slots screen, switching theme first when needed.
 */
using System;
using UnityEngine;


public class LobbyLocationHandler : MonoBehaviour {
    public UISprite spriteBgColored;
    public UISprite spriteLocation;
    public UISprite spriteLock;

    public UISprite[] stars;

    public UILabel labelLocation;
    public ETheme theme;

    public EColorLocation colorLocation;

    void Awake() {
        Player.onLastThemeOpened += OnThemeOpened;
    }

    void OnDestroy() {
        Player.onLastThemeOpened -= OnThemeOpened;
    }

    private void OnThemeOpened(ETheme _theme) {
        // Tiles up to the newly opened theme unlock; only those strictly before it get every star
        // lit.
        if (theme != ETheme.loby && theme <= _theme) {
            // Once the lock object is destroyed it compares equal to null, so later events skip
            // this unlock step.
            if (spriteLock != null) {
                UnityEngine.Object.Destroy(spriteLock.gameObject);
                spriteLocation.color = Color.white;
                SetColorBg();
            }

            for (int i = 0; i < stars.Length; i++) {
                stars[i].enabled = true;
            }

            if (theme < _theme) {
                for (int i = 0; i < stars.Length; i++) {
                    stars[i].spriteName = "lobby_star_ena";
                }
            }
        }
    }

    void Start() {
        if (theme == ETheme.loby) {
            return;
        }


        if (theme > World.player.last_theme) {
            for (int i = 0; i < stars.Length; i++) {
                stars[i].enabled = false;
            }
        
            this.spriteLocation.color = Color.gray;
            this.spriteBgColored.color = Color.gray;
            return;
        }

        if (theme < World.player.last_theme) {
            for (int i = 0; i < stars.Length; i++) {
                stars[i].spriteName = "lobby_star_ena";
            }
            Destroy(spriteLock.gameObject);
            SetColorBg();
        } else {
            // achievements_count must not exceed stars.Length; with 2 achievements and 3 stars the
            // first two are lit.
            for (int i = 0; i < World.player.achievements_count; i++) {
                stars[i].spriteName = "lobby_star_ena";
            }
            Destroy(spriteLock.gameObject);
            SetColorBg();
        }
    }

    private void SetColorBg() {
        // Values outside the four cases leave the background color as it is.
        switch (colorLocation) {
            case EColorLocation.color1:
                spriteBgColored.color = new Color32(0, 213, 16, 255);
                break;
            case EColorLocation.color2:
                spriteBgColored.color = new Color32(0, 125, 213, 255);
                break;
            case EColorLocation.color3:
                spriteBgColored.color = new Color32(255, 23, 0, 255);
                break;
            case EColorLocation.color4:
                spriteBgColored.color = new Color32(255, 0, 251, 255);
                break;
        }
    }

    void OnClick() {
        if (theme == ETheme.loby) {
            // With use_ok_mobile on, players below level 7 get no promo.
            if (World.instance.use_ok_mobile && World.player.level < 7) {
                return;
            }

            PromoController._instance.OpenPromo();
            return;
        }

        // открытые локации
        if (theme <= World.player.last_theme) {
            if (ThemeManager.CurrentTheme == theme) {
                ScreenManager.load_screen(EScreen.slots);
            }
            else {
                ThemeManager.onThemeChanged += OnThemeIsLoaded;
                ThemeManager.set_theme(theme);
            }

            // Disabling the collider ignores further clicks while the screen loads.
            BoxCollider col = gameObject.GetComponent<BoxCollider>();
            if (col != null) {
                col.enabled = false;
            }
        }
    }

    private void OnThemeIsLoaded(object sender, EventArgs e) {
        // Unsubscribing first makes this handler run once per theme switch.
        ThemeManager.onThemeChanged -= OnThemeIsLoaded;
        ScreenManager.load_screen(EScreen.slots);
    }
}
