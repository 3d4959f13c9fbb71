/*
 * Drives a bonus button that pays out coins once its countdown has elapsed. Awake subscribes to
 * timer expiry and picks the ready or counting state from the player's next bonus time. A click
 * while the timer view is running is ignored. Otherwise the click credits the coins, resets the
 * bonus time, shows a window, plays particles and a sound, and switches the button back to
 * counting until the bonus timer expires again.
 */
using UnityEngine;
using System;

/// <summary>
/// Скрипт, оживляющий кнопку Bonus в игре, которая получается по таймеру
/// </summary>
public class BonusByTimerButton : MonoBehaviour {
    
    public UISprite clockSprite;
    public BoxCollider _collider;
    public TimerView timerView;
    public ParticleSystem coinsParticles;

    //timer for hide bonus button, and show timer lbl
    void Awake()
    {
        TimerManager.OnTimerExpire += OnTimerExpire;
        // The check uses local time, so the button starts ready when the stored next-bonus moment
        // is now or earlier.
        SetBtnEnable((World.player.get_next_bonus_time() <= DateTime.Now));
    }


    void OnTimerExpire(ETimer timer)
    {
        if (timer == ETimer.bonus)
        {
            timerView.Stop();
            SetBtnEnable(true);
        }
    }

    void OnClick()
    {
        // A running timer view means the bonus is not due yet.
        if (timerView.isEnable())
            return;

        update_bonus();
    }

    void SetBtnEnable(bool _enable)
    {
        if (timerView != null && timerView.labelTimer != null)
        {
            if (_enable)
            {
                timerView.Stop();
                timerView.labelTimer.text = Localization.instance.Get("lbl_bonus");
                timerView.labelTimer.color = Color.green;
            }
            else
            {
                timerView.labelTimer.color = Color.white;
                timerView.Play();
            }
        }
        if (clockSprite != null)
        {
            if(_enable)            
            {
                // The ready state pulses the clock sprite up by 5% with a 0.8 s ping-pong scale
                // tween. The counting state removes that tween and restores the sprite's colour
                // and pixel size.
                var tweener = TweenScale.Begin(clockSprite.gameObject, 0.8f, clockSprite.transform.localScale * 1.05f);
                tweener.from = clockSprite.transform.localScale;
                tweener.style = UITweener.Style.PingPong;
            }
            else
            {
                TweenScale tweener = clockSprite.gameObject.GetComponent<TweenScale>();
                if (tweener != null)
                {
                    Destroy(tweener);
                }
				clockSprite.color = Color.white;
                clockSprite.MakePixelPerfect();
            }
        }
    }

    void update_bonus()
    {
        //начислить на счет
        World.player.reset_next_bonus_time();
        World.player.update_monets(World.player.get_bonus_coins());
        WindowManager.show_window(EGameWindow.wnd_bonus_by_timer, null, null);

        //start animation
        coinsParticles.Play();
        SoundManager.PlayFX("sfx_alchemy_game_over");

        // Switching to counting restarts the timer view, so later clicks return early until
        // OnTimerExpire sees the bonus timer expire.
        SetBtnEnable(false);
    }

    void OnDestroy()
    {
        TimerManager.OnTimerExpire -= OnTimerExpire;
    }
}
