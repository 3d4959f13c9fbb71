/*
 * Keeps the lobby HUD in step with the player: level, experience with its progress slider, money,
 * gems and the on/off icons for the scatter, wild and bonus extra marks. Start subscribes to the
 * static Player change events and fills every widget through InitValues at once, or defers that to
 * onPlayerInited while the player is absent or not yet inited. Later changes animate through
 * TweenValue over 0.8 s, and OnDestroy drops all the subscriptions. Each widget is optional and is
 * skipped when its reference is null. The button handlers open windows through WindowManager.
 */
using System;
using UnityEngine;

public class LobbyHudHandler : MonoBehaviour {

    public UILabel labelLevel;
    public UILabel labelExpirience;
    public UILabel labelMoneyCount;
    public UILabel labelGemsCount;
    public UISlider expProgress;

    public UISprite spriteScatterState;
    public UISprite spriteWildState;
    public UISprite spriteBonusState;

    void Start() {
        Player.onPlayerExperienceChanged += OnPlayerExperienceChanged;
        Player.onPlayerMoneyChanged += OnPlayerMoneyChanged;
        Player.onCrystalsCountChanged += OnGemsChanged;
        Player.onExtraMarksCountChanged += OnExtraChanged;
        Player.onLevelUpdated += OnLevelChanged;

        // InitValues stays subscribed to onPlayerInited until OnDestroy, so a later init event
        // refreshes the HUD again.
        if (World.player == null)
            Player.onPlayerInited += InitValues;
        else if (!World.player.isInited)
            Player.onPlayerInited += InitValues;
        else
            InitValues();
    }

    private void InitValues() {
        if (labelLevel != null)
            labelLevel.text = World.player.level.ToString();
        if (labelExpirience != null)
            labelExpirience.text = String.Format("{0:0}", World.player.experience);
        if (expProgress != null) {
            expProgress.sliderValue = World.player.experience / GameData.experience_for_levelup(World.player.level);
        }

        if (labelGemsCount != null)
            labelGemsCount.text = String.Format("{0:0}", World.player.crystals_count);
        // Money shows up to two decimals here, unlike the whole numbers of the tween format.
        if (labelMoneyCount != null)
            labelMoneyCount.text = String.Format("{0:0.##}", World.player.monets);


        if (spriteScatterState != null)
            spriteScatterState.spriteName = (World.player.extra_scatter_count > 0 ? "ico_scatt_on" : "ico_scatt_off");
        if (spriteWildState != null)
            spriteWildState.spriteName = (World.player.extra_wild_count > 0 ? "ico_wild_on" : "ico_wild_off");
        if (spriteBonusState != null)
            spriteBonusState.spriteName = (World.player.extra_bonus_count > 0 ? "ico_bonus_on" : "ico_bonus_off");
    }

    void OnPlayerExperienceChanged(float oldValue, float newValue) {
        if (labelExpirience != null) {
            TweenValue.BeginUILabel(labelExpirience.gameObject, labelExpirience.transform, 0.8f, oldValue, newValue, "{0:0}");
        }
        if (expProgress != null) {
            // Both ends are scaled by the current level's requirement: old 50, new 150 and a
            // requirement of 200 slide the bar from 0.25 to 0.75.
            float max = GameData.experience_for_levelup(World.player.level);
            float value = oldValue / max;
            float value_to = newValue / max;

            TweenValue.BeginUISlider(expProgress.gameObject, expProgress.transform, 0.8f, value, value_to);
        }
    }

    void OnPlayerMoneyChanged (float oldValue, float newValue) {
        // An unchanged amount starts no tween.
        if(labelMoneyCount != null && oldValue != newValue) {
            TweenValue tw = TweenValue.BeginUILabel(labelMoneyCount.gameObject, labelMoneyCount.transform, 0.8f, oldValue, newValue, "{0:0}");
            // When the whole-number tween ends, OnEndTweenMoney is called by name on this object
            // and writes the exact amount with up to two decimals.
            tw.eventReceiver = gameObject;
            tw.callWhenFinished = "OnEndTweenMoney";
        }
    }

    private void OnEndTweenMoney() {
        if (labelMoneyCount != null) {
            labelMoneyCount.text = String.Format("{0:0.##}", World.player.monets);
        }
    }

    void OnGemsChanged (int oldValue, int newValue) {
        if (labelGemsCount != null) {
            TweenValue.BeginUILabel(labelGemsCount.gameObject, labelGemsCount.transform, 0.8f, oldValue, newValue, "{0:0}");
        }
    }

    /// <summary>
    /// count is the new number of marks of that type; the icon shows its on sprite while count is
    /// above zero, and mark types outside the three cases change nothing.
    /// </summary>
    void OnExtraChanged (EExtraMarkType markType, int count) {
        switch (markType) {
            case EExtraMarkType.scatter: {
                if (spriteScatterState != null) {
                    spriteScatterState.spriteName = (count > 0 ? "ico_scatt_on" : "ico_scatt_off");
                }
                break;
            }
            case EExtraMarkType.wild: {
                if (spriteWildState != null) {
                    spriteWildState.spriteName = (count > 0 ? "ico_wild_on" : "ico_wild_off");
                }
                break;
            }
            case EExtraMarkType.bonus: {
                if (spriteBonusState != null) {
                    spriteBonusState.spriteName = (count > 0 ? "ico_bonus_on" : "ico_bonus_off");
                }
                break;
            }
        }
    }

    /// <summary>
    /// Reads the level from World.player rather than from the parameter.
    /// </summary>
    void OnLevelChanged(int level) {
        if (labelLevel != null) {
            labelLevel.text = World.player.level.ToString();
        }
    }

    void on_button_buy() {
        WindowManager.show_window(EGameWindow.wnd_add_found);
    }

    public void on_button_gems () {
        WindowManager.show_window(EGameWindow.wnd_add_gems);
    }

    public void on_button_shop() {
        WindowManager.show_window(EGameWindow.wnd_shop);
    }

    void on_button_settings() {
        WindowManager.show_window(EGameWindow.wnd_settings);        
    }

    public void on_button_help() {
        WindowManager.show_window(EGameWindow.wnd_help);
    }

    void OnDestroy() {
        Player.onPlayerExperienceChanged -= OnPlayerExperienceChanged;
        Player.onPlayerMoneyChanged -= OnPlayerMoneyChanged;
        Player.onCrystalsCountChanged -= OnGemsChanged;
        Player.onExtraMarksCountChanged -= OnExtraChanged;
        Player.onLevelUpdated -= OnLevelChanged;
        // Removing InitValues also covers the case where onPlayerInited never fired while this HUD
        // existed.
        Player.onPlayerInited -= InitValues;
    }
}
