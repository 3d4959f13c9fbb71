using UnityEngine;

/// <summary>
/// The game's tables: levels, bets, lines, achievements, bonuses and timers.
/// </summary>
public static class GameData
{
    #region start values
    public const float start_coins = 2000f;
    public const int start_crystals = 10;
    #endregion

    #region levels
    /// <summary>
    /// Experience needed to go from level to level + 1: 100, 300, 600, 1000...
    /// </summary>
    public static float experience_for_levelup(int level)
    {
        return 50f * level * (level + 1);
    }

    /// <summary>
    /// Experience needed to reach level from level 1 (the sum of the steps below it).
    /// </summary>
    public static float experience_on_level(int level)
    {
        return 50f * (level - 1) * level * (level + 1) / 3f;
    }

    public static void get_level_for_experience(float total, out int level, out float exp)
    {
        level = 1;
        while (total >= experience_on_level(level + 1))
            level++;
        exp = total - experience_on_level(level);
    }
    #endregion

    #region bets and lines
    static readonly float[] bets = { 0.1f, 0.2f, 0.5f, 1f, 2f, 5f, 10f, 20f, 50f, 100f };
    const int bets_per_level = 4;

    /// <summary>
    /// Each level offers 4 bets in a row of the table; the row moves up every 3 levels.
    /// </summary>
    static int first_bet_index(int level)
    {
        return Mathf.Clamp((level - 1) / 3, 0, bets.Length - bets_per_level);
    }

    public static float min_bet(int level)
    {
        return bets[first_bet_index(level)];
    }

    public static float max_bet(int level)
    {
        return bets[first_bet_index(level) + bets_per_level - 1];
    }

    /// <summary>
    /// The level's next bet above the given one, or its smallest after the largest.
    /// </summary>
    public static float next_bet(float bet, int level)
    {
        int first = first_bet_index(level);
        for (int i = first; i < first + bets_per_level; i++)
        {
            if (bets[i] > bet + 0.0001f)
                return bets[i];
        }
        return bets[first];
    }

    /// <summary>
    /// 10 lines at level 1, 15 at level 2, all 20 from level 3.
    /// </summary>
    public static int max_lines(int level)
    {
        return Mathf.Min(20, 5 + 5 * level);
    }
    #endregion

    #region achievements and bonuses
    public const int ach_per_theme = 4;

    /// <summary>
    /// Total experience at which each achievement comes, 4 per location.
    /// </summary>
    public static readonly float[] ach_levels = { 200f, 500f, 1000f, 2000f, 3500f, 5500f, 8000f, 11000f };

    /// <summary>
    /// Museum bonus in percent: 5 per achievement.
    /// </summary>
    public static int museum_bonus(int achievements)
    {
        return achievements * 5;
    }

    public static int bonus_coins(int level)
    {
        return 100 + 20 * (level - 1);
    }

    public const int bonus_interval_seconds = 4 * 60 * 60;
    public const int wheel_interval_seconds = 24 * 60 * 60;

    static readonly int[] free_spins = { 0, 0, 0, 10, 15, 20 };

    /// <summary>
    /// Free spins granted for 3, 4 and 5 (or more) scatters; none for fewer than 3.
    /// </summary>
    public static int free_spins_count(int scatter_count)
    {
        return free_spins[Mathf.Clamp(scatter_count, 0, free_spins.Length - 1)];
    }
    #endregion
}
