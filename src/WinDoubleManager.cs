/*
 * Shows a spin's win and offers a double-or-nothing gamble on it. OnWinEvent calls play for
 * positive wins outside auto-spin. While game is true, Update flips the background between the win
 * and lose colours every blink_time seconds. A click freezes it on a random outcome, doubles or
 * zeroes win_sum, credits the difference to the player and tweens the label. on_end_set_win_text
 * re-arms the gamble after a win until clk passes 3, and otherwise calls reset. Separately, the
 * boost counter is shown beside the win text, and a copy of the boost sprite pulses when the boost
 * ends.
 */
using UnityEngine;
using System;

public class WinDoubleManager : MonoBehaviour
{
  	private Color default_color = Color.black;
  	private Color win_color = new Color32(62, 194, 16, 255);
  	private Color loose_color = new Color32(255, 32, 32, 255);

  	public UISlicedSprite bgSprite;
  	public BoxCollider _collider;
  	public UILabel label_win_coins;
  	public UILabel label_win_text;
  	private TweenValue tween_value;
  	private TweenColor tween_color;
  	private float blink_time = 0.1f;
  	private bool blink_value = true;

    public UISprite spriteBoost;
    private Transform boostCounter;
    
    
 	public delegate void Event();
 	public static event Event OnDoubleLoseEvent;
  	private int clk;
  	private bool game;
  	private bool game_over;
  	private float time;

  	private float win_sum;
  	private float prev_sum;
  	private bool win;
    private string lbl_win = string.Empty;
    private string lbl_double = string.Empty;
    /// <summary>
    /// Makes the first Update draw the boost counter once with init true, so no pulse plays at
    /// startup.
    /// </summary>
    private bool need_update_counter = true;
 
   	void Awake()
  	{
        lbl_win = Localization.instance.Get("lbl_win");
        lbl_double = Localization.instance.Get("lbl_double");

        Player.onBoostChanged += OnBoostCounterChange;
        UISlotController.OnSpinEvent += OnSpinEvent;
        UISlotController.OnWinEvent += OnWinEvent;

        Localization.OnLanguageChange += OnBoostCounterChange;
   	}
  
 	void Start()
 	{
   		// The collider stays off until play enables it, so clicks before a win do nothing.
   		_collider.enabled = false;
 	}
 	
    private void OnSpinEvent() { reset(); }
    
    private void OnWinEvent(UISlotController.WinInfo winInfo) 
    {
        // Shows at most two decimals: 12.5 gives "12.5", 3.456 gives "3.46" and 10 gives "10".
        if (label_win_coins != null) { label_win_coins.text = string.Format("{0:0.##}", winInfo.coins); }

        if (winInfo.coins > 0 && !winInfo.auto_spin_mode) { this.play(winInfo.coins); }
    }
 	
 	private void OnBoostCounterChange()
 	{
 	    // A positive boost counter cancels any gamble in progress.
 	    if (World.player.get_boost_counter() > 0) { 
 	        reset();  
 	    }
 	    
 	    ShowBoostCounter(World.player.get_boost_counter() != 0, false);
 	}
 	
 	private void ShowBoostCounter(bool _show, bool init = false)
 	{
 	    // A pulse is due only when the sprite was white (boost shown) and is now being hidden,
 	    // which is the change from an active boost to none.
 	    bool _pulse = spriteBoost.color == Color.white && !_show;
 	    
 	    spriteBoost.color = (_show) ? Color.white : Color.gray;
 	   
        lbl_win = Localization.instance.Get("lbl_win");
        label_win_text.text = (_show) ? lbl_win + " x " + World.player.get_boost_counter().ToString() : lbl_win;
        
        if (_pulse && !init) {
            // The copy sits at z -5 with depth raised by 10 above the original. It grows fourfold
            // over 1.2 s, fades to 0.2 alpha after a 0.5 s delay and is destroyed at 1.2 s.
            GameObject _newSprite = (GameObject) GameObject.Instantiate(spriteBoost.gameObject);            
            _newSprite.transform.parent = spriteBoost.transform.parent;
            _newSprite.transform.localScale = spriteBoost.transform.localScale;
            
            Vector3 _pos = spriteBoost.transform.localPosition;
            _pos.z = -5f; 
            _newSprite.transform.localPosition = _pos;
            
            _newSprite.GetComponent<UISprite>().color = Color.white;
            _newSprite.GetComponent<UISprite>().depth += 10;
            
            TweenScale.Begin(_newSprite, 1.2f, _newSprite.transform.localScale * 4f);
            TweenAlpha alpha = TweenAlpha.Begin(_newSprite, 1.2f, 0.2f);
            alpha.delay = 0.5f;
            Destroy(_newSprite, 1.2f);
        }
 	}
 
 	public void play(float _win_sum)
 	{
      game_over = false;
      	// Both sums start at the won amount, so each later credit is the change from coins already
      	// paid.
      	prev_sum = win_sum = _win_sum;
      	clk = 0;
 
     	// Removes the fade started by reset so it does not fight the blinking colour.
     	if(tween_color != null) Destroy(tween_color);
 
     	_collider.enabled = true;
     	this.start_blink_color();

      	game = true;
      	
        label_win_text.text = Localization.instance.Get("lbl_double");
        label_win_text.GetComponent<UILocalize>().key = "lbl_double";
 	}
 	
