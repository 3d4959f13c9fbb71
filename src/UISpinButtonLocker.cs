/*
 * Greys out a control and disables its collider while a spin runs, and re-enables them on stop or
 * cancel. Optional flags also hold the control locked while free spins remain or while auto-spin
 * is on. LockWidgets refuses to unlock while either hold applies and skips calls that would not
 * change the state.
 */
using UnityEngine;

public class UISpinButtonLocker : MonoBehaviour {

    public bool includeLabels = false;
    public BoxCollider _collider;
    public bool lock_on_free_spins = false;
    public bool lock_on_auto_spins = false;

    UIWidget[] widgets = new UIWidget[0];

    bool is_locked = false;
    bool is_locked_free_spins = false;
    bool is_locked_auto_spins = false;

    void Awake()
    {
        Player.onFreeSpinCountChanged += OnFreeSpin;
        UISlotController.OnSpinEvent += Lock;
        UISlotController.OnStopEvent += Unlock;
        UISlotController.OnSpinCancelEvent += Unlock;
        UIAutoSpinButton.OnAutoSpinModeEvent += OnAutoSpin;

        // Falls back to a collider on the same object when none is assigned.
        if(_collider == null)
            _collider = gameObject.GetComponent<BoxCollider>();

        widgets = gameObject.GetComponentsInChildren<UIWidget>();
    }

    void OnFreeSpin(int count)
    {
        bool _lock = count > 0;
        // Ignored unless lock_on_free_spins is set. A count of 2 locks; reaching 0 clears the hold
        // and unlocks, unless the auto-spin hold applies.
        if (!lock_on_free_spins)
            return;

        is_locked_free_spins = _lock;

        LockWidgets(_lock);
    }

    void OnAutoSpin(bool autoSpin)
    {
        if (lock_on_auto_spins)
        {
            is_locked_auto_spins = autoSpin;
            // Turned off between spins, no stop event will come to unlock.
            if (!autoSpin && !UISlotController.isPlaying)
                Unlock();
        }
    }

    void Lock() 
    {
        LockWidgets(true);
    }

    void Unlock()
    {
        LockWidgets(false);        
    }

    void LockWidgets(bool _lock)
    {
        // Unlock requests are dropped while a hold is active, so OnStopEvent after an auto spin
        // leaves the control grey.
        if(lock_on_auto_spins && is_locked_auto_spins && !_lock)
            return;

        if (lock_on_free_spins && !_lock && is_locked_free_spins)
            return;

        if ((_lock && is_locked) || (!_lock && !is_locked))
            return;
        is_locked = _lock;
        if (_collider != null)
        {
            _collider.enabled = !_lock;
        }
        for (int i = 0; i < widgets.Length; i++) 
        {
            // Labels keep their colour unless includeLabels is set, but the collider is still
            // toggled.
            if(!includeLabels && widgets[i] is UILabel)
                continue;

            widgets[i].color = _lock ? Color.gray : Color.white;
        }   
    }

    void OnDestroy()
    {
        Player.onFreeSpinCountChanged -= OnFreeSpin;
        UISlotController.OnSpinEvent -= Lock;
        UISlotController.OnStopEvent -= Unlock;
        UISlotController.OnSpinCancelEvent -= Unlock;
        UIAutoSpinButton.OnAutoSpinModeEvent -= OnAutoSpin;
    }
}
