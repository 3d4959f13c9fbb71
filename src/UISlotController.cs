/*
 * Runs the spin cycle of the slot screen. Spin checks funds, charges the stake, gets a result from
 * the SlotModel and raises the spin events. When the last reel reports stopping, OnAllBarabansStop
 * settles the win and updates extra marks, free spins, bonuses, big wins, level and achievements.
 * It then queues windows and either animates the won lines or schedules the next auto spin. Other
 * UI components share the static instance, isPlaying and the events; closing the queued window
 * list also restarts auto-spin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISlotController : MonoBehaviour 
{
	public delegate void Event();
	public delegate void EventGameMark(EExtraMarkType markFound, int count);
	public delegate void EventSpinResult(SpinResult spinResult);
	public delegate void EventWin(WinInfo winInfo);

	public static event EventSpinResult OnSpinResultEvent;
	public static event Event OnSpinEvent;
	public static event Event OnSpinCancelEvent;
	public static event Event OnStopEvent;
	public static event Event AnimateBonusEvent;
	public static event Event AnimateScatterEvent;
	public static event Event OnCanStopEvent;
	public static event EventWin OnWinEvent;
	public static event EventGameMark OnGameMarkFound;

	public class WinInfo
	{
		public float coins;
		public bool auto_spin_mode;
	}

    /// <summary>
    /// Set in Awake; other components reach Spin, Stop and SetAutoSpinMode through it.
    /// </summary>
    public static UISlotController instance = null;

    public UIBaraban[] barabans;
    public UIAtlas InterfaceAtlas;
	public UILinesManager m_lines_manager;
    /// <summary>
    /// Static, and true from a charged spin until all reels stop; it blocks new spins and gates
    /// Stop. OnDestroy clears it because it outlives the component.
    /// </summary>
    public static bool isPlaying;

    SlotModel m_slot;
    Player m_player;
    bool auto_spin_mode;
    internal bool last_spin_is_free;

    /// <summary>
    /// When null, the reels are generated fresh after atlas init; otherwise they are restored from
    /// this state.
    /// </summary>
    public static Dictionary<int, List<MarkInfo>> stateBarabans;

    void Awake()
    {
        instance = this;
        m_player = World.player;
    }

    void Start()
    {
        m_slot = new SlotModel();
        m_slot.InitAtlases(OnInitedSlotModel);
        m_lines_manager.Init(m_slot, this);

        m_player.set_free_spins_count(m_player.get_free_spins_count());

        //extra game marks
        m_slot.checkExtra(EExtraMarkType.bonus, m_player.get_extra_bonus_count());
        m_slot.checkExtra(EExtraMarkType.wild, m_player.get_extra_wild_count());
        m_slot.checkExtra(EExtraMarkType.scatter, m_player.get_extra_scatter_count());

		//Player Events
		Player.onFreeSpinCountChanged += OnFreespinsCountChanged;
        Player.onExtraMarksCountChanged += OnExtraMarkCountChanged;
		Player.onLinesCountUpdated += OnLinesCountChanged;

		UIBaraban.OnBarababanStop += OnBarababanStop;
    }

    void OnFreespinsCountChanged(int count)
    {
        SoundManager.PlayBackgroundMusic();
    }

    void OnLinesCountChanged(int lines_count)
    {
        m_lines_manager.ShowCurrentLines(lines_count);
    }

    private void OnExtraMarkCountChanged(EExtraMarkType markType, int count)
    {
        m_slot.checkExtra(markType, count);
    }

    void OnInitedSlotModel()
    {
        if (stateBarabans == null)
            m_slot.GenerateBarabans(this);
        else
            m_slot.RestoreBarabans(this);
    }

	#region public methods
    internal void Spin()
    {
		// The old won-line display is cleared even when the spin is then refused because one is
		// already running.
		m_lines_manager.ResetAnimation ();

		auto_spin_mode = UIAutoSpinButton.AutoMode;

        if (isPlaying)
            return;

        // Example: a bet of 0.5 × 9 lines is 4.5. With 3 coins and no free spins the spin is
        // refused, auto-spin is turned off, the add-funds window is shown, and OnSpinCancelEvent
        // lets listeners unlock.
        bool playing_free_spins = m_player.get_free_spins_count() > 0;
        float bet_sum = m_player.get_last_bet() * m_player.get_last_bet_lines();

        //check enough money
        if (bet_sum > m_player.get_monets() && !playing_free_spins)
        {
            SetAutoSpinMode(false);
            WindowManager.show_window(EGameWindow.wnd_add_found, null, null);
			if(OnSpinCancelEvent != null)
				OnSpinCancelEvent();
            return;
        }
        isPlaying = true;

        // Free spins cost no coins, but the stake still counts toward experience and total bets.
        if (!playing_free_spins)
            m_player.update_monets(-bet_sum);
        m_player.update_experience(bet_sum);
        m_player.update_total_bets(bet_sum);

        // The result is decided here, before the reels finish. OnSpinResultEvent listeners receive
        // it right after OnSpinEvent.
        SpinResult spinResult = m_slot.Spin(m_player.get_last_bet(), m_player.get_last_bet_lines(), barabans, playing_free_spins ? 0.3f : 0.6f);

	    if(OnSpinEvent != null)
			OnSpinEvent();
		if (OnSpinResultEvent != null)
			OnSpinResultEvent(spinResult);
    
        StartCoroutine(RunStopEvent());
    }

    //Wait for start ratation 
	IEnumerator RunStopEvent() 
	{   
       // Wait a moment before the Stop call is enabled
       yield return new WaitForSeconds(0.1f);

       if (OnCanStopEvent != null)
           OnCanStopEvent();
   }
	#endregion

    void OnBarababanStop(UIBaraban baraban)
    {
        // Only the reel whose id equals the last index ends the cycle, e.g. id 4 with 5 reels; the
        // earlier reels stopping does nothing here.
        if (baraban.id == barabans.Length - 1)
            OnAllBarabansStop();
    }

    #region public methods
    internal void Stop()
    {
        if (isPlaying)
        {
            m_slot.Stop(barabans);
        }
    }

    
    private void OnAllBarabansStop()
    {
        // Read before CheckFreeSpins decrements the count, so the last free spin still counts as
        // free.
        last_spin_is_free = m_player.get_free_spins_count() > 0;

        SoundManager.StopLongFX();

        auto_spin_mode = UIAutoSpinButton.AutoMode;
        
        float win_sum = m_slot.GetSpinResult().CalculateWonResult();

        //free spin x3
        win_sum = CheckFreeSpins(win_sum);
        if (win_sum > 0)
        {        
            //boost bonus
            win_sum = CheckBoostCounter(win_sum);
            m_player.update_monets(win_sum);
            m_player.update_total_wins(win_sum);

        }
    
        //extra marks expire
        CheckExtraMarksExpire();

        //check extra marks
        CheckExtraMarksFound();

        //check megawin or bigwin
        CheckBigMegaWin(win_sum);

        //check level up
        CheckExperience();

        // Cleared before any coroutine or window callback can call Spin again.
        isPlaying = false;

        //win sound
      
        if (win_sum == 0)
        {
            if(auto_spin_mode)
            {
                // Auto-spin continues on a timer only when no window is queued; otherwise
                // OnCloseWindowList restarts it after the queue has been shown.
                if (WindowManager.WindowsCountInList == 0)
                {
                    StartCoroutine("wait_for_second",0.8f);
                }
                SoundManager.PlayFX("cut_4_nojny");
            }      
        }
        else
        {
            SoundManager.PlayFX("cash");

            if (auto_spin_mode)
            {
                // In auto mode the won lines appear together and are cleared 0.5 s later. In
                // manual mode they cycle until the next reset.
                m_lines_manager.ShowAllLines();

                // wait and hide
                StartCoroutine("wait_and_hide_win_lines",0.5f);

                //wait second
                if (WindowManager.WindowsCountInList == 0)
                {
                    StartCoroutine("wait_for_second",1.0f);
                }
            }
            else
            {
                //animate won lines
                m_lines_manager.ShowWonLines();
            }
        }

        //show windows
        if (WindowManager.WindowsCountInList > 0)
        {
            WindowManager.show_windows_list(OnCloseWindowList);
        }

        if (OnStopEvent != null)
			OnStopEvent();

		if (OnWinEvent != null)
		{
            var winInfo = new WinInfo();
            winInfo.auto_spin_mode = auto_spin_mode;
            winInfo.coins = win_sum;
			OnWinEvent(winInfo);
		}
			
		//Save level progress
		World.player.store_state();
    }

    private void OnCloseWindowList()
    {
        if(UIAutoSpinButton.AutoMode)
        {
            Spin();
        }
    }

    void CheckExtraMarksExpire()
    {
        // Totals before and after the one-step decrement of each mark count.
        int marks_count = m_player.get_extra_bonus_count()
            + m_player.get_extra_wild_count()
            + m_player.get_extra_scatter_count();

        if (m_player.get_extra_bonus_count() > 0)
            m_player.update_extra_bonus_count(-1);
        if (m_player.get_extra_wild_count() > 0)
            m_player.update_extra_wild_count(-1);
        if (m_player.get_extra_scatter_count() > 0)
            m_player.update_extra_scatter_count(-1);

        int count = m_player.get_extra_bonus_count()
            + m_player.get_extra_wild_count()
            + m_player.get_extra_scatter_count();

        // The window appears only when this spin used up the last marks. Counts 1, 0, 0 become 0,
        // 0, 0 and show the extra-pack window; counts already at 0, 0, 0 show nothing.
        if (marks_count > 0 && count == 0)
            WindowManager.add_window_to_show_list(EGameWindow.wnd_extra_pack, null, null);
    }

    void CheckExtraMarksFound()
    {
        Dictionary<EExtraMarkType, int> marks_count = m_slot.GetSpinResult().CheckExtraMark();

        foreach (KeyValuePair<EExtraMarkType, int> item in marks_count)
        {
            switch (item.Key)
            {
                // Mark and wild results are ignored, scatter and bonus get their own handling, and
                // any other type goes to OnGameMarkFound listeners.
                case EExtraMarkType.mark:
                    break;
                case EExtraMarkType.wild:
                    break;
                case EExtraMarkType.scatter:
                    CheckScatters(item.Value);
                    break;
                case EExtraMarkType.bonus:
                    CheckBonus(item.Value);
                    break;
                default:
					if (OnGameMarkFound != null)
						OnGameMarkFound(item.Key, item.Value);
                    break;
            }
        }
    }

    private float CheckFreeSpins(float score)
    {
        if (m_player.get_free_spins_count() > 0)
        {
            score *= 3;
            m_player.set_free_spins_count(m_player.get_free_spins_count() - 1);
        }

        return score;
    }

    private float CheckBoostCounter(float score)
    {
        if (m_player.get_boost_counter() > 0)
        {
            // The boost counter acts as a one-shot multiplier: it is applied once and then set to
            // zero.
            score = score * m_player.get_boost_counter();
            m_player.set_boost_counter(0);
        }

        return score;
    }

    private void CheckScatters(int scatter_count)
    {
        // Three or more scatters add GameData's free spins for that count and queue the animation
        // window with the scatter marks.
        if (scatter_count >= 3)
        {
            m_player.set_free_spins_count(m_player.get_free_spins_count() + GameData.free_spins_count(scatter_count));
			WindowManager.add_window_to_show_list(EGameWindow.wnd_free_spin_animation, m_slot.GetSpinResult().GetMarksByType(EExtraMarkType.scatter, this), null);
			if(AnimateScatterEvent != null)
				AnimateScatterEvent();
        }

    }

    private void CheckBonus(int bonus_count)
    {
        if (bonus_count >= 3)
        {
            //выбрать игру момент
            EGameWindow game = World.GetRandomGame();
            // Only this game type turns auto-spin off; other picked games are queued while
            // auto-spin continues.
            if (game == EGameWindow.wnd_bonus_game)
            {
                SetAutoSpinMode(false);
            }

            WindowManager.add_window_to_show_list(game, null, null);
            if (AnimateBonusEvent != null)
				AnimateBonusEvent();
        }
    }

    void CheckBigMegaWin(float win_sum)
    {
        if (win_sum == 0)
            return;
        float bet_sum = m_player.get_last_bet() * m_player.get_last_bet_lines();
        // The win-to-stake ratio is tested against mega first, so a win that qualifies for both
        // gets only the mega window. For example, a stake of 1 × 10 lines with a win of 500 gives
        // a ratio of 50.
        if (win_sum / bet_sum >= m_slot.megawin)
        {
            WindowManager.add_window_to_show_list(EGameWindow.wnd_mega_win, null, null);
            return;
        }
        
        if (win_sum / bet_sum >= m_slot.bigwin)
        {
            WindowManager.add_window_to_show_list(EGameWindow.wnd_big_win, null, null);
            return;
        }

    }

    void CheckExperience()
    {
        //level up
        if (m_player.get_experience() >= GameData.experience_for_levelup(m_player.get_level()))
        {
            // Bet count and experience are each reduced by their own current value, so the next
            // level starts from zero experience.
            m_player.update_num_bets(-m_player.num_bets());
            m_player.update_experience(-m_player.get_experience());

            m_player.ceil_monets();

            int level = m_player.update_level();
            //set necessary bets
            float min_bet = GameData.min_bet(level);
            float last_bet = m_player.get_last_bet();
            // The bet is raised only when it is below the new level's minimum, so a higher chosen
            // bet is kept.
            if (last_bet < min_bet)
            {
                m_player.set_last_bet(min_bet);
            }
            
            m_player.set_last_bet_lines(m_player.get_last_bet_lines());

            //show window level up
            WindowManager.add_window_to_show_list(EGameWindow.wnd_level_up, null, null);

            //for Rate Us button
            if (level == 5)
            {
                WindowManager.add_window_to_show_list(EGameWindow.wnd_rate_us, null, null);
            }
        }


        //new achievements
        if (m_player.check_new_achievements())
        {
            m_player.update_achievements_count();

            int achievements_count = m_player.get_achievements_count();
            string theme = m_player.get_last_theme().ToString();
            // A count of zero is shown as the last achievement of the previous theme: the theme
            // minus one, with index GameData.ach_per_theme. Auto-spin stops in that case.
            if (achievements_count == 0)
            {
                SetAutoSpinMode(false);
                theme = (m_player.get_last_theme() - 1).ToString();
                achievements_count = GameData.ach_per_theme;
            }
            // The key is theme + "_museum_art_0" + count, e.g. theme "X" with count 3 gives
            // "X_museum_art_03".
            WindowManager.add_window_to_show_list(EGameWindow.wnd_new_achievement, theme + "_museum_art_0" + achievements_count.ToString(), null);
        }
    }


    //wait win lines for hide
    IEnumerator wait_and_hide_win_lines(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        m_lines_manager.ResetAnimation();
    }

    //wait endline animate
    IEnumerator wait_for_second(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        // AutoMode is checked again after the delay, so turning auto-spin off during the wait ends
        // the chain.
        if (UIAutoSpinButton.AutoMode)
        {
            Spin();
        }
        yield return 0;
    }

    internal void SetAutoSpinMode(bool auto_spin)
    {
        UIAutoSpinButton.AutoMode = auto_spin;
    }

    /// <summary>
    /// Collects the result sprites whose mark type matches, reel by reel in order.
    /// </summary>
    internal List<UIBarabanSprite> GetSpritesByType(EExtraMarkType markType)
    {
        List<UIBarabanSprite> sprits = new List<UIBarabanSprite>();

        for (int i = 0; i < barabans.Length; i++)
        {
            foreach (var item in barabans[i].GetSpritesResult())
            {
                if (item.markInfo.markType == markType)
                    sprits.Add(item);
            }
        }

        return sprits;
    }

    #endregion


    void OnDestroy()
    {
        isPlaying = false;
        Player.onFreeSpinCountChanged -= OnFreespinsCountChanged;
        Player.onExtraMarksCountChanged -= OnExtraMarkCountChanged;
        Player.onLinesCountUpdated -= OnLinesCountChanged;
			

        UIBaraban.OnBarababanStop -= OnBarababanStop;
    }
}
