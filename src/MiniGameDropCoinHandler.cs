/*
 * Runs a three-round coin-drop mini game. Each round it assigns values to the prize slots. When a
 * dropped coin hits a slot, it waits, scores that slot, fades and recycles the coin, and then
 * advances the round. Round 1 sets the win to the slot's value, round 2 multiplies it, and round 3
 * follows a risk dialog and either multiplies it or zeroes it on a skull. The static actions
 * LockCoins, UnlockCoins and RearmPrizes broadcast to the coins and slots. Init must be called to
 * start round 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniGameDropCoinHandler : MonoBehaviour 
{	
	public SlotPrize [] prizes;
	public DropCoinHandler [] coins;
	
	/// <summary>
	/// Round 1 divisors: each slot shows (int)base_sum / entry, e.g. base_sum 100 gives 10, 10, 6,
	/// 6, 5, 5, 4, 4, 2, 2.
	/// </summary>
	List<int> stage1 = new List<int>{10, 10, 15, 15, 20, 20, 25, 25, 50, 50};
	/// <summary>
	/// Round 2 multipliers; the single 1 leaves the win unchanged.
	/// </summary>
	List<int> stage2 = new List<int>{1, 5, 5, 3, 3, 3, 2, 2, 2, 2};
	/// <summary>
	/// Round 3 has three multipliers and seven zeros, which become skull slots.
	/// </summary>
	List<int> stage3 = new List<int>{1, 2, 3, 0, 0, 0, 0, 0, 0, 0};
	
	public UILabel labelWin;
	public UILabel labelProgress;
    public static System.Action LockCoins;
    public static System.Action UnlockCoins;
    public static System.Action RearmPrizes;
	
	List<DropCoinHandler> used_coins = new List<DropCoinHandler>();
	
	int currentRound = 0;
	float base_sum = 0f;
	float win_sum = 0f;
	/// <summary>
	/// Holds the win carried into round 3; GetWinSum returns it and ReinitRound3 restores it.
	/// </summary>
	float win_sum_round2 = 0f;
	
	public static MiniGameDropCoinHandler instance;
	
	DropCoinHandler currentCoin;
	
	public float GetWinSum()
	{
		return win_sum_round2;	
	}
	
	public void Init(float base_sum)
	{
		// The base sum is at least 50, so the smallest round 1 value is 50 / 50 = 1.
		this.base_sum = Mathf.Max(50f, base_sum);
		IncrementRound();
	}

    void Awake()
    {
		instance = this;
        DropCoinHandler.OnDropCoin += OnDropCoin;
        SlotPrize.OnPrizeEvent += OnCoinPrize;
    }

    void OnDropCoin(DropCoinHandler coin)
    {
		// Stores the coin so WaitAndGoNextStage can fade it, and broadcasts LockCoins while it is
		// in play.
		currentCoin = coin;
        if(LockCoins != null)
            LockCoins();
    }

    void OnCoinPrize(SlotPrize prize, DropCoinHandler coin)
    {
		// The hit slot keeps its label; the others fade out staggered by 0.05 s per index.
		for(int i=0; i<prizes.Length; ++i)
        {
			if(prizes[i] != prize)
			{
				prizes[i].HideLabel(i*0.05f);
			}
		}
		
		StartCoroutine(WaitAndGoNextStage(prize));
    }

    void UpdateWinSum(float sum)
	{
		TweenValue.BeginUILabel(labelWin.gameObject, labelWin.transform, 1f, win_sum, sum, "{0:0}");
		win_sum = sum;
	}
	
	void CheckWin(SlotPrize prize)
	{
		switch(currentRound)
		{
		case 1:
			UpdateWinSum(prize.count);
			break;
		case 2:
			// A 0 multiplier leaves the win unchanged in round 2, unlike round 3 where it wipes
			// the win.
			if(prize.count > 0)
			{
				UpdateWinSum(win_sum * prize.count);
			}
			break;
		case 3:
			UpdateWinSum(prize.count>0? win_sum * prize.count : 0);
			break;
		}
	}
	
	IEnumerator WaitAndGoNextStage(SlotPrize prize)
	{
		yield return new WaitForSeconds(2.0f);
		
		CheckWin(prize);
		
		// The coin is recycled only after its fade ends, through CollectUsedCoin.
		if(currentCoin != null)
		{
			TweenAlpha ta = TweenAlpha.Begin(currentCoin.gameObject, 0.6f, 0f);
			ta.OnEndTweenAction = CollectUsedCoin;
		}
		
		
		yield return new WaitForSeconds(1.0f);
		
		// Rounds 1 and 2 advance to the next round; after round 3 the game ends.
		if(currentRound < 3)
		{
			IncrementRound();
		}
		else
		{
			GameOver();
		}
		yield return 0;
	}
	
	void CollectUsedCoin(UITweener sender)
	{
		// This destroys the tween component, not the coin; the coin is deactivated and queued for
		// ReinitCoins.
		GameObject.Destroy(sender);
		
		currentCoin.gameObject.SetActiveRecursively(false);
		used_coins.Add(currentCoin);
		
		StartCoroutine(WaitAndReinitCoins());
	}
	
	IEnumerator WaitAndReinitCoins()
	{
		yield return new WaitForSeconds(0.2f);
		ReinitCoins();
		if(LockCoins != null)
		{
			LockCoins();
		}
	}
	
	void IncrementRound()
	{
		currentRound++;
		if(currentRound > 3)
		{
			currentRound = 3;
		}
		
		labelProgress.text = currentRound.ToString();
		
		InitPrizes();
		
		// Entering round 3 saves a nonzero win into win_sum_round2 and opens the risk dialog;
		// Round3DialogResult then either rearms the slots or ends the game.
		if(currentRound == 3)
		{
			if(win_sum > 0f)
			{
                win_sum_round2 = win_sum;
			}
			
            WindowManager.show_modal_window(
                EGameWindow.wnd_coingame_risk,
                new List<System.Action<bool>> { Round3DialogResult }, null);
		}
		else
		{
			if(RearmPrizes != null)
				RearmPrizes();
			
			// Round 1 gets no round label here; Go shows it on demand.
			if(currentRound > 1)
			{
				StartCoroutine(WaitAndShowLabel());
			}
		}
	}

	void Round3DialogResult(bool risk) 
	{
		if (risk)
		{
			if(RearmPrizes != null)
				RearmPrizes();
			AnimateLabelRound();

		}
		else GameOver();
	}

	IEnumerator WaitAndShowLabel()
	{
		yield return new WaitForSeconds(0.2f);
		AnimateLabelRound();
	}
	
	void AnimateLabelRound()
	{
		SoundManager.PlayFX("round"+currentRound);
		UILabel label = NGUITools.AddChild<UILabel>(gameObject);
		
		label.transform.localPosition = new Vector3(0f, 0f, -2f);
		label.transform.localScale = new Vector3(1f, 1f, 1f);
		label.color = new Color(241f / 255f, 152f / 255f, 0.05f);
		label.depth = 10;
		label.font = World.GameFont;
		label.effectStyle = UILabel.Effect.Shadow;
		label.text = Localization.instance.Get("lbl_round").ToUpper()+"\n"+currentRound.ToString();
		// The label grows to scale 160 and fades in over 0.4 s. OnEndStartShowLabelRound fades it
		// out after a 1.4 s delay, finishing before its destruction at 2.3 s.
		TweenScale.Begin(label.gameObject, 0.1f, new Vector3(160f, 160f, 1f));
		TweenAlpha ta = TweenAlpha.Begin(label.gameObject, 0.4f, 0f, 1f);
		ta.OnEndTweenAction = OnEndStartShowLabelRound;
		Destroy(label.gameObject, 2.3f);


        if (UnlockCoins != null)
            UnlockCoins();
	}
	
	void OnEndStartShowLabelRound(UITweener sender)
	{
		TweenAlpha ta = TweenAlpha.Begin(sender.gameObject, 0.4f, 1f, 0f);
		ta.delay = 1.4f;
		ta.ReinitDelay();
	}
	
	internal void Go()
	{
		AnimateLabelRound();
	}
	
	void InitPrizes()
	{
		List<int> list = new List<int>();
		switch(currentRound)
		{
		case 1:
			stage1.ForEach(delegate(int val)
			{
				list.Add(val);
			});
			break;
		case 2:
			stage2.ForEach(delegate(int val)
			{
				list.Add(val);
			});
			break;
		case 3:
			stage3.ForEach(delegate(int val)
			{
				list.Add(val);
			});
			break;
		}
		
		if(currentRound == 3)
		{
			// Reshuffles with ten random swaps per pass until no two nonzero values are adjacent,
			// so the three multipliers always end up separated by skulls.
			bool reshuffle = true;

			while(reshuffle)
			{
				for(int i=0; i<10; ++i)
				{
					int rand1 = Random.Range(0, list.Count);
					int rand2 = Random.Range(0, list.Count);
					int val = list[rand2];
					list[rand2] = list[rand1];
					list[rand1] = val;
				}
				
				int prew = 0;
				reshuffle = false;
				list.ForEach(delegate(int val)
				{
					if(prew != 0 && val != 0)
					{
						reshuffle = true;
					}
					prew = val;
				});
			}
			
			// Uses list[i] directly, so prizes must have at most 10 entries.
			for(int i=0; i<prizes.Length; ++i)
			{
				prizes[i].Init(3, list[i]);
			}
		}
		else
		{
			for(int i=0; i<prizes.Length; ++i)
			{
				// Draws without replacement, so each slot gets a different entry of the stage
				// list.
				int rand = Random.Range(0, list.Count);
				int val = list[rand];
				list.RemoveAt(rand);
				
				if(currentRound == 1)
				{
					val = (int)base_sum / val;
				}
				
				prizes[i].Init(currentRound, val);
			}
		}
	}
	
	void GameOver()
	{
		// With no win, the slots are refilled with the current round's values and the lose windows
		// are queued and shown.
		if(win_sum == 0f)
		{
			InitPrizes();

            WindowManager.add_window_to_show_list(EGameWindow.wnd_skull_anim_loose);
            WindowManager.add_window_to_show_list(EGameWindow.wnd_coingame_loose);
            WindowManager.show_windows_list();
        }
		else
		{
            World.player.update_monets(win_sum);

            AnimPopupSettings settings = new AnimPopupSettings();
            settings.windowSize = new Vector2(660, 300);
            settings.buttonText = "OK";
            settings.windowText = Localization.instance.Get("lbl_coin_game_win").Replace("&value", win_sum.ToString());

            WindowManager.show_modal_window(EGameWindow.wnd_anim_popup, settings, OnOkPress);
		}
	}
	void OnOkPress(WindowData wd)
	{
		ScreenManager.load_screen(EScreen.slots);
	}
	
	internal void ReinitRound3()
	{
		// Replays round 3 from the saved win: it shows the label, unlocks coins, restores
		// win_sum_round2, rearms the slots and reactivates the used coins.
		AnimateLabelRound();


        if (UnlockCoins != null)
            UnlockCoins();
        UpdateWinSum(win_sum_round2);
		
		if(RearmPrizes != null)
			RearmPrizes();

		ReinitCoins();
	}
	
	void ReinitCoins()
	{
		// Reactivates and resets every recycled coin, then empties the list so none is reused
		// twice.
		foreach(DropCoinHandler dch in used_coins)
		{
			dch.gameObject.SetActiveRecursively(true);
			dch.ReinitCoin();
		}
		used_coins.Clear();
	}
	
	void OnDestroy()
	{
        DropCoinHandler.OnDropCoin -= OnDropCoin;
        SlotPrize.OnPrizeEvent -= OnCoinPrize;
	}
}
