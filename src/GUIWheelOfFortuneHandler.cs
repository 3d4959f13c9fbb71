using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spins the wheel of fortune once it is released and gives the prize of the sector that stops
/// under the arrow. The arrow is at the top; the six sectors of 60 degrees hold sector1..sector6
/// of WheelOfFortuneData counterclockwise, sector1 centred under the arrow at rotation 0.
/// </summary>
public class GUIWheelOfFortuneHandler : MonoBehaviour
{
    /// <summary>
    /// The longest hold in seconds; a longer hold gives no more speed and releases the wheel.
    /// </summary>
    public static float maxTime = 3f;

    public Transform wheel;
    public GameObject hand;
    public WheelWinManager winManager;

    const float min_speed = 360f;
    const float max_speed = 1440f;
    const float deceleration = 360f;

    Dictionary<WheelWin, int> prizes = new Dictionary<WheelWin, int>();
    WheelWinExt magicBox;

    float angle;
    float speed;
    float direction;

    void Start()
    {
        // The magic box holds a purchase discount (percent) or an extra pack (spins).
        magicBox = UnityEngine.Random.value < 0.5f ? WheelWinExt.discount : WheelWinExt.extra_pack;

        prizes[WheelWin.crystals] = 5;
        prizes[WheelWin.treasury] = 5000;
        prizes[WheelWin.magic_box] = magicBox == WheelWinExt.discount ? 20 : 10;
        prizes[WheelWin.wild] = 10;
        prizes[WheelWin.bonus] = 10;
        prizes[WheelWin.scatter] = 10;

        winManager.Init(prizes, magicBox);
        ShowHand(true);
    }

    public void ShowHand(bool show)
    {
        if (hand != null)
            hand.SetActiveRecursively(show);
    }

    /// <summary>
    /// Starts the wheel from the release angle; a longer hold gives more speed, up to maxTime.
    /// </summary>
    public void WheelGo(float start_angle, float hold_time, bool left)
    {
        angle = start_angle;
        direction = left ? 1f : -1f;
        speed = Mathf.Lerp(min_speed, max_speed, Mathf.Clamp01(hold_time / maxTime));
    }

    void Update()
    {
        if (speed <= 0f)
            return;

        speed = Mathf.Max(0f, speed - deceleration * Time.deltaTime);
        angle += direction * speed * Time.deltaTime;

        Vector3 angles = wheel.localEulerAngles;
        angles.z = angle;
        wheel.localEulerAngles = angles;

        if (speed == 0f)
            OnWheelStop();
    }

    void OnWheelStop()
    {
        WheelOfFortuneData data = new WheelOfFortuneData();
        string[] sectors = { data.sector1, data.sector2, data.sector3, data.sector4, data.sector5, data.sector6 };
        // The wheel point under the arrow is at -angle from the top in the wheel's own frame.
        int sector = (int)(Mathf.Repeat(30f - angle, 360f) / 60f) % 6;
        WheelWin win = (WheelWin)Enum.Parse(typeof(WheelWin), sectors[sector]);

        ScreenWheel.WheelPrize prize = new ScreenWheel.WheelPrize();
        prize.count = prizes[win];
        prize.prizeType = get_prize_type(win);

        // In the lobby's wheel window the result shows over that window; on the wheel screen it is the only one.
        if (WindowManager.current_window != null)
            WindowManager.show_modal_window(EGameWindow.wnd_win_wheel_fortune, prize, OnResultClose);
        else
            WindowManager.show_window(EGameWindow.wnd_win_wheel_fortune, prize, OnResultClose);
    }

    ScreenWheel.EWheelPrize get_prize_type(WheelWin win)
    {
        switch (win)
        {
            case WheelWin.crystals: return ScreenWheel.EWheelPrize.gems;
            case WheelWin.treasury: return ScreenWheel.EWheelPrize.coins;
            case WheelWin.wild: return ScreenWheel.EWheelPrize.wild;
            case WheelWin.bonus: return ScreenWheel.EWheelPrize.bonus;
            case WheelWin.scatter: return ScreenWheel.EWheelPrize.scatter;
            default: return magicBox == WheelWinExt.discount ? ScreenWheel.EWheelPrize.discount : ScreenWheel.EWheelPrize.extrapack;
        }
    }

    /// <summary>
    /// The prize is credited only when the window returns true (OK); then back to the lobby.
    /// "Again" returns false and replays instead.
    /// </summary>
    void OnResultClose(WindowData data)
    {
        if (!(data.returnParametrs is bool) || !(bool)data.returnParametrs)
            return;

        ScreenWheel.WheelPrize prize = (ScreenWheel.WheelPrize)data.init_params;
        switch (prize.prizeType)
        {
            case ScreenWheel.EWheelPrize.coins:
                World.player.update_monets(prize.count);
                break;
            case ScreenWheel.EWheelPrize.gems:
                World.player.update_crystals_count(prize.count);
                break;
            case ScreenWheel.EWheelPrize.discount:
                World.player.set_wheel_purchase_bonus(prize.count);
                break;
            case ScreenWheel.EWheelPrize.bonus:
                World.player.update_extra_bonus_count(prize.count);
                break;
            case ScreenWheel.EWheelPrize.wild:
                World.player.update_extra_wild_count(prize.count);
                break;
            case ScreenWheel.EWheelPrize.scatter:
                World.player.update_extra_scatter_count(prize.count);
                break;
            case ScreenWheel.EWheelPrize.extrapack:
                World.player.update_extra_bonus_count(prize.count);
                World.player.update_extra_wild_count(prize.count);
                World.player.update_extra_scatter_count(prize.count);
                break;
        }
        World.player.store_state();

        ScreenManager.load_screen(EScreen.lobby);
    }
}
