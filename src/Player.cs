/*
 * Holds the player's progress, coins, gems, bets, extra marks, themes, achievements and timers,
 * and applies the rules that change them; most changes raise a static event carrying the new
 * value, often with the old one. Subclasses supply init and store_state: they pass their stored
 * JSON to load_state, which falls back to new_player, and keep the text that state_to_json writes.
 * Achievements tie experience to themes: check_new_achievements compares total experience with the
 * next step, and update_achievements_count advances it, opening the next theme after ach_per_theme
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using OnePF;
using UnityEngine;

/// <summary>
/// The player's state and rules. Every setter and update raises its static event; the kinds of
/// player differ only in where the state (one JSON text) is kept.
/// </summary>
public abstract class Player
{
    #region events
    public delegate void Event();
    public delegate void EventInt(int value);
    public delegate void EventIntInt(int oldValue, int newValue);
    public delegate void EventFloatFloat(float oldValue, float newValue);
    public delegate void EventExtraMark(EExtraMarkType markType, int count);
    public delegate void EventTheme(ETheme theme);

    /// <summary>
    /// The events are static, so handlers subscribe once and hear every Player instance.
    /// </summary>
    public static event Event onPlayerInited;
    public static event EventFloatFloat onPlayerMoneyChanged;
    public static event EventFloatFloat onPlayerExperienceChanged;
    public static event EventIntInt onCrystalsCountChanged;
    public static event EventExtraMark onExtraMarksCountChanged;
    public static event EventInt onLevelUpdated;
    public static event EventInt onFreeSpinCountChanged;
    public static event EventInt onLinesCountUpdated;
    public static event EventFloatFloat onPlayerBetChanged;
    public static event Event onBoostChanged;
    public static event Event onBuyCoins;
    public static event EventTheme onLastThemeOpened;

    /// <summary>
    /// Nothing in Player calls this; onPlayerInited fires only when other code does.
    /// </summary>
    public static void PlayerInited()
    {
        if (onPlayerInited != null)
            onPlayerInited();
    }
    #endregion

    #region state
    public bool isInited;
    protected string player_name = string.Empty;

    public int level;
    public float experience;
    protected float total_experience;
    /// <summary>
    /// Coins are a float and may hold fractions until ceil_monets rounds them up.
    /// </summary>
    public float monets;
    public int crystals_count;
    public int extra_bonus_count;
    public int extra_wild_count;
    public int extra_scatter_count;
    public int achievements_count;
    public ETheme last_theme;

    protected ETheme current_theme;
    protected float last_bet;
    protected int last_bet_lines;
    protected int free_spins_count;
    protected int boost_counter;
    protected float total_bets;
    protected float total_wins;
    protected int m_num_bets;
    protected DateTime next_bonus_time;
    protected DateTime next_wheel_time;
    protected int wheel_purchase_bonus;
    protected bool first_purchase_done;

    // Set when the last achievement opened a theme, until the next achievement.
    bool theme_opened;
    #endregion

    public abstract void init(EventHandler on_inited);
    public abstract void store_state();

    #region level and experience
    public int get_level() { return level; }

    /// <summary>
    /// There is no range check: any value is stored and reported as it is.
    /// </summary>
    public void set_level(int value)
    {
        level = value;
        if (onLevelUpdated != null)
            onLevelUpdated(level);
    }

    /// <summary>
    /// Level 3 becomes 4, onLevelUpdated receives 4, and 4 is returned; experience is left to the
    /// caller.
    /// </summary>
    public int update_level()
    {
        set_level(level + 1);
        return level;
    }

    public float get_experience() { return experience; }

    /// <summary>
    /// Sets the experience within the current level; the total becomes the experience needed to
    /// reach that level plus this value.
    /// </summary>
    public void set_experience(float value)
    {
        float old = experience;
        experience = value;
        total_experience = GameData.experience_on_level(level) + value;
        if (onPlayerExperienceChanged != null)
            onPlayerExperienceChanged(old, experience);
    }

    /// <summary>
    /// Earned experience also grows the total; taking experience away (level-up) does not.
    /// </summary>
    public void update_experience(float delta)
    {
        float old = experience;
        experience += delta;
        if (delta > 0)
            total_experience += delta;
        if (onPlayerExperienceChanged != null)
            onPlayerExperienceChanged(old, experience);
    }

    public float get_total_expirience() { return total_experience; }
    #endregion

    #region money
    public float get_monets() { return monets; }

    public void update_monets(float delta)
    {
        set_monets(monets + delta);
    }

    /// <summary>
    /// Rounds toward positive infinity: 12.3 becomes 13 and -1.5 becomes -1; the money event is
    /// raised even when the value is already whole.
    /// </summary>
    public void ceil_monets()
    {
        set_monets(Mathf.Ceil(monets));
    }

    /// <summary>
    /// Every coin change goes through here, so onPlayerMoneyChanged always fires; there is no lower
    /// bound, so 50 plus -100 stores -50.
    /// </summary>
    void set_monets(float value)
    {
        float old = monets;
        monets = value;
        if (onPlayerMoneyChanged != null)
            onPlayerMoneyChanged(old, monets);
    }

    public int get_crystals_count() { return crystals_count; }

    /// <summary>
    /// Works like coins: the delta is added unchecked and the event carries the old and new count.
    /// </summary>
    public void update_crystals_count(int delta)
    {
        int old = crystals_count;
        crystals_count += delta;
        if (onCrystalsCountChanged != null)
            onCrystalsCountChanged(old, crystals_count);
    }

    /// <summary>
    /// onBuyCoins fires once BuyProccess returns; Player changes no balance here itself.
    /// </summary>
    public void buy(string sku)
    {
        World.priceManager.BuyProccess(sku);
        if (onBuyCoins != null)
            onBuyCoins();
    }

    public int get_wheel_purchase_bonus() { return wheel_purchase_bonus; }
    /// <summary>
    /// The percent is stored without an event; first_purchase_done is the same.
    /// </summary>
    public void set_wheel_purchase_bonus(int percent) { wheel_purchase_bonus = percent; }

    public bool is_first_purchase_done() { return first_purchase_done; }
    public void set_first_purchase_done(bool done) { first_purchase_done = done; }
    #endregion

    #region bets
    public float get_last_bet() { return last_bet; }

    public void set_last_bet(float bet)
    {
        float old = last_bet;
        last_bet = bet;
        if (onPlayerBetChanged != null)
            onPlayerBetChanged(old, last_bet);
    }

    public int get_last_bet_lines() { return last_bet_lines; }

    public void set_last_bet_lines(int lines)
    {
        last_bet_lines = lines;
        if (onLinesCountUpdated != null)
            onLinesCountUpdated(last_bet_lines);
    }

    /// <summary>
    /// Each bet placed is counted once in num_bets.
    /// </summary>
    public void update_total_bets(float bet_sum)
    {
        total_bets += bet_sum;
        update_num_bets(1);
    }

    /// <summary>
    /// Wins only accumulate, and no event is raised.
    /// </summary>
    public void update_total_wins(float win_sum) { total_wins += win_sum; }

    public int num_bets() { return m_num_bets; }
    public void update_num_bets(int delta) { m_num_bets += delta; }
    #endregion

    #region free spins, boost and extra marks
    public int get_free_spins_count() { return free_spins_count; }

    /// <summary>
    /// SoundManager reads this count and plays free-spins music while it is above 0.
    /// </summary>
    public void set_free_spins_count(int count)
    {
        free_spins_count = count;
        if (onFreeSpinCountChanged != null)
            onFreeSpinCountChanged(free_spins_count);
    }

    public int get_boost_counter() { return boost_counter; }

    /// <summary>
    /// onBoostChanged carries no value; handlers read get_boost_counter.
    /// </summary>
    public void set_boost_counter(int count)
    {
        boost_counter = count;
        if (onBoostChanged != null)
            onBoostChanged();
    }

    public int get_extra_bonus_count() { return extra_bonus_count; }
    public int get_extra_wild_count() { return extra_wild_count; }
    public int get_extra_scatter_count() { return extra_scatter_count; }

    /// <summary>
    /// Each mark update reports the new total of that mark: wild 2 with delta 1 raises (wild, 3).
    /// </summary>
    public void update_extra_bonus_count(int delta)
    {
        extra_bonus_count += delta;
        extra_marks_changed(EExtraMarkType.bonus, extra_bonus_count);
    }

    public void update_extra_wild_count(int delta)
    {
        extra_wild_count += delta;
        extra_marks_changed(EExtraMarkType.wild, extra_wild_count);
    }

    public void update_extra_scatter_count(int delta)
    {
        extra_scatter_count += delta;
        extra_marks_changed(EExtraMarkType.scatter, extra_scatter_count);
    }

    void extra_marks_changed(EExtraMarkType markType, int count)
    {
        if (onExtraMarksCountChanged != null)
            onExtraMarksCountChanged(markType, count);
    }
    #endregion

    #region themes and achievements
    public ETheme get_current_theme() { return current_theme; }
    /// <summary>
    /// The current theme changes without an event; only last_theme drives events.
    /// </summary>
    public void set_current_theme(ETheme theme) { current_theme = theme; }

    public ETheme get_last_theme() { return last_theme; }

    /// <summary>
    /// A new last theme starts its achievements from 0; a later theme raises onLastThemeOpened.
    /// </summary>
    public void set_last_theme(ETheme theme)
    {
        ETheme old = last_theme;
        last_theme = theme;
        if (theme == old)
            return;
        achievements_count = 0;
        if (theme > old && onLastThemeOpened != null)
            onLastThemeOpened(theme);
    }

    public int get_achievements_count() { return achievements_count; }

    /// <summary>
    /// The next step is the one after all achievements of the themes before the last one and the
    /// ones of the last theme, so each step is counted once.
    /// </summary>
    public bool check_new_achievements()
    {
        int step = ((int)last_theme - 1) * GameData.ach_per_theme + achievements_count;
        return step >= 0 && step < GameData.ach_levels.Length && total_experience >= GameData.ach_levels[step];
    }

    /// <summary>
    /// The 4th achievement of a theme opens the next one, if there is one.
    /// </summary>
    public void update_achievements_count()
    {
        theme_opened = false;
        achievements_count++;
        if (achievements_count >= GameData.ach_per_theme && last_theme < ThemeManager.max_theme)
        {
            theme_opened = true;
            set_last_theme(last_theme + 1);
        }
    }

    public bool can_open_theme() { return theme_opened; }
    #endregion

    #region timers
    public DateTime get_next_bonus_time() { return next_bonus_time; }
    public DateTime get_next_wheel_time() { return next_wheel_time; }

    /// <summary>
    /// Both timers are local times counted from DateTime.Now, with the intervals taken from
    /// GameData.
    /// </summary>
    public void reset_next_bonus_time()
    {
        next_bonus_time = DateTime.Now.AddSeconds(GameData.bonus_interval_seconds);
    }

    public void reset_next_wheel_time()
    {
        next_wheel_time = DateTime.Now.AddSeconds(GameData.wheel_interval_seconds);
    }

    public int get_bonus_coins() { return GameData.bonus_coins(level); }
    #endregion

    #region state text
    /// <summary>
    /// A new player: level 1, GameData's starting coins and gems, the first location open and
    /// both timers ready.
    /// </summary>
    protected void new_player()
    {
        level = 1;
        experience = total_experience = 0;
        monets = GameData.start_coins;
        crystals_count = GameData.start_crystals;
        last_bet = GameData.min_bet(1);
        last_bet_lines = GameData.max_lines(1);
        free_spins_count = boost_counter = 0;
        extra_bonus_count = extra_wild_count = extra_scatter_count = 0;
        achievements_count = 0;
        last_theme = current_theme = ETheme.indiana;
        total_bets = total_wins = 0;
        m_num_bets = 0;
        next_bonus_time = next_wheel_time = DateTime.Now;
        wheel_purchase_bonus = 0;
        first_purchase_done = false;
    }

    /// <summary>
    /// Reads a state written by state_to_json; a state without "level" starts a new player.
    /// </summary>
    protected void load_state(JSON json)
    {
        if (json == null || !json.fields.ContainsKey("level"))
        {
            new_player();
            return;
        }
        level = json.ToInt("level");
        experience = json.ToFloat("experience");
        total_experience = json.ToFloat("total_experience");
        monets = json.ToFloat("monets");
        crystals_count = json.ToInt("crystals_count");
        last_bet = json.ToFloat("last_bet");
        last_bet_lines = json.ToInt("last_bet_lines");
        free_spins_count = json.ToInt("free_spins_count");
        boost_counter = json.ToInt("boost_counter");
        extra_bonus_count = json.ToInt("extra_bonus_count");
        extra_wild_count = json.ToInt("extra_wild_count");
        extra_scatter_count = json.ToInt("extra_scatter_count");
        achievements_count = json.ToInt("achievements_count");
        last_theme = (ETheme)json.ToInt("last_theme");
        current_theme = (ETheme)json.ToInt("current_theme");
        total_bets = json.ToFloat("total_bets");
        total_wins = json.ToFloat("total_wins");
        m_num_bets = json.ToInt("num_bets");
        next_bonus_time = parse_time(json.ToString("next_bonus_time"));
        next_wheel_time = parse_time(json.ToString("next_wheel_time"));
        wheel_purchase_bonus = json.ToInt("wheel_purchase_bonus");
        first_purchase_done = json.ToBoolean("first_purchase_done");
    }

    /// <summary>
    /// Times use the round-trip o format with the invariant culture, so parse_time reads them back
    /// with their kind, whatever the device's culture.
    /// </summary>
    protected string state_to_json()
    {
        Dictionary<string, object> state = new Dictionary<string, object>();
        state["name"] = player_name;
        state["level"] = level;
        state["experience"] = experience;
        state["total_experience"] = total_experience;
        state["monets"] = monets;
        state["crystals_count"] = crystals_count;
        state["last_bet"] = last_bet;
        state["last_bet_lines"] = last_bet_lines;
        state["free_spins_count"] = free_spins_count;
        state["boost_counter"] = boost_counter;
        state["extra_bonus_count"] = extra_bonus_count;
        state["extra_wild_count"] = extra_wild_count;
        state["extra_scatter_count"] = extra_scatter_count;
        state["achievements_count"] = achievements_count;
        state["last_theme"] = (int)last_theme;
        state["current_theme"] = (int)current_theme;
        state["total_bets"] = total_bets;
        state["total_wins"] = total_wins;
        state["num_bets"] = m_num_bets;
        state["next_bonus_time"] = next_bonus_time.ToString("o", CultureInfo.InvariantCulture);
        state["next_wheel_time"] = next_wheel_time.ToString("o", CultureInfo.InvariantCulture);
        state["wheel_purchase_bonus"] = wheel_purchase_bonus;
        state["first_purchase_done"] = first_purchase_done;
        JSON json = new JSON();
        json.fields = state;
        return json.ToString();
    }

    /// <summary>
    /// RoundtripKind keeps the kind the text records and ToLocalTime turns a UTC time into local
    /// time; text that is empty or cannot be parsed gives now, which makes the timer due.
    /// </summary>
    static DateTime parse_time(string text)
    {
        DateTime time;
        if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time))
            return time.ToLocalTime();
        return DateTime.Now;
    }
    #endregion
}
