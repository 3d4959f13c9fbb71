/*
 * Keeps a fixed catalog of packs keyed by string and answers lookups against it. The constructor
 * fills the price dictionary once. The query methods then read it to filter packs by type, find
 * the first_pay offer and read a pack's cost. BuyProccess runs a known pack's Process and then
 * hides any of the listed shop windows left open, so one call both applies the pack and closes
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class PriceManager {

	/// <summary>
	/// Catalog keyed by pack name. Every method reads it, and since it is public, outside changes
	/// show up in all lookups.
	/// </summary>
	public Dictionary<string, Price> price;
	/// <summary>
	/// Set to "$" by the constructor.
	/// </summary>
	public string sufix;
	public bool editorInited = false;

	public PriceManager () {

		// Built in a local and assigned at the end, so the field is set only once the catalog is
		// complete. Add throws on a duplicate key, so each key below must be unique.
		Dictionary<string, Price> price = new Dictionary<string, Price>();

		// The only first_pay entry, so GetFirstBonusPrice returns it. Only this entry and the four
		// extra entries set name; the others have only their dictionary key.
		price.Add("money_2_first", new Price(){ name = "money_2_first", cost = 1.99f, costru = 80, count = 10000, bonus_percent = 150, price_type = Price.EPriceType.first_pay });

		price.Add("money_2", new Price(){ cost = 1.99f, costru = 80, count = 10000, price_type = Price.EPriceType.coins });
		price.Add("money_5", new Price(){ cost = 4.99f, costru = 200, count = 25000, price_type = Price.EPriceType.coins });
		price.Add("money_8", new Price(){ cost = 7.99f, costru = 320, count = 40000, bonus_percent = 25, price_type = Price.EPriceType.coins });
		price.Add("money_15", new Price(){ cost = 14.99f, costru = 600, count = 75000, bonus_percent = 50, price_type = Price.EPriceType.coins, isMostPopular = true });
		price.Add("money_25", new Price(){ cost = 24.99f, costru = 1000, count = 125000, bonus_percent = 100, price_type = Price.EPriceType.coins });
		price.Add("money_50", new Price(){ cost = 49.99f, costru = 2000, count = 250000, bonus_percent = 150, price_type = Price.EPriceType.coins });
		price.Add("money_100",new Price(){ cost = 99.99f, costru = 4000, count = 500000, bonus_percent = 500, price_type = Price.EPriceType.coins, isBestValue = true});

		//gem
		price.Add("gems_3", new Price(){ cost = 2.99f, costru = 120, count = 30, price_type = Price.EPriceType.gems });
		price.Add("gems_5", new Price(){ cost = 4.99f, costru = 200, count = 50, bonus_percent = 28, price_type = Price.EPriceType.gems });
		price.Add("gems_10", new Price(){ cost = 9.99f, costru = 400, count = 100, bonus_percent = 60, price_type = Price.EPriceType.gems });
		price.Add("gems_20",new Price(){ cost = 19.99f, costru = 800, count = 200, bonus_percent = 100, price_type = Price.EPriceType.gems, isMostPopular = true});
		price.Add("gems_50",new Price(){ cost = 49.99f, costru = 2000, count = 500, bonus_percent = 120, price_type = Price.EPriceType.gems});
		price.Add("gems_100",new Price(){ cost = 99.99f, costru = 4000, count = 1000, bonus_percent = 200, price_type = Price.EPriceType.gems, isBestValue = true});

		//extra boost
		price.Add("bonus", new Price(){name = "bonus", costru = 120, cost = 2.99f, count = 100, price_type = Price.EPriceType.extra});
		price.Add("wild", new Price(){name = "wild", costru = 120, cost = 2.99f, count = 100, price_type = Price.EPriceType.extra});
		price.Add("scatter", new Price(){name = "scatter", costru = 120, cost = 2.99f, count = 100, price_type = Price.EPriceType.extra});
		price.Add("extra_pack", new Price(){name = "extra_pack", costru = 240, cost = 5.99f, count = 100, price_type = Price.EPriceType.extra_pack});

		this.price = price;
		this.sufix = "$";
	}

	/// <summary>
	/// Returns a new dictionary of the matching entries that shares the same Price objects, so
	/// changes to them reach the catalog. For example, gems yields six entries, and a type with no
	/// entries yields an empty dictionary.
	/// </summary>
	public Dictionary<string, Price> GetPriceByType(Price.EPriceType price_type) {

		Dictionary<string, Price> _price = new Dictionary<string, Price>();
		foreach(KeyValuePair<string, Price> i in price) {
			if(i.Value.price_type == price_type) _price.Add(i.Key, i.Value);
		}
		
		return _price;
	}

	public Price GetFirstBonusPrice() {

		// Returns the first first_pay entry met while enumerating, or null if the catalog has
		// none.
		foreach(KeyValuePair<string, Price> i in price) {
			if(i.Value.price_type == Price.EPriceType.first_pay) return i.Value;
		}
		return null;
	}

	public bool BuyProccess(string pack_name) {

		bool isResult = false;

		// An unknown pack name returns false and leaves every window as it is.
		if(price.ContainsKey(pack_name)) {
			price[pack_name].Process();
			isResult = true;
		}

		if(isResult) {
			// After a successful purchase, the current window is hidden if it is one of the eight
			// listed windows (shop, first pay, add gems and similar).
			if(WindowManager.current_window != null) {
				if( 
					WindowManager.current_window.window_name == EGameWindow.wnd_add_found ||
					WindowManager.current_window.window_name == EGameWindow.wnd_add_found_ios ||
					WindowManager.current_window.window_name == EGameWindow.wnd_add_found_wp8_new ||
					WindowManager.current_window.window_name == EGameWindow.wnd_extra_pack ||
					WindowManager.current_window.window_name == EGameWindow.wnd_shop ||
					WindowManager.current_window.window_name == EGameWindow.wnd_shop_wp8 ||
					WindowManager.current_window.window_name == EGameWindow.wnd_first_pay ||
					WindowManager.current_window.window_name == EGameWindow.wnd_add_gems
				) WindowManager.current_window.hide();
			}

				// The modal window is checked on its own, so one purchase can hide both it and the
				// current window.
				if(WindowManager.modal_window != null) {
					if(
						WindowManager.modal_window.window_name == EGameWindow.wnd_add_found ||
						WindowManager.modal_window.window_name == EGameWindow.wnd_add_found_ios ||
						WindowManager.modal_window.window_name == EGameWindow.wnd_add_found_wp8_new ||
						WindowManager.modal_window.window_name == EGameWindow.wnd_extra_pack ||
						WindowManager.modal_window.window_name == EGameWindow.wnd_shop ||
						WindowManager.modal_window.window_name == EGameWindow.wnd_shop_wp8 ||
						WindowManager.modal_window.window_name == EGameWindow.wnd_first_pay ||
						WindowManager.modal_window.window_name == EGameWindow.wnd_add_gems
					) WindowManager.modal_window.hide();
				}
		}

		return isResult;
	}

	/// <summary>
	/// An unknown sku falls back to 0.99 instead of failing, so callers cannot tell a missing sku
	/// from one that costs 0.99.
	/// </summary>
	public float GetCostBySku(string sku) {
		if(price.ContainsKey(sku)) return price[sku].cost;
		return 0.99f;
	}
}