 	private void start_blink_color()
 	{
   		// The blink starts on a random colour, 0 or 1 with equal odds.
   		int r = UnityEngine.Random.Range(0,2);
    	blink_value = r == 1;
    	this.set_double_color();
 	}
 
 	void Update()
 	{
   		if(game)
   		{
     			time += Time.deltaTime;
     
     			if(time >= blink_time)
     			{
       				time = 0;
       				blink_value = !blink_value;
       				this.set_double_color();
     			}
     
   		}  		
   		
   		if (need_update_counter) { 
            need_update_counter = false;
   		    ShowBoostCounter(World.player.get_boost_counter() != 0, true);
   		}
 	}
  
 	void OnClick()
 	{
   		clk++;
   		this.stop();
   		int r = UnityEngine.Random.Range(0,100);
   		// A win comes up for values 0 to 43, which is 44 of the 100 outcomes.
   		win = r < 44;
   		// blink_value now holds the outcome, and on_end_set_win_text reads it after the tween.
   		blink_value = win; /* show win or loose */
   		this.set_double_color();
   		this.calc_result();
	}
 
  	private void calc_result()
  	{
    		// The outcome is read back from the colour set on the line above, which matches win.
    		if(bgSprite.color == win_color)
		{
          this.sart_won();
		}
    		else this.sart_loose();
  	}
  
  	private void set_double_color()
  	{
    		bgSprite.color = (blink_value) ? win_color : loose_color;
  	}
 
  	private void sart_won()
  	{
    		// Example: a win of 10 gives prev_sum 10 and win_sum 20, so 10 is credited. The next
    		// win credits 20, for a total of 40.
    		win_sum *= 2;
    
    		World.player.update_monets(win_sum - prev_sum);
    
    		this.animate_sum();
    
    		prev_sum = win_sum;
    		
    		SoundManager.PlayFX("cash");
  	}
  
  	private void sart_loose()
  	{
      game_over = true;
    		win_sum = 0;
    
    		// A loss credits minus prev_sum: losing on the first click takes back the original 10,
    		// and losing after reaching 40 takes back all 40.
    		World.player.update_monets(win_sum - prev_sum);
    		
    		this.animate_sum();
    
    		prev_sum = win_sum;

    		SoundManager.PlayFX("double_loose");
    		
    		if(OnDoubleLoseEvent != null) OnDoubleLoseEvent();
  	}
  
  	private void animate_sum()
  	{
    		// Tweens from the old prev_sum (updated only after this call) to win_sum over 0.5 s.
    		// It calls set_win_text each step and on_end_set_win_text at the end.
    		tween_value = TweenValue.Begin(this.gameObject, 0.5f, win_sum);
    		tween_value.from = prev_sum;
    		tween_value.target = transform;
    		tween_value.eventReceiver = gameObject;
    		tween_value.customFunction = "set_win_text";
    		tween_value.callWhenFinished = "on_end_set_win_text";
  	}
  
  	private void set_win_text(float value)
  	{
    		label_win_coins.text =  string.Format("{0:0.##}", value);
  	}
  
  	private void on_end_set_win_text()
  	{
    		// clk counts clicks, so wins on clicks 1 to 3 re-arm and the fourth win resets. At
    		// most four doublings are possible, turning 10 into 160. A loss leaves blink_value
    		// false and also resets.
    		if(blink_value && clk <= 3)
    		{
      			if(!game_over)
      			{
  	    			_collider.enabled = true;
  	    			game = true;
        	}
    		}
    		else this.reset();
  	}
 
  	private void stop()
  	{
    		game = false;
    		_collider.enabled = false;
  	}
 
  	/// <summary>
  	/// Unlike reset, this sets the default colour at once instead of tweening, and always restores
  	/// the win label.
  	/// </summary>
  	public void forse_reset()
  	{
      game_over = true;
      label_win_text.text = Localization.instance.Get("lbl_win");
      label_win_text.GetComponent<UILocalize>().key = "lbl_win";
    		this.stop();
    		bgSprite.color = default_color;
    		clk = 0;
  	}
 
  	public void reset()
  	{
      	game_over = true;
      	// The label is switched only from the double state, so the boost text set by
      	// ShowBoostCounter is left alone.
      	if (label_win_text.GetComponent<UILocalize>().key == "lbl_double")
      	{
          label_win_text.text = Localization.instance.Get("lbl_win");
          label_win_text.GetComponent<UILocalize>().key = "lbl_win";
      	}
      		
    	this.stop();
    	// The tween is kept so that play can destroy it if a new gamble starts mid-fade.
    	tween_color = TweenColor.Begin(bgSprite.gameObject, 0.5f, default_color);
    	clk = 0;
  	}
  	
  	private void OnDestroy() 
    {
        Player.onBoostChanged -= OnBoostCounterChange;
        UISlotController.OnSpinEvent -= OnSpinEvent;
        UISlotController.OnWinEvent -= OnWinEvent;

        Localization.OnLanguageChange -= OnBoostCounterChange;
    }
}
