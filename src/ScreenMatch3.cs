using UnityEngine;

/// <summary>
/// The match3 bonus game that Window_BonusGame opens: 10 moves on a 6 x 6 board of slot marks. A
/// move swaps two neighbouring tiles and counts only if it makes a line of three or more. Each
/// cleared mark wins the total bet, each line of scatters or wilds one extra mark of its kind. The
/// game ends in wnd_match3_won, whose paid continue sends RestartGame.
/// </summary>
public class ScreenMatch3 : ScreenBase
{
    const int size = 6;
    const int moves_per_game = 10;
    const float cell_size = 80f;
    static readonly string[] tiles = { "mark_01", "mark_02", "mark_03", "scatter", "wild" };

    public UILabel labelMoves;
    public UILabel labelCoins;

    UISprite[,] cells = new UISprite[size, size];
    Match3Cell selected;
    int moves;
    float coins;
    int scatter;
    int wild;

    public override EScreen GetScreenType()
    {
        return EScreen.match3;
    }

    /// <summary>
    /// Builds the board's cells, x from the left and y from the top, then begins a game.
    /// </summary>
    public override void Start()
    {
        base.Start();

        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
            {
                UISprite sprite = NGUITools.AddWidget<UISprite>(gameObject);
                sprite.atlas = World.GameAtlas;
                sprite.transform.localPosition = new Vector3((x - (size - 1) / 2f) * cell_size, ((size - 1) / 2f - y) * cell_size, 0f);
                sprite.gameObject.AddComponent<BoxCollider>();
                Match3Cell cell = sprite.gameObject.AddComponent<Match3Cell>();
                cell.screen = this;
                cell.x = x;
                cell.y = y;
                cells[x, y] = sprite;
            }
        RestartGame();
    }

    /// <summary>
    /// A new board with no line of three, 10 moves and the totals from zero.
    /// </summary>
    void RestartGame()
    {
        for (int y = 0; y < size; y++)
            for (int x = 0; x < size; x++)
            {
                do
                    cells[x, y].spriteName = DrawTile();
                while (x >= 2 && Same(cells[x, y], cells[x - 1, y], cells[x - 2, y]) || y >= 2 && Same(cells[x, y], cells[x, y - 1], cells[x, y - 2]));
            }
        selected = null;
        moves = moves_per_game;
        coins = 0f;
        scatter = 0;
        wild = 0;
        ShowTotals();
    }

    static string DrawTile()
    {
        return tiles[Random.Range(0, tiles.Length)];
    }

    static bool Same(UISprite a, UISprite b, UISprite c)
    {
        return a.spriteName == b.spriteName && a.spriteName == c.spriteName;
    }

    /// <summary>
    /// A click next to the selected cell swaps the two; a click anywhere else selects the cell.
    /// A swap that makes no line is undone and spends no move.
    /// </summary>
    public void OnCellClick(Match3Cell cell)
    {
        if (moves == 0)
            return;
        if (selected == null || Mathf.Abs(cell.x - selected.x) + Mathf.Abs(cell.y - selected.y) != 1)
        {
            selected = cell;
            return;
        }

        Swap(selected, cell);
        if (Collapse())
        {
            while (Collapse())
            {
            }
            moves--;
            ShowTotals();
        }
        else
            Swap(selected, cell);
        selected = null;

        if (moves == 0)
            EndGame();
    }

    void Swap(Match3Cell a, Match3Cell b)
    {
        string name = cells[a.x, a.y].spriteName;
        cells[a.x, a.y].spriteName = cells[b.x, b.y].spriteName;
        cells[b.x, b.y].spriteName = name;
    }

    /// <summary>
    /// Clears every line of three or more equal tiles in a row or column, lets the tiles above
    /// fall and fills the top with new ones. Returns whether anything was cleared.
    /// </summary>
    bool Collapse()
    {
        bool[,] cleared = new bool[size, size];
        bool found = false;
        for (int column = 0; column < 2; column++)
            for (int a = 0; a < size; a++)
                for (int start = 0, end = 1; end <= size; end++)
                {
                    if (end < size && At(column, a, end).spriteName == At(column, a, start).spriteName)
                        continue;
                    if (end - start >= 3)
                    {
                        found = true;
                        for (int i = start; i < end; i++)
                            cleared[column == 1 ? a : i, column == 1 ? i : a] = true;
                        if (At(column, a, start).spriteName == "scatter")
                            scatter++;
                        else if (At(column, a, start).spriteName == "wild")
                            wild++;
                    }
                    start = end;
                }
        if (!found)
            return false;

        float total_bet = World.player.get_last_bet() * World.player.get_last_bet_lines();
        for (int x = 0; x < size; x++)
        {
            int to = size - 1;
            for (int y = size - 1; y >= 0; y--)
            {
                if (!cleared[x, y])
                    cells[x, to--].spriteName = cells[x, y].spriteName;
                else if (cells[x, y].spriteName.StartsWith("mark_"))
                    coins += total_bet;
            }
            while (to >= 0)
                cells[x, to--].spriteName = DrawTile();
        }
        return true;
    }

    /// <summary>
    /// The i-th cell of row a, or of column a.
    /// </summary>
    UISprite At(int column, int a, int i)
    {
        return column == 1 ? cells[a, i] : cells[i, a];
    }

    void ShowTotals()
    {
        labelMoves.text = moves.ToString();
        labelCoins.text = coins.ToString();
    }

    /// <summary>
    /// Credits the coins and extra marks won, stores the state and shows them in wnd_match3_won.
    /// </summary>
    void EndGame()
    {
        World.player.update_monets(coins);
        World.player.update_extra_scatter_count(scatter);
        World.player.update_extra_wild_count(wild);
        World.player.store_state();
        WindowManager.show_window(EGameWindow.wnd_match3_won, new float[] { coins, scatter, wild });
    }
}
