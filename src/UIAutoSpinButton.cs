/*
 * Holds the game-wide auto-spin flag and the button that toggles it. Setting AutoMode refreshes
 * the latest instance's sprite and raises OnAutoSpinModeEvent for other components. A click flips
 * the flag and asks the slot controller to spin. While auto-spin is off, spin start greys out and
 * disables the button and spin stop restores it.
 */
using UnityEngine;

public class UIAutoSpinButton : MonoBehaviour 
{
	public delegate void EventBool(bool _auto);
	public static event EventBool OnAutoSpinModeEvent;

    /// <summary>
    /// The most recently awakened button, so the static setter can refresh its sprite.
    /// </summary>
    private static UIAutoSpinButton instance = null;

	public UISprite spriteMode;
    public BoxCollider _collider;

    TweenValueInt tweener;

    public static bool m_autoMode = false;

    public static bool AutoMode
	{
		get 
		{
            return m_autoMode;
		}
		set
		{
			m_autoMode = value;

            if (instance != null)
            {
                instance.SetSpriteMode();
            }
			if(OnAutoSpinModeEvent != null)
				OnAutoSpinModeEvent(value);
		}
    }

    string spriteNameOn = "map_point_green";
    string spriteNameOff = "map_point_red";
    string spriteNameDark = "map_point_dark";
    UIWidget[] widgets = new UIWidget[0];
    
    void Awake()
    {
        widgets = gameObject.GetComponentsInChildren<UIWidget>();

        instance = this;

		UISlotController.OnSpinEvent += OnSpinEvent;
		UISlotController.OnStopEvent += OnStopEvent;
    }

	void OnSpinEvent()
	{
		if(!m_autoMode)
			LockWidgets(true);
	}
	
	void OnStopEvent()
	{
		if(!m_autoMode)
			LockWidgets(false);
	}

    void Start() 
    {
        SetSpriteMode();	
    }

    void SetSpriteMode()
    {
        if (m_autoMode)
        {
            if (tweener == null)
            {
                // The looping tween is reused if present and is set to report to
                // OnMustChangeTexture on this object. That handler shows the green sprite on value
                // 1 and the dark sprite otherwise.
                tweener = TweenValueInt.Begin(gameObject, 0.5f, 0, 2);
            }
            tweener.style = UITweener.Style.Loop;
            tweener.target = this.transform;
            tweener.functionName = "OnMustChangeTexture";

        }
        else
        {
            Destroy(tweener);
        }

        spriteMode.spriteName = m_autoMode ? spriteNameOn : spriteNameOff;
    }

    int prev_value = 0;

    void OnMustChangeTexture(int value)
    {
        // The sprite changes only when the value differs from the previous one.
        if(prev_value != value)
            spriteMode.spriteName = (value == 1) ? spriteNameOn : spriteNameDark;
        prev_value = value;
    }     

    void OnClick()
    {
        // The mode event fires before the spin request. Spin returns early if a spin is already
        // running.
        AutoMode = !AutoMode;        
        UISlotController.instance.Spin();
    }

    void LockWidgets(bool _lock)
    {

        if (_collider != null)
        {
            _collider.enabled = !_lock;
        }

        for (int i = 0; i < widgets.Length; i++)
            widgets[i].color = _lock ? Color.gray: Color.white;	
    }
	
	void OnDestroy()
	{
		UISlotController.OnSpinEvent -= OnSpinEvent;
		UISlotController.OnStopEvent -= OnStopEvent;
	}
}
