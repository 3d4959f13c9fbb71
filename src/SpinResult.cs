/*
 * Holds one spin's bet, its line count and the visible marks of each reel, cut from the full reel
 * lists that SlotModel passes to AddToResult. The stored table is then read to count extra mark
 * types, to find the UI sprites of a type and to sum line wins, which also fills the won-line
 * list.
 */
using System.Collections.Generic;

/// <summary>
/// Класс описывающий результат вращения
/// </summary>
public class SpinResult {
	internal float bet;
	internal int lines_count;
	private SlotModel slotModel = null;
	/// <summary>
	/// Результат барабанов
	/// </summary>
	private Dictionary<int, MarkInfo[]> result_table = new Dictionary<int, MarkInfo[]>();
	private List<WonLineInfo> won_lines = new List<WonLineInfo>();

	/// <summary>
	/// Конструктор для класса SpinResult
	/// </summary>
	public SpinResult(SlotModel slotModel, float bet, int lines_count) {
		this.slotModel = slotModel;
		this.bet = bet;
		this.lines_count = lines_count;
		result_table = new Dictionary<int, MarkInfo[]>();
	}

	public List<WonLineInfo> GetWonLines() {
		return won_lines;
	}

	public void AddToResult(int baraban_id, List<MarkInfo> marksList) {
		int marks_on_screen = slotModel.barabans_info[baraban_id].marks_on_screen;
		// The result is the last marks_on_screen entries and the state one entry more: with 32
		// marks and 3 on screen, these are indices 29..31 and 28..31. A list shorter than
		// marks_on_screen + 1 throws.
		List<MarkInfo> res_marksList = marksList.GetRange(marksList.Count - marks_on_screen, marks_on_screen);
		List<MarkInfo> state_marksList	= marksList.GetRange(marksList.Count - marks_on_screen - 1, marks_on_screen + 1); 

		// Overwrites the shared reel state that SlotModel.RestoreBarabans rebuilds reels from.
		UISlotController.stateBarabans [baraban_id] = state_marksList;
		// After reversing, index 0 holds the list's last mark.
		res_marksList.Reverse();
		if (result_table.ContainsKey (baraban_id))
			result_table [baraban_id] = res_marksList.ToArray (); 
		else
			result_table.Add(baraban_id, res_marksList.ToArray ());
	}

	public List<UIBarabanSprite> GetMarksByType(EExtraMarkType markType, UISlotController controller)
	{
		List<UIBarabanSprite> result = new List<UIBarabanSprite>();

		// Reel ids are assumed to run from 0 to Count-1. GetSpriteById returns null past the end
		// of the sprite list, and that null is added too.
		for (int barabanId = 0; barabanId < result_table.Count; barabanId++) {
			for (int i = 0; i < result_table[barabanId].Length; i++) {
				EExtraMarkType m = result_table[barabanId][i].markType;
				if (m == markType)
					result.Add(controller.barabans[barabanId].GetSpriteById(i));
			}
		}

		return result;
	}

	/// <summary>
	/// Проверяет выигрыши на экстра знаки: бонус, дизаниры и тд
	/// </summary>
	public Dictionary<EExtraMarkType, int> CheckExtraMark() {
		Dictionary<EExtraMarkType, int> result = new Dictionary<EExtraMarkType, int>();
		for (int barabanId = 0; barabanId < result_table.Count; barabanId++)
			for (int i = 0; i < result_table[barabanId].Length; i++)
			{
				EExtraMarkType m = result_table[barabanId][i].markType;
				// Every visible mark is counted by its markType, ordinary marks included.
				if (result.ContainsKey(m))
					result[m] += 1;
				else
					result.Add(m, 1);			
			}
		return result;
	}

	/// <summary>
	/// Измеряет выигрыш по линиям
	/// </summary>
	/// <returns>Результат</returns>
	public float CalculateWonResult() {
		float result_won = 0;
		// Line ids start at 1; ids absent from lines_info are skipped.
		for (int i = 1; i <= lines_count; i++) {
			MarkInfo markInfo = null;
			if (slotModel.lines_info.ContainsKey(i)) {
				int Deep = slotModel.lines_info[i].CheckWonDeep(result_table, ref markInfo);
				if (markInfo != null) {
					float ration = markInfo.rationInfo.GetRation(Deep);
					// For example, a bet of 2 and a ratio of 5 for this depth give 10; a zero
					// ratio records no line.
					float won = this.bet * ration;
					if (won > 0) {
						// won_lines is never cleared, so calling this twice lists each won line
						// twice.
						won_lines.Add(new WonLineInfo(i, won, Deep, markInfo.rationInfo.win_animation));
						result_won += won;
					}
				}
			}
		}
		return result_won;
	}

	public class WonLineInfo {
		public int line_id;
		public float score;
		public int line_deep;
		public AnimationInfo win_animation;

		public WonLineInfo(int id, float score, int deep, AnimationInfo win_anim) {
			this.line_id = id;
			this.score = score;
			this.line_deep = deep;
			this.win_animation = win_anim;
		}
	}
}
