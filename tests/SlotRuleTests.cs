/*
 * Checks the slot rules without booting the game: line wins counted from the left with wilds, pay
 * tables, one spin's payout and extra-mark counts, wild and scatter substitution on reels, and the
 * bet, line and level tables in GameData. Marks, lines and pay tables are built from small JSON
 * snippets. The Result helper turns rows of digit characters into a SpinResult on a default
 * SlotModel, so each case reads as a picture of the visible reels.
 */
using System.Collections.Generic;
using System.Linq;
using OnePF;
using Xunit;

public class SlotRuleTests : GameTest
{
    /// <summary>
    /// Two plain marks and a wild, each given the same pay table by Mark.
    /// </summary>
    static readonly Dictionary<char, MarkInfo> marks = new Dictionary<char, MarkInfo>
    {
        { 'A', Mark("{\"id\": 1}") },
        { 'B', Mark("{\"id\": 2}") },
        { 'W', Mark("{\"id\": 9, \"extra\": \"wild\"}") },
    };

    /// <summary>
    /// Line deep is one less than the run of matching marks from the left: five A give 4, three A
    /// then B give 2. Wilds count as the first plain mark, so WAAW gives 3 for A, and an all-wild
    /// line counts as W.
    /// </summary>
    [Theory]
    [InlineData("AAAAA", 4, 'A')]
    [InlineData("AAABA", 2, 'A')]
    [InlineData("WAAWB", 3, 'A')]
    [InlineData("WWWWW", 4, 'W')]
    public void LineDeepCountsTheMarksFromTheLeftWithWilds(string reels, int deep, char mark)
    {
        // Each reel shows one mark, and the all-zero pivots read row 0 of every reel.
        Dictionary<int, MarkInfo[]> table = new Dictionary<int, MarkInfo[]>();
        for (int i = 0; i < reels.Length; i++)
            table[i] = new[] { marks[reels[i]] };
        MarkInfo found = null;

        Assert.Equal(deep, Line("[0, 0, 0, 0, 0]").CheckWonDeep(table, ref found));
        Assert.Same(marks[mark], found);
    }

    /// <summary>
    /// A pivot of 3 lies outside the three rows Result builds, and six pivots exceed the five
    /// reels; both lines must pay nothing.
    /// </summary>
    [Theory]
    [InlineData("[1, 1, 3, 1, 1]")]
    [InlineData("[1, 1, 1, 1, 1, 1]")]
    public void BrokenLineWinsNothing(string pivots)
    {
        SlotModel model = new SlotModel();
        model.lines_info[1] = Line(pivots);
        SpinResult result = Result(model, 1f, 1, "11111", "11111", "11111");

        Assert.Equal(0f, result.CalculateWonResult());
        Assert.Empty(result.GetWonLines());
    }

    [Fact]
    public void RationIsZeroOutsideTheTable()
    {
        RationInfo ration = new RationInfo(new JSON("{\"id\": 1, \"ration\": [0, 0, 5, 15, 50], \"win_anim\": 2}"));

        // The pay table is indexed by line deep: 0 gives 0, 2 gives 5, 4 gives 50, and indices
        // past either end give 0.
        Assert.Equal(new[] { 0f, 5f, 50f, 0f, 0f }, new[] { 0, 2, 4, 5, -1 }.Select(ration.GetRation));
        Assert.Equal(2, ration.win_anim_id);
    }

    [Fact]
    public void SpinResultPaysTheBetLinesAndCountsExtraMarks()
    {
        // Rows top to bottom: five 8s (line 2), three 1s (line 1), scatters between (line 3).
        SpinResult result = Result(new SlotModel(), 0.5f, 3, "88888", "11123", ":4:5:");

        // Bet 0.5: the line of five 8s pays 1000 times the bet and the line of three 1s pays 5
        // times; the scatter row pays no line.
        Assert.Equal(0.5f * 1000 + 0.5f * 5, result.CalculateWonResult());
        Assert.Equal(new[] { 1, 2 }, result.GetWonLines().Select(l => l.line_id));
        Assert.Equal(new[] { 2, 4 }, result.GetWonLines().Select(l => l.line_deep));
        // The three ':' cells are scatters, and the other 12 of the 15 visible cells count as
        // none.
        Assert.Equal(3, result.CheckExtraMark()[EExtraMarkType.scatter]);
        Assert.Equal(12, result.CheckExtraMark()[EExtraMarkType.none]);
    }

