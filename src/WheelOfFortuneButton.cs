/*
 * Controls the wheel button. The button is playable once the player's next wheel time has passed;
 * until then it shows a running timer. An expiry event for the wheel timer re-enables it. A click
 * while the timer runs is ignored; otherwise the click resets the wheel time, disables the button
 * and opens the wheel screen.
 */
using UnityEngine;

public class WheelOfFortuneButton : MonoBehaviour
{
    public UISprite wheelSprite;
    public BoxCollider _collider;
    public TimerView timerView;

    void Awake()
    {
        // The handler is on a static event, so OnDestroy must unsubscribe or the handler outlives
        // this object.
        TimerManager.OnTimerExpire += OnTimerExpire;

        SetBtnEnable(World.player.get_next_wheel_time() <= System.DateTime.Now);
    }

    private void OnTimerExpire(ETimer timer)
    {
        if (timer == ETimer.wheel_of_fortune)
        {
            timerView.Stop();
            SetBtnEnable(true);
        }
    }
    private void OnClick()
    {
        if (timerView.isEnable())
            return;

        update_wheel_fortune();
    }
    private void SetBtnEnable(bool _enable)
    {
        if (timerView != null && timerView.labelTimer != null)
        {
            if (_enable)
            {
                timerView.Stop();
                timerView.labelTimer.text = Localization.instance.Get("lbl_wheel_play");
                timerView.labelTimer.color = Color.green;
            }
            else
            {                
                timerView.labelTimer.color = Color.white;
                timerView.Play();
            }
        }

		if (wheelSprite != null)
		{
            if (_enable)
			{
                // Pulses the sprite back and forth between its current scale and 5% larger, over
                // 0.8 seconds.
                TweenScale t = TweenScale.Begin(wheelSprite.gameObject, 0.8f, wheelSprite.transform.localScale * 1.05f);
                t.from = wheelSprite.transform.localScale;
                t.style = UITweener.Style.PingPong;
			}
			else
			{
                // Removing the tween and calling MakePixelPerfect return the sprite to its
                // unscaled size.
                var scaler = wheelSprite.gameObject.GetComponent<TweenScale>();
                if (scaler != null)
                    Destroy(scaler);
                wheelSprite.color = Color.white;
                wheelSprite.MakePixelPerfect();
			}
		}
    }

    private void update_wheel_fortune()
    {
        World.player.reset_next_wheel_time();
        SetBtnEnable(false);
        ScreenManager.load_screen(EScreen.wheel);
    }


    void OnDestroy()
    {
        TimerManager.OnTimerExpire -= OnTimerExpire;
    }
}
