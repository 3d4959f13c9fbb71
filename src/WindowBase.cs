/*
 * Base for popup windows. Awake fades in the shadow and shrinks the window, and show plays an open
 * sound and scales the window up before calling OnWindowShow. hide fades the shadow and scales the
 * window out, then OnEndHide runs the close hooks and destroys the object. Subclasses override
 * GetWindowType, Init, OnWindowShow, OnWindowClose and OnBack.
 */
using UnityEngine;
using System;

public class WindowBase : MonoBehaviour
{
	public WindowData windowData;

	public string sound_name_open = string.Empty;
	public string sound_name_close = string.Empty;

	public Transform window;
	public UISprite backgound_shadow;
	
	public bool custom_sound_open;
	public bool custom_sound_close;

	internal Action<WindowData> OnWindowCloseAction;

	internal virtual float get_shadow_alfa() { return 0.66f;}
	public virtual EGameWindow GetWindowType() { return EGameWindow.wnd_invalid; }

	public virtual bool OnlyOneInList() { return true; }


	public virtual void Init(object init_params) {}


	void Awake()
	{
		if( backgound_shadow != null)
			TweenAlpha.Begin(backgound_shadow.gameObject, 0.3f, 0, this.get_shadow_alfa());

		if (window != null) 
		{
			// Starting at 0.01 lets the show tween grow the window from almost nothing.
			window.transform.localScale = new Vector3(0.01f, 0.01f, 1);
		}
	}	



	public void show()
	{
		// With custom_sound_open set and an empty name, no sound plays at all.
		if (custom_sound_open) { if (sound_name_open != string.Empty) { SoundManager.PlayFX(sound_name_open, false); } }
		else { SoundManager.PlayFX ("window-open", false); }
		
		if ( window != null)
		{
			SlotTweenScale st = SlotTweenScale.Begin(window.gameObject, ETweenType.window_show, Vector3.one);
			st.eventReciever = this.gameObject;
			// The tween calls back by method name when it finishes, so OnWindowShow runs only
			// after the scale-in.
			st.functionName = "OnWindowShow";
		} else this.OnWindowShow();
	}

	public virtual void OnWindowShow() {}
  
	public void hide()
	{
		if (custom_sound_close) { if (sound_name_close != string.Empty) { SoundManager.PlayFX(sound_name_close, false); } }
		else { SoundManager.PlayFX ("window-close", false); }
				 
		if( backgound_shadow != null)
			TweenAlpha.Begin(backgound_shadow.gameObject, 0.3f, this.get_shadow_alfa(), 0);

		if ( window != null)
		{
			SlotTweenScale st = SlotTweenScale.Begin(window.gameObject, ETweenType.window_hide, Vector3.one);
			st.eventReciever = this.gameObject;
			st.functionName = "OnEndHide";
		} else this.OnEndHide();
	}

	/// <summary>
	/// The subclass hook runs first, then WindowManager and the optional callback are notified, and
	/// the object is destroyed last so every hook can still use it.
	/// </summary>
	private void OnEndHide()
	{
		OnWindowClose();
		WindowManager.OnWindowClose(this);
		
		if (OnWindowCloseAction != null) {
			OnWindowCloseAction (windowData);
		}
		
		Destroy(this.gameObject);
	}
  
	public virtual void OnWindowClose()
	{
	}
	
	public virtual void OnBack() {this.hide();}
}
