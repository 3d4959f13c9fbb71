using System.Collections.Generic;

/// <summary>
/// The slot without reels on screen, for simulations: each generate_all_slots is one
/// SlotModel.spinCalc on the default config.
/// </summary>
public class SlotMachineModel {
	private SlotModel model;
	private SpinResult result;

	/// <summary>
	/// reels and strip are the shape the caller expects: the reel count of the config and the
	/// marks spinCalc draws per reel (32).
	/// </summary>
	public SlotMachineModel(int reels, int strip) {
		model = new SlotModel();
	}

	/// <summary>
	/// Spins every reel with bet `bet` on `lines` lines.
	/// </summary>
	public void generate_all_slots(int bet, int lines) {
		// SpinResult.AddToResult writes the reel state there.
		UISlotController.stateBarabans = new Dictionary<int, List<MarkInfo>>();
		result = model.spinCalc(bet, lines, 0, 0);
	}

	/// <summary>
	/// Line wins of the last spin for bet `bet`; a free spin pays three times.
	/// </summary>
	public float get_score(int bet, bool free_spin = false) {
		result.bet = bet;
		float score = result.CalculateWonResult();
		return free_spin ? score * 3 : score;
	}

	/// <summary>
	/// Free spins the scatters of the last spin grant; 0 below 3 scatters.
	/// </summary>
	public int chek_free_spins() {
		int scatters = count_marks(EExtraMarkType.scatter);
		return scatters >= 3 ? GameData.free_spins_count(scatters) : 0;
	}

	/// <summary>
	/// True when the last spin shows 3 or more bonus marks.
	/// </summary>
	public bool is_bonus_game() {
		return count_marks(EExtraMarkType.bonus) >= 3;
	}

	private int count_marks(EExtraMarkType markType) {
		Dictionary<EExtraMarkType, int> marks = result.CheckExtraMark();
		return marks.ContainsKey(markType) ? marks[markType] : 0;
	}
}
