/*
 * While playing, refreshes its label every frame with the time left until its timer's next time
 * from TimerManager; Play shows the time at once and Stop leaves the last text in place.
 */
using System;
using UnityEngine;

/// <summary>
/// Shows the countdown "hh:mm:ss" to the player's next time of its timer while playing.
/// </summary>
public class TimerView : MonoBehaviour
{
    public UILabel labelTimer;
    public ETimer timer;

    bool playing;

    public void Play()
    {
        playing = true;
        ShowTime();
    }

    public void Stop()
    {
        playing = false;
    }

    public bool isEnable()
    {
        return playing;
    }

    void Update()
    {
        if (playing)
            ShowTime();
    }

    void ShowTime()
    {
        if (labelTimer == null || World.player == null)
            return;
        TimeSpan left = TimerManager.get_next_time(timer) - DateTime.Now;
        if (left < TimeSpan.Zero)
            left = TimeSpan.Zero;
        // Hours are total, not capped at 24: 1 day 2 h 3 min 4 s shows 26:03:04, and a time
        // already passed shows 00:00:00.
        labelTimer.text = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
