/*
 * Runs 100 simulated rounds of a SlotMachineModel at start. It sums scores, counts winning rounds,
 * free-spin triggers and bonus games, and plays out each free spin. With debug logging on it logs
 * the totals against the total stake.
 */
using UnityEngine;
[System.Reflection.Obfuscation(Exclude = true)]
public class TestSlotMachine : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		SlotMachineModel m = new SlotMachineModel (5, 32);
		
		if (Utils.debug)
			Debug.LogWarning ("start");

		float win = 0;
		int from = 1;
		int count = 20;
		int iterations = 100;

		int free_spins = 0;
		int bonus_game_count = 0;
		int win_count = 0;
		
		for (int i = 0; i < iterations; i++)
		{
			m.generate_all_slots (from, count);

			float score = m.get_score (from);

			win += score;
			
			if (score > 0)
				win_count++;

			if (m.chek_free_spins () > 0)
			{
				// Each free spin regenerates the slots and is scored with the extra true argument.
				int spins_count = m.chek_free_spins ();
				free_spins++;
				if (m.is_bonus_game ())
					bonus_game_count++;
				for (int c = 0; c < spins_count; c++)
				{
					m.generate_all_slots (from, count);
					win += m.get_score (from, true);
				}
			}

			if (m.is_bonus_game ())
			{
				bonus_game_count++;
			}
		}

		// The stake is from * count * iterations, here 1 * 20 * 100 = 2000, shown beside the total
		// win.
		if (Utils.debug)
			Debug.LogWarning ("total win = " + win+"/ from  = " + (from * count * iterations) + " free spins count = " + free_spins + " bonus_count = " + bonus_game_count + " win_count = " + win_count);
	}

}