    [Fact]
    public void ExtraMarksReplaceTheirEntriesAndRestoreThem()
    {
        SlotModel model = new SlotModel();
        int[] reel0 = model.barabans_info[0].marks, reel2 = model.barabans_info[2].marks;

        // On reel 2, a wild count of 2 puts id 9 at every index divisible by 4, and a scatter
        // count of 1 puts id 10 one index past each; the scatter also reaches reel 0.
        model.checkExtra(EExtraMarkType.wild, 2);
        model.checkExtra(EExtraMarkType.scatter, 1);
        Assert.Equal(reel2.Select((m, i) => i % 4 == 0 ? 9 : i % 4 == 1 ? 10 : m), model.barabans_info[2].marks);
        // Setting a count back to 0 restores the entries of that kind and leaves the other kind in
        // place.
        model.checkExtra(EExtraMarkType.wild, 0);
        Assert.Equal(reel2.Select((m, i) => i % 4 == 1 ? 10 : m), model.barabans_info[2].marks);
        Assert.Equal(reel0.Select((m, i) => i % 4 == 1 ? 10 : m), model.barabans_info[0].marks);
        model.checkExtra(EExtraMarkType.scatter, 0);
        Assert.Equal(reel2, model.barabans_info[2].marks);
    }

    /// <summary>
    /// At level 1 the bet after 0.2 is 0.5, and after the top bet of 1 it wraps to 0.1.
    /// </summary>
    [Theory]
    [InlineData(1, 0.2f, 0.5f)]
    [InlineData(1, 1f, 0.1f)]
    public void NextBetStaysInTheLevelsRow(int level, float bet, float next)
    {
        Assert.Equal(next, GameData.next_bet(bet, level));
    }

    [Fact]
    public void BetsLinesAndLevels()
    {
        // Min and max bets are 0.1 and 1 for levels 1 and 3, 0.2 and 2 for level 4, and 10 and 100
        // for level 40; allowed lines go 10, 15, 20 and stay at 20.
        Assert.Equal(new[] { 0.1f, 1f, 0.1f, 1f, 0.2f, 2f, 10f, 100f }, new[] { 1, 3, 4, 40 }.SelectMany(l => new[] { GameData.min_bet(l), GameData.max_bet(l) }));
        Assert.Equal(new[] { 10, 15, 20, 20 }, new[] { 1, 2, 3, 9 }.Select(GameData.max_lines));
        // experience_on_level is cumulative: each level adds experience_for_levelup of the level
        // before.
        for (int level = 1; level < 20; level++)
            Assert.Equal(GameData.experience_on_level(level + 1), GameData.experience_on_level(level) + GameData.experience_for_levelup(level));
        int reached;
        float rest;
        // Level 2 starts at 100 and level 3 at 400, so 399 stays at level 2 with 299 left over.
        GameData.get_level_for_experience(399f, out reached, out rest);
        Assert.Equal((2, 299f), (reached, rest));
        GameData.get_level_for_experience(400f, out reached, out rest);
        Assert.Equal((3, 0f), (reached, rest));
    }

    #region helpers
    static MarkInfo Mark(string json)
    {
        MarkInfo mark = new MarkInfo(new JSON(json));
        // Every mark gets the same pay table, so cases differ only in how the line is counted.
        mark.rationInfo = new RationInfo(new JSON("{\"ration\": [0, 0, 5, 15, 50]}"));
        return mark;
    }

    static LineInfo Line(string pivots)
    {
        // The pivots text is spliced in as raw JSON, so it must be a valid array literal.
        return new LineInfo(new JSON("{\"id\": 1, \"pivots\": " + pivots + "}"));
    }

    /// <summary>
    /// A spin of the model showing the given rows (top first); a row names each reel's mark id,
    /// ':' for 10.
    /// </summary>
    static SpinResult Result(SlotModel model, float bet, int lines, params string[] rows)
    {
        // The static reel state is replaced with an empty map before the result is built.
        UISlotController.stateBarabans = new Dictionary<int, List<MarkInfo>>();
        SpinResult result = new SpinResult(model, bet, lines);
        for (int reel = 0; reel < 5; reel++)
        {
            // Each strip starts with mark 1 and then takes the rows bottom first; ':' minus '0' is
            // 10 because ':' follows '9' in character codes.
            List<MarkInfo> strip = new List<MarkInfo> { model.marks_info[1] };
            for (int row = rows.Length - 1; row >= 0; row--)
                strip.Add(model.marks_info[rows[row][reel] - '0']);
            result.AddToResult(reel, strip);
        }
        return result;
    }
    #endregion
}
