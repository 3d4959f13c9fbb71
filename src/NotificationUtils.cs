using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Store links, the package name, Google services support and the local reminders.
/// </summary>
public class NotificationUtils : MonoBehaviour
{
    public static void OpenInMarket(string package)
    {
        Application.OpenURL("market://details?id=" + package);
    }

    public static string getPackageName()
    {
        return Application.bundleIdentifier;
    }

    public static bool supportGMS()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    /// <summary>
    /// Schedules a reminder for each timer that is still running, at the player's next bonus and
    /// wheel times. The schedule is the local notification record in PlayerPrefs
    /// ("notification_bonus", "notification_wheel_of_fortune"); a timer already done has none.
    /// </summary>
    public static void StartNotification()
    {
        if (World.player == null)
            return;
        schedule(ETimer.bonus, World.player.get_next_bonus_time());
        schedule(ETimer.wheel_of_fortune, World.player.get_next_wheel_time());
        PlayerPrefs.Save();
    }

    static void schedule(ETimer timer, DateTime time)
    {
        string key = "notification_" + timer;
        if (time > DateTime.Now)
            PlayerPrefs.SetString(key, time.ToString("o", CultureInfo.InvariantCulture));
        else
            PlayerPrefs.DeleteKey(key);
    }
}
