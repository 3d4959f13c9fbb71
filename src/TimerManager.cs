using System;
using UnityEngine;

/// <summary>
/// Watches the player's next bonus and wheel times and raises OnTimerExpire once when each
/// passes, and again after each reset.
/// </summary>
public class TimerManager : MonoBehaviour
{
    public static event Action<ETimer> OnTimerExpire;

    static readonly ETimer[] timers = { ETimer.bonus, ETimer.wheel_of_fortune };
    DateTime[] watched = new DateTime[timers.Length];
    bool[] expired = new bool[timers.Length];

    public static void StartTimers(GameObject go)
    {
        if (go.GetComponent<TimerManager>() == null)
            go.AddComponent<TimerManager>();
    }

    /// <summary>
    /// The player's next time for the timer.
    /// </summary>
    public static DateTime get_next_time(ETimer timer)
    {
        return timer == ETimer.bonus ? World.player.get_next_bonus_time() : World.player.get_next_wheel_time();
    }

    void Update()
    {
        if (World.player == null || !World.player.isInited)
            return;
        for (int i = 0; i < timers.Length; i++)
        {
            DateTime next = get_next_time(timers[i]);
            if (next != watched[i])
            {
                watched[i] = next;
                expired[i] = false;
            }
            if (!expired[i] && DateTime.Now >= next)
            {
                expired[i] = true;
                if (OnTimerExpire != null)
                    OnTimerExpire(timers[i]);
            }
        }
    }
}
