/*
 * Keeps the slot's reel, mark, line and replacement tables and turns them into spins. Each spin
 * draws a random mark list for every reel. It then drops each insertable extra mark onto a random
 * reel, inside that reel's visible bottom window. The bottom marks are recorded in a SpinResult,
 * and the list goes to the UI reel. The static UISlotController.stateBarabans map is shared with
 * SpinResult, and RestoreBarabans rebuilds reels from it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Класс описывающий модель слота
/// </summary>
public class SlotModel {
	#region Table
	public Dictionary<int, MarkInfo> ex_marks_info = new Dictionary<int, MarkInfo>();
	public Dictionary<int, MarkInfo> marks_info = new Dictionary<int, MarkInfo>();
	public Dictionary<int, BarabanInfo> barabans_info = new Dictionary<int, BarabanInfo>();
	public Dictionary<int, LineInfo> lines_info = new Dictionary<int, LineInfo>();
	public Dictionary<EExtraMarkType, ReplaceInfo> replace_info = new Dictionary<EExtraMarkType, ReplaceInfo>();
	private Dictionary<string, UIAtlas> atlases = new Dictionary<string, UIAtlas>();
	private System.Action onInitedAction;
	#endregion

	private SpinResult spinResult = null;
	private int counter = 0;

	public int bigwin=17;
	public int megawin=50;

	public SlotModel(string configName) {
		SlotConfig slotConfig = new SlotConfig (this);
		slotConfig.ReadConfig (configName);
	}

	public SlotModel() {
		SlotConfig slotConfig = new SlotConfig (this);
		slotConfig.ReadConfig ("default");
	}

	//Если есть бонусный знак в полученной комбинации, то на указанных барабанах расставляем бонусы
	public void checkExtra(EExtraMarkType markType, int count) {
		// Mark types without a replacement entry are ignored.
		if (replace_info.ContainsKey(markType)) {
			replace_info[markType].MakeReplace(barabans_info, count);
		}
	}

	public void GenerateBarabans(UISlotController controller) {
		// The array is indexed by dictionary key, so reel ids must run from 0 to Count-1 or the
		// assignment below throws.
		controller.barabans = new UIBaraban[this.barabans_info.Count];
		UISlotController.stateBarabans = new Dictionary<int, List<MarkInfo>>();
		foreach (KeyValuePair<int, BarabanInfo> baraban_info in barabans_info) {
			// Draws one mark more than is visible, matching the marks_on_screen + 1 state list
			// that SpinResult.AddToResult stores.
			List<MarkInfo> sprArr = GenerateSpriteList(baraban_info.Value.id, baraban_info.Value.marks_on_screen + 1);
			//Генерация барабана
			controller.barabans[baraban_info.Key] = UIBarabanTools.GenerateBaraban(baraban_info.Value, controller, sprArr);
			// генерируем список спрайтов на барабане
			UISlotController.stateBarabans.Add(baraban_info.Key, sprArr);
		}
	}

	public void RestoreBarabans(UISlotController controller) {
		controller.barabans = new UIBaraban[this.barabans_info.Count];
		foreach (KeyValuePair<int, BarabanInfo> baraban_info in barabans_info) {
			// Needs a stateBarabans entry for every reel, left there by GenerateBarabans or by an
			// earlier spin's AddToResult.
			controller.barabans[baraban_info.Key] = UIBarabanTools.GenerateBaraban(baraban_info.Value, controller, UISlotController.stateBarabans[baraban_info.Key]);		
		}
	}


	/// <summary>
	/// Вычислить результат вращения
	/// </summary>
	/// <returns>The calc.</returns>
	/// <param name="bet">Bet.</param>
	public SpinResult spinCalc(float bet, int lines_count, double total_bets, double total_wins) {
		// total_bets and total_wins are not used; the result holds only the bet, the line count
		// and the drawn reels.
		SpinResult result = new SpinResult (this, bet, lines_count);
		GenerateBarabansCalc (result);
		return result;
	}

	/// <summary>
	/// Крутим слот
	/// </summary>
	/// <param name="ui_barabans">UIBaraban[]</param>
	public SpinResult Spin(float bet, int lines_count, UIBaraban[] ui_barabans, float time_rotation) {
		//Создание результата
		spinResult = new SpinResult (this, bet, lines_count);
		//Генерация барабанов
		GenerateBarabans (ui_barabans);
		//Передача управления UIBarabanu
		for (int i = 0; i < ui_barabans.Length; i++) {						
			// Each reel runs 0.2 s longer than the previous one: with time_rotation 1.0, reels 0,
			// 1 and 2 get 1.0, 1.2 and 1.4 s.
			ui_barabans[i].Spin(time_rotation + i * 0.2f, 0);
		}
		return spinResult;
	}

	/// <summary>
	/// Генерация списка спрайтов для расчёта результата
	/// </summary>
	/// <param name="spinResult">SpinResult</param>
	void GenerateBarabansCalc(SpinResult spinResult) {
		// Each reel list has 32 marks; the last marks_on_screen of them become the visible result.
		int count = 32;
		Dictionary<int, int> ex_marks = GetExMarks();
		//После генерации снимает выигрышные спрайты и расставляет результат
		foreach (KeyValuePair<int, BarabanInfo> baraban_info in barabans_info) {
			int baraban_id = baraban_info.Key;
			List<MarkInfo> spriteArr = GenerateSpriteList(baraban_id, count);
			foreach (KeyValuePair<int, int> item in ex_marks) {
				if (item.Value == baraban_id) {
					// Range with int bounds excludes the maximum, so with 32 marks and 3 on screen
					// c is 0..2 and the extra mark lands at index 31, 30 or 29. Two extra marks on
					// one reel may pick the same slot, and the later one in dictionary order wins.
					int c = UnityEngine.Random.Range(0, barabans_info[baraban_id].marks_on_screen);
					spriteArr[spriteArr.Count - c - 1] = ex_marks_info[item.Key];
				}
			}
			spinResult.AddToResult (baraban_id, spriteArr);
		}
	}

	/// <summary>
	/// Uses the array index as the reel id, so the UI array order must match the barabans_info
	/// keys.
	/// </summary>
	void GenerateBarabans(UIBaraban[] ui_barabans) {
		int count = 32;
		Dictionary<int, int> ex_marks = GetExMarks();
		//После генерации снимает выигрышные спрайты и расставляет результат
		for (int i = 0; i < ui_barabans.Length; i++)
		{
			var spriteArr = GenerateSpriteList(i, count);
			foreach (KeyValuePair<int, int> item in ex_marks) {
				if (item.Value == i) {
					int c = UnityEngine.Random.Range(0, barabans_info[i].marks_on_screen);
					spriteArr[spriteArr.Count - c - 1] = ex_marks_info[item.Key];
				}
			}
			//Если есть результат, то добавляем
			if (spinResult != null) spinResult.AddToResult(i, spriteArr);
			ui_barabans[i].InitMarkList(spriteArr);
		}
	}

	public void Stop(UIBaraban[] ui_barabans) {
		for (int i = 0; i < ui_barabans.Length; i++) {						
			ui_barabans[i].Stop(0);
		}
	}
		
	/// <summary>
	/// Получить порядок вставки спецзнаков
	/// </summary>
	/// <returns>Dictionary<int, int></returns>
	Dictionary<int, int> GetExMarks() {
		Dictionary<int, int> ex_marks = new Dictionary<int, int>();
		foreach (KeyValuePair<int, MarkInfo> item in this.ex_marks_info) {
			if (item.Value.CanInsert()) {
				// Picks a reel index in 0..Count-1 for each extra mark whose CanInsert returns
				// true; other extra marks are left out of this spin.
				int b = UnityEngine.Random.Range(0, barabans_info.Count);
				ex_marks.Add(item.Key, b);
			}
		}
		return ex_marks;
	}

	public List<MarkInfo> GenerateSpriteList(int baraban_id, int count) {
		int[] marks = barabans_info[baraban_id].GetRandomRange(count);
		List<MarkInfo> spriteArr = new List<MarkInfo>();
		for (int j = 0; j < marks.Length; j++) {
			spriteArr.Add(marks_info[marks[j]]);
		}
		return spriteArr;
	}

	public SpinResult GetSpinResult() {
		return spinResult;
	}

	public void InitAtlases(System.Action onInitedAction) {
		counter = 0;
		this.onInitedAction = onInitedAction;
		LoadAtlases();
	}

	private void LoadAtlases() {
		// The full count is set before any download starts, so a callback that completes at once
		// cannot reach zero early. With both tables empty the count stays 0 and onInitedAction is
		// never called.
		counter = marks_info.Count + ex_marks_info.Count;
		foreach (KeyValuePair<int, MarkInfo> item in marks_info) {
			item.Value.DownloadAtlas(OnEndInitAtlas);
		}
		foreach (KeyValuePair<int, MarkInfo> item in ex_marks_info) {
			item.Value.DownloadAtlas(OnEndInitAtlas);
		}
	}

	private void OnEndInitAtlas() {
		counter--;
		if (counter == 0) {
			onInitedAction();
		}
	}

	~SlotModel() {
	}
}
