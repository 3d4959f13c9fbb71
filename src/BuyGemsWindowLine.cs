/*
 * Fills one row of a coin-pack purchase list from a Price: the coin count, the bonus percent, the
 * total, the price text, and a best-value or most-popular badge. Init_WP8 does the same but uses a
 * store-formatted price from OpenIABSlots when one exists for the pack. AnimateBonus tweens the
 * bonus percent, and the tween calls back by name to refresh the total and percent labels. Buying
 * goes through OpenIABSlots with the stored pack name.
 */
using UnityEngine;

public class BuyGemsWindowLine : MonoBehaviour
{
	public UILabel labelCoins;
	public UILabel labelPercent;
	public UILabel labelTotal;

	public UILabel labelCost;
	public UISprite spriteCoin;
	public UISlicedSprite spriteBg;
	public UIButton buttonBuy;

	string pack_name;
	Price price;
	int coins;
	
	public void Init(Price price, string pack_name)
	{
		this.price = price;
		this.pack_name = pack_name;
		
		labelCoins.text = to_triade_string(price.count);
		labelPercent.text = price.GetPercentText(false);
		labelTotal.text = "=        " + to_triade_string(price.GetTotal(false));
		labelCost.text = price.GetPriceStr();
		
		if (price.isBestValue)
		{
			SetBestValue();
		}
		
		if (price.isMostPopular)
		{
			SetMostPopular();
		}
	}
	
	public void Init_WP8(Price price, string pack_name)
	{
		this.price = price;
		this.pack_name = pack_name;
		
		labelCoins.text = to_triade_string(price.count);
		labelPercent.text = price.GetPercentText(false);
		labelTotal.text = "=        " + to_triade_string(price.GetTotal(false));
		labelCost.text = price.GetPriceStr();
		
		// A store-formatted price for this pack name replaces the one from Price.
		if (OpenIABSlots.formatted_prices.ContainsKey(pack_name))
		{
			labelCost.text = OpenIABSlots.formatted_prices[pack_name];
		}
		
		if (price.isBestValue)
		{
			SetBestValue();
		}
		
		if (price.isMostPopular)
		{
			SetMostPopular();
		}
	}
	
	/// <summary>
	/// Counts the percent from GetPercent(false) up to GetPercent(true) over one second.
	/// TweenValueInt reaches UpdateCoinsAndBonusPercentLabel through its functionName string, so
	/// renaming that method breaks the animation.
	/// </summary>
	public void AnimateBonus()
	{
		coins = price.count;
		int from = price.GetPercent(false);
		int to = price.GetPercent(true);
		
		TweenValueInt tween = TweenValueInt.Begin(gameObject, 1f, from, to);
		tween.eventReceiver = gameObject;
		tween.target = transform;
		tween.functionName = "UpdateCoinsAndBonusPercentLabel";
	}

	void UpdateCoinsAndBonusPercentLabel(int value)
	{
		// The total is the base count plus value percent of it, truncated: 1000 coins at 25 gives
		// 1250.
		labelTotal.text = "=       " + to_triade_string(price.count + (int)(price.count / 100f * value));
		labelPercent.text = "+" + value.ToString() + "%";
	}
	
	/// <summary>
	/// Restyles the background and adds a star sprite and two stacked localized labels as new
	/// widgets each time it is called. SetBestValue builds the same layout with a different
	/// background sprite and different text keys.
	/// </summary>
	public void SetMostPopular()
	{
		spriteBg.spriteName = "win_tab_pur";
		spriteBg.transform.localScale = new Vector3(1000, 60, 1);
		spriteBg.transform.localPosition = new Vector3(-34, 0, 0);
		
		UISprite new_spr = NGUITools.AddWidget<UISprite>(gameObject);
		new_spr.transform.localPosition = new Vector3(-548, 10, 0);
		new_spr.depth = 3;
		new_spr.atlas = spriteCoin.atlas;
		new_spr.spriteName = "star_v";
		new_spr.MakePixelPerfect();
		
		UILabel new_lab1 = NGUITools.AddWidget<UILabel>(gameObject);
		new_lab1.transform.localPosition = new Vector3(-510, 12, 0);
		new_lab1.transform.localScale = new Vector3(32, 32, 1);
		new_lab1.depth = 4;
		new_lab1.font = labelCoins.font;
		new_lab1.text = Localization.instance.Get("lbl_most");
		new_lab1.effectStyle = UILabel.Effect.Outline;
		
		UILabel new_lab2 = NGUITools.AddWidget<UILabel>(gameObject);
		new_lab2.transform.localPosition = new Vector3(-510, -12, 0);
		new_lab2.transform.localScale = new Vector3(32, 32, 1);
		new_lab2.depth = 4;
		new_lab2.font = labelCoins.font;
		new_lab2.text = Localization.instance.Get("lbl_popular");
		new_lab2.effectStyle = UILabel.Effect.Outline;
	}
	
	public void SetBestValue()
	{
		spriteBg.spriteName = "win_tab_red";
		spriteBg.transform.localScale = new Vector3(1000, 60, 1);
		spriteBg.transform.localPosition = new Vector3(-34, 0, 0);
		
		UISprite new_spr = NGUITools.AddWidget<UISprite>(gameObject);
		new_spr.transform.localPosition = new Vector3(-548, 10, 0);
		new_spr.depth = 3;
		new_spr.atlas = spriteCoin.atlas;
		new_spr.spriteName = "star_v";
		new_spr.MakePixelPerfect();
		
		UILabel new_lab1 = NGUITools.AddWidget<UILabel>(gameObject);
		new_lab1.transform.localPosition = new Vector3(-510, 12, 0);
		new_lab1.transform.localScale = new Vector3(32, 32, 1);
		new_lab1.depth = 4;
		new_lab1.font = labelCoins.font;
		new_lab1.text = Localization.instance.Get("lbl_best");
		new_lab1.effectStyle = UILabel.Effect.Outline;
		
		UILabel new_lab2 = NGUITools.AddWidget<UILabel>(gameObject);
		new_lab2.transform.localPosition = new Vector3(-510, -12, 0);
		new_lab2.transform.localScale = new Vector3(32, 32, 1);
		new_lab2.depth = 4;
		new_lab2.font = labelCoins.font;
		new_lab2.text = Localization.instance.Get("lbl_value");
		new_lab2.effectStyle = UILabel.Effect.Outline;
	}

	string to_triade_string(int coins)
	{
		// Right-aligns the number in a 12-character field with the current culture's group
		// separators, e.g. 1500 becomes "       1,500" under an English culture.
		return string.Format("{0,12:N0}", coins);
	}
	
	void on_button_buy()
	{
		OpenIABSlots.purchaseProduct(pack_name);
	}

}
