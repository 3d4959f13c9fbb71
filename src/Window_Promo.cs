/*
 * Lists the promos from PromoController by cloning a hidden template item into a grid for each
 * entry, then sizes the panel range to the number of items.
 */
using UnityEngine;

public class Window_Promo : WindowBase 
{
	public UIGrid grid;
	public PromoItem blankItem;


	internal override float get_shadow_alfa ()
	{
		return 0.88f;
	}

	public override EGameWindow GetWindowType()
	{
		return EGameWindow.wnd_promo;
	}
	
	public override void Init(object init_params)
	{
		InitPromo(PromoController.promos_array);
	}

	public void InitPromo(OnePF.JSON[] promos)
	{
		// The template is moved out of the grid and deactivated, so it stays out of the list while
		// its clones are shown.
		blankItem.transform.parent = transform;
		blankItem.gameObject.SetActiveRecursively(false);

		foreach (OnePF.JSON json in promos)
		{
			OnePF.JSON promo_json = json.ToJSON("promo");
			GameObject go = Instantiate(blankItem.gameObject) as GameObject;
			TransformTools.SetActiveRecursively(go, true);
			go.transform.parent = grid.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			PromoItem promo = go.GetComponent<PromoItem>();
			
			promo.Init(promo_json);
		}

		grid.repositionNow = true;
		// Allows 150 units per item beyond the first, capped at 480 once there are more than 4: 3
		// promos give 300, and 5 give 480 instead of 600.
		float half = (promos.Length - 1) * 150;
		
		if(promos.Length > 4)
		{
			half = 480f;
		}
		
		grid.transform.parent.GetComponent<UIPanel>().SetPanelPositionX(-half, half);
	}
}
