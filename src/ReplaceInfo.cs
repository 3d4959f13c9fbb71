using System.Collections.Generic;
using OnePF;

/// <summary>
/// A bought extra mark: while its count is above zero, every step-th entry of the listed reels'
/// strips (from offset on) shows the mark; at zero those entries are as configured again. Replaces
/// of different marks on one reel must use different offsets, so each restores only its own
/// entries.
/// </summary>
public class ReplaceInfo {
	public EExtraMarkType markType;
	public int mark;
	public int[] barabans = new int[0];
	public int step = 4;
	public int offset;
	/// <summary>
	/// The configured strips, by reel id, kept from the first replace on.
	/// </summary>
	private Dictionary<int, int[]> originals = new Dictionary<int, int[]>();

	public ReplaceInfo(JSON json) {
		markType = (EExtraMarkType)System.Enum.Parse(typeof(EExtraMarkType), json.ToString("extra"), true);
		mark = json.ToInt("mark");
		barabans = json.ToArray<int>("barabans");
		if (json.fields.ContainsKey("step"))
			step = json.ToInt("step");
		offset = json.ToInt("offset");
	}

	public void MakeReplace(Dictionary<int, BarabanInfo> barabans_info, int count) {
		foreach (int id in barabans) {
			if (!barabans_info.ContainsKey(id))
				continue;
			BarabanInfo info = barabans_info[id];
			if (!originals.ContainsKey(id))
				originals.Add(id, (int[])info.marks.Clone());
			int[] marks = (int[])info.marks.Clone();
			for (int i = offset; i < marks.Length; i += step)
				marks[i] = count > 0 ? mark : originals[id][i];
			info.marks = marks;
		}
	}
}
