/*
 * Keeps the bet labels in step with the player's stored per-line bet and line count. Start first
 * corrects a stored bet that is below the level minimum, renders the labels, then subscribes to
 * level-up and line-count events. The bet buttons write a new bet into the player and re-render,
 * and OnDestroy removes both subscriptions.
 */
using UnityEngine;

public class BetCountManager : MonoBehaviour 
{
    public UILabel labelBet;
    public UILabel labelBetTotal;

    void Start() 
    {
        // A stored bet under the current level's minimum is replaced with that level's maximum
        // before anything is shown.
        if (GameData.min_bet(World.player.get_level()) > World.player.get_last_bet())
        {
            World.player.set_last_bet(GameData.max_bet(World.player.get_level()));
        }

        SetBetContent();

        Player.onLevelUpdated += OnLevelUp;

		Player.onLinesCountUpdated += OnLinesCountChanged;
    }

    void OnLevelUp(int level)
    {
        World.player.set_last_bet(GameData.max_bet(World.player.get_level()));

        SetBetContent();
    }

	void OnLinesCountChanged(int count)
	{
		SetBetContent();
	}

    #region content methods

    void SetBetContent()
    {
        float bet = World.player.get_last_bet();
		float last_bet_lines = World.player.get_last_bet_lines();
		// The total stake is the per-line bet times the active lines, e.g. 0.5 × 9 lines shows
		// 4.5; the "0.##" format drops trailing zeros, so 2.0 shows as 2.
		float totalBet = bet * last_bet_lines;

        if(labelBet != null)
        {
            labelBet.text = string.Format("{0:0.##}", bet);
        }
        if (labelBetTotal != null)
        {
            labelBetTotal.text = string.Format("{0:0.##}", totalBet);
        }
    }

    #endregion
    #region button methods

    void on_button_bet()
    {
        float bet = GameData.next_bet(World.player.get_last_bet(), World.player.get_level());
        World.player.set_last_bet(bet);
        SetBetContent();
    }

    void on_button_bet_max()
    {
        float bet = GameData.max_bet(World.player.get_level());
        World.player.set_last_bet(bet);
        SetBetContent();
    }

    #endregion 
    void OnDestroy()
    {
        Player.onLevelUpdated -= OnLevelUp;

        Player.onLinesCountUpdated -= OnLinesCountChanged;
    }
}
