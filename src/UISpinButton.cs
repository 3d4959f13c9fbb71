/*
 * Turns one button into either a spin or a stop button, driven by UISlotController events. The
 * first click starts a spin and sets isStopButton, and the next click calls Stop. LockWidgets
 * greys the child widgets and disables the collider. The controller events unlock the button and
 * switch its label between the spin and stop texts, while auto-spin mode keeps it locked
 * throughout.
 */
using UnityEngine;

public class UISpinButton : MonoBehaviour 
{
    public BoxCollider _collider;
    public UILabel labelSpin;
    public UILocalize spinLocalize;
    private bool isStopButton;

    private UIWidget[] widgets = new UIWidget[0];

    private void Awake()
    {
        spinLocalize = labelSpin.gameObject.GetComponent<UILocalize>();
        // Child widgets are cached once here, so widgets added later are not recoloured by
        // LockWidgets.
        widgets = gameObject.GetComponentsInChildren<UIWidget>();
        
        UISlotController.OnSpinCancelEvent += OnSpinCancelEvent;
        UISlotController.OnSpinEvent += OnSpinEvent;
        UISlotController.OnStopEvent += OnStopEvent;
        UISlotController.OnCanStopEvent += OnCanStopEvent;
    }
    
    /// <summary>
    /// In manual mode OnClick has already locked the button, so only auto mode needs locking here.
    /// </summary>
    private void OnSpinEvent() { if (UIAutoSpinButton.AutoMode) {LockWidgets(true);} }
    
    private void OnSpinCancelEvent()
    {
        isStopButton = false;
        LockWidgets(false);
    }
    
    private void OnStopEvent()
    {
        if (!UIAutoSpinButton.AutoMode) {LockWidgets(false);}
        labelSpin.text = Localization.instance.Get("lbl_spin_spin");
        isStopButton = false;
    }
    
    private void OnCanStopEvent()
    {
        // The stop label and unlock happen only outside auto mode, so an auto spin cannot be
        // stopped from this button.
        if (!UIAutoSpinButton.AutoMode) { 
            labelSpin.text = Localization.instance.Get("lbl_spin_stop");
            LockWidgets(false);
        }
    }

    private void OnClick() 
    {
        if (isStopButton) 
        {
            // The button stays locked until OnStopEvent or OnSpinCancelEvent releases it.
            UISlotController.instance.Stop();
            LockWidgets(true);
        }
        else
        {
            isStopButton = true;
            LockWidgets(true);
            UISlotController.instance.Spin();
        }
    }
    
    private void LockWidgets(bool _lock)
    {
        if (_collider != null) { _collider.enabled = !_lock; }

        for (int i = 0; i < widgets.Length; i++) { widgets[i].color = (_lock) ? Color.gray : Color.white; }           
    }
    
    private void OnDestroy() 
    {
        UISlotController.OnSpinCancelEvent -= OnSpinCancelEvent;
        UISlotController.OnSpinEvent -= OnSpinEvent;
        UISlotController.OnStopEvent -= OnStopEvent;
        UISlotController.OnCanStopEvent -= OnCanStopEvent;
    }
}
