/*
 * A prize slot that shows its value for the current stage and reports the first coin that touches
 * it. Init sets the stage and value: stage 1 shows the number, stages 2 and 3 show an x
 * multiplier, and a 0 in stage 3 shows a skull sprite. After one report the slot ignores coins
 * until RearmPrizes calls RearmPrize.
 */
using UnityEngine;

public class SlotPrize : MonoBehaviour 
{
	int currentStage = 0;
	internal int count = 0;
	
	
	public static System.Action<SlotPrize, DropCoinHandler> OnPrizeEvent = null;
	
	UISprite spritePrize;
	public UILabel labelPrize;
	
	void Awake()
	{
        MiniGameDropCoinHandler.RearmPrizes += RearmPrize;
	}
	
	internal void Init(int stage, int count)
	{
		currentStage = stage;
		this.count = count;
		InitPrize();
	}
	
	void InitPrize()
	{
		switch(currentStage)
		{
		case 1:
			FillLabel(count.ToString());
			break;
		case 2:
			if(count == 0 && labelPrize != null)
            {
				labelPrize.text = string.Empty;
            }
			else
				FillLabel("x"+count.ToString());
			break;
		case 3:
			if(count == 0)
				CreateSprite();
			else
				FillLabel("x"+count.ToString());
			break;
		}
	}
	
	void CreateSprite()
	{
		if(labelPrize != null)
		{
			labelPrize.text = string.Empty;
			HideLabel(0f);
		}
		
		// The skull sprite is created once and afterwards only made visible again; FillLabel hides
		// it by setting alpha to 0.
		if(spritePrize != null)
		{
			spritePrize.alpha = 1f;
			return;
		}
		
		spritePrize = NGUITools.AddWidget<UISprite>(gameObject);
		spritePrize.atlas = World.GameAtlas;
		spritePrize.spriteName = "skull";
		spritePrize.MakePixelPerfect();
	}
	
	void FillLabel(string text)
	{
		if(spritePrize != null)
		{
			spritePrize.alpha = 0f;
		}
		labelPrize.text = text;
		TweenAlpha ta = TweenAlpha.Begin(labelPrize.gameObject, 1, 0, 1);
		ta.method = UITweener.Method.EaseOut;
	}
	
	public void HideLabel(float delay)
	{
		if(labelPrize == null)
			return;
		TweenAlpha ta = TweenAlpha.Begin(labelPrize.gameObject, 1, 1, 0);
		ta.method = UITweener.Method.EaseIn;
		ta.delay = delay;
	}
	
	bool prize_enable = true;
	void OnTriggerStay(Collider other)
	{
		if(other.GetComponent<DropCoinHandler>() == null) return;
		
		// This latch is needed because OnTriggerStay fires every physics step while a coin rests
		// here, and it yields a single OnPrizeEvent per arming.
		if(!prize_enable) return;
		prize_enable = false;
		
		SoundManager.PlayFX(count == 0? "spring" : "cash");
		
		if(OnPrizeEvent != null)
		{
			OnPrizeEvent(this, other.GetComponent<DropCoinHandler>());
		}
		
	}
	
	void RearmPrize()
	{
		prize_enable = true;
	}
	
	void OnDestroy()
	{
        MiniGameDropCoinHandler.RearmPrizes -= RearmPrize;
	}
}
