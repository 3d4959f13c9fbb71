using System.Collections.Generic;
using OnePF;
using UnityEngine;

/// <summary>
/// Reads a slot config (the text asset "configs/&lt;name&gt;") into the tables of a SlotModel.
/// Every mark goes into marks_info, so reel strips and replaces may name it; a mark with a
/// "chance" is also an extra mark, which SlotModel drops onto a random reel with that chance.
/// </summary>
public class SlotConfig {
	private SlotModel model;

	public SlotConfig(SlotModel model) {
		this.model = model;
	}

	public void ReadConfig(string name) {
		TextAsset asset = Resources.Load("configs/" + name) as TextAsset;
		if (asset == null) {
			Debug.LogError("Slot config not found: " + name);
			return;
		}
		JSON json = new JSON(asset.text);
		if (json.fields.ContainsKey("bigwin"))
			model.bigwin = json.ToInt("bigwin");
		if (json.fields.ContainsKey("megawin"))
			model.megawin = json.ToInt("megawin");

		Dictionary<int, AnimationInfo> animations = new Dictionary<int, AnimationInfo>();
		foreach (JSON item in json.ToArray<JSON>("animations")) {
			AnimationInfo info = new AnimationInfo(item);
			animations[info.id] = info;
		}

		Dictionary<int, RationInfo> rations = new Dictionary<int, RationInfo>();
		foreach (JSON item in json.ToArray<JSON>("rations")) {
			RationInfo info = new RationInfo(item);
			if (animations.ContainsKey(info.win_anim_id))
				info.win_animation = animations[info.win_anim_id];
			rations[info.id] = info;
		}

		foreach (JSON item in json.ToArray<JSON>("marks")) {
			MarkInfo mark = new MarkInfo(item);
			int ration = item.ToInt("ration");
			if (rations.ContainsKey(ration))
				mark.rationInfo = rations[ration];
			if (item.fields.ContainsKey("anim") && animations.ContainsKey(item.ToInt("anim")))
				mark.animationInfo = animations[item.ToInt("anim")];
			model.marks_info[mark.id] = mark;
			if (mark.chance > 0)
				model.ex_marks_info[mark.id] = mark;
		}

		foreach (JSON item in json.ToArray<JSON>("barabans")) {
			BarabanInfo info = new BarabanInfo();
			info.Parse(item);
			model.barabans_info[info.id] = info;
		}

		foreach (JSON item in json.ToArray<JSON>("lines")) {
			LineInfo info = new LineInfo(item);
			model.lines_info[info.id] = info;
		}

		foreach (JSON item in json.ToArray<JSON>("replace")) {
			ReplaceInfo info = new ReplaceInfo(item);
			model.replace_info[info.markType] = info;
		}
	}
}
