/*
 * Lists the coin packages for purchase. Start detaches and hides the template row, subscribes
 * InitCosts to Player.onBuyCoins and builds the rows. InitCosts destroys the rows under gridCosts,
 * clones the template once per coin price and asks the grid to lay them out. OnWindowShow reveals
 * a wheel bonus badge with its percentage and, after the badge's scale tween, makes every row
 * animate its bonus. InitCosts_WP8 builds the same rows after clearing the serialized lines array,
 * and calls Init_WP8 on each.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Window_BuyCoins : WindowBase
{
	public UIGrid gridCosts;
	public Transform blankLine;
	public UILabel labelBonusType;
	public UILabel labelBonusPercent;
	public Transform wheelBonus;

    [SerializeField]
    private BuyGemsWindowLine[] lines;
	
	public override EGameWindow GetWindowType() { return EGameWindow.wnd_add_found; }
	
	void Start()
	{
        // Moving the template out of the grid keeps InitCosts from finding and destroying it along
        // with the old rows.
        blankLine.parent = this.transform;
        blankLine.gameObject.SetActiveRecursively (false);
         		
	    Player.onBuyCoins += InitCosts;
	    
	    InitCosts();
	}
	
	private void OnWindowShow()
	{
        if (World.player.get_wheel_purchase_bonus() > 0) {
            wheelBonus.gameObject.SetActiveRecursively(false);
            wheelBonus.gameObject.SetActiveRecursively(true);
            labelBonusPercent.text = "+" + World.player.get_wheel_purchase_bonus().ToString()+ "%"; 
            TweenScale tweenScale = TweenScale.Begin(wheelBonus.gameObject, 0.2f, Vector3.one);
            tweenScale.method = UITweener.Method.EaseIn;
            tweenScale.eventReceiver = this.gameObject;
            tweenScale.callWhenFinished = "OnShowWheelBonusFinished";
            SoundManager.PlayFX("cash");
        }
	}
	
	private void OnShowWheelBonusFinished()
	{
	    // Passing true includes inactive rows, so every row animates.
	    BuyGemsWindowLine[] _buyLines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
        for( int i=0; i<_buyLines.Length; i++)
        {          
            _buyLines[i].AnimateBonus();
        }
	}
	
	private void InitCosts()
	{
        BuyGemsWindowLine[] _buyLines = gridCosts.gameObject.GetComponentsInChildren<BuyGemsWindowLine>(true);
        for( int i=0; i<_buyLines.Length; i++)
        {
            // Destroy takes effect only at the end of the frame, so rows are deactivated first to
            // drop them from view at once.
            _buyLines[i].gameObject.SetActiveRecursively(false);            
            Destroy(_buyLines[i].gameObject);
        }
        
        Dictionary<string, Price> prices = World.priceManager.GetPriceByType(Price.EPriceType.coins);
        int count = 0;
        foreach (KeyValuePair<string, Price> price in prices)
        {
            GameObject item = (GameObject)Instantiate(blankLine.gameObject);
            item.SetActiveRecursively(true);
            item.transform.parent = gridCosts.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            // Rows are named downward from price_20, price_19 and so on; PadLeft keeps two digits,
            // so 9 becomes "09".
            item.name = "price_" + (20-count).ToString().PadLeft(2, '0');
            
            BuyGemsWindowLine _buyLine = item.GetComponent<BuyGemsWindowLine>(); 
            _buyLine.Init(price.Value, price.Key);
            count++;
        }
        
	    // The grid lays out the new rows on its next update.
	    gridCosts.repositionNow = true;
	}

    private void InitCosts_WP8()
    {	
        Debug.Log ("======================== lines.Length " + lines.Length + " " + OpenIABSlots.formatted_prices.Count);
        for( int i=0; i<lines.Length; i++)
        {
            lines[i].gameObject.SetActiveRecursively (false);            
            Destroy(lines[i].gameObject);
        }
        
        Dictionary<string, Price> prices = World.priceManager.GetPriceByType(Price.EPriceType.coins);
        int count = 0;
        foreach (KeyValuePair<string, Price> price in prices)
		{
            GameObject item = (GameObject)Instantiate(blankLine.gameObject);
            item.SetActiveRecursively (true);
            item.transform.parent = gridCosts.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.name = "price_" + (20-count).ToString().PadLeft(2, '0');
        
            BuyGemsWindowLine _buyLine = item.GetComponent<BuyGemsWindowLine> (); 
            _buyLine.Init_WP8(price.Value, price.Key);
            count++;
        }

        gridCosts.repositionNow = true;
    }
	
	private void OnDestroy() 
    {
        // Removes the subscription made in Start.
        Player.onBuyCoins -= InitCosts;
    }
}
