/*
 * Shows the active line count against the level's maximum as "active/max" and lets two buttons
 * change it. A level-up raises the active count to the new maximum. One button steps the count and
 * wraps, the other jumps to the maximum; each stores the value in the player before re-rendering.
 */
using UnityEngine;

public class LinesCountManager : MonoBehaviour 
{
    public UILabel labelLinesCount;

    void Start() 
    {
        SetLinesCountContent();

        Player.onLevelUpdated += OnLevelUp;
    }

    void OnLevelUp(int level)
    {
        World.player.set_last_bet_lines(GameData.max_lines(World.player.get_level()));

        SetLinesCountContent();
    }

    #region content
    void SetLinesCountContent()
    {
        int lines_count = World.player.get_last_bet_lines();
        int max_lines = GameData.max_lines(World.player.get_level());

        if (labelLinesCount != null)
        {
            labelLinesCount.text = lines_count.ToString()+"/"+max_lines.ToString();
        }
    }

    #endregion
    #region button
    void on_button_lines()
    {
        int lines_count = World.player.get_last_bet_lines();
        // Stepping wraps past the level maximum back to one, e.g. with a maximum of 9: 8 → 9, then
        // 9 → 1.
        lines_count++;
        if (lines_count > GameData.max_lines(World.player.get_level()))
        {
            lines_count = 1;
        }

        World.player.set_last_bet_lines(lines_count);

        SetLinesCountContent();
    }

    void on_button_lines_max()
    {
        int max_lines = GameData.max_lines(World.player.get_level());

        World.player.set_last_bet_lines(max_lines);

        SetLinesCountContent();
    }
    #endregion
    void OnDestroy()
    {
        Player.onLevelUpdated -= OnLevelUp;
    }
}
