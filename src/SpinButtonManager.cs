/*
 * Turns presses on the spin button into a single spin or, when held, into auto-spin. A press is
 * timed from its start: releasing before pressedTime spins once, and holding past it lets Update
 * switch auto-spin on and spin. Pressing while auto-spin is on turns it off without spinning.
 * Auto-spin changes arrive through UIAutoSpinButton's event and move the labels, and free-spin
 * count changes rewrite the spin label.
 */
using UnityEngine;

//временный скрипт setspin mode
public class SpinButtonManager : MonoBehaviour 
{
    public UILabel labelAuto;
    public UILabel labelSpin;

    bool isPlaying = false;
    bool isPressed = false;
    /// <summary>
    /// Static, so every instance shares it and it outlives the component; it tracks whether the
    /// button currently shows the auto-spin layout.
    /// </summary>
    public static bool isAuto = false;

    /// <summary>
    /// Hold threshold in seconds, set in the inspector.
    /// </summary>
    public float pressedTime;
    float pressBegin;
    
    void Awake()
    {
		UIAutoSpinButton.OnAutoSpinModeEvent += OnAutoSpinModeChanged;
        UISlotController.OnSpinEvent += OnSpinEvent;
        UISlotController.OnStopEvent += OnStopEvent;

        Player.onFreeSpinCountChanged += OnFreeSpin;
    }

    //event from button Auto
    void OnAutoSpinModeChanged(bool _autoSpin)
    {
        if (_autoSpin)
        {
            SetAutoMode();
        }
        else
        {
            ResetAutoSpinMode();
        }
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            pressBegin = Time.time;

            //останавливаем автоигру
            if(isAuto)
            {
                // Turning auto-spin off raises the mode event, which runs ResetAutoSpinMode on
                // this button; returning before isPressed is set keeps the release from spinning.
                UISlotController.instance.SetAutoSpinMode(false);
                isPressed = false;
                return;
            }
        }
        else 
        {
            pressBegin = 0f;

            // Only a press that neither stopped auto-spin nor started it spins on release.
            if (isPressed)
                SendSpin();
        }

        isPressed = pressed;
    }

    private void Update()
    {
        // A pressBegin of zero means no timed press. With pressedTime 1, a press at 10.0 s that is
        // still down at 11.05 s starts auto-spin and one spin. Clearing both fields stops it from
        // firing again or from spinning on release.
        if (pressBegin != 0 && isPressed)
        {
            if (Time.time - pressBegin > pressedTime)
            {
                UISlotController.instance.SetAutoSpinMode(true);

                SendSpin();

                isPressed = false;
                pressBegin = 0f;
            }
        }
    }

    //запуск кручения
    void SendSpin()
    {
        UISlotController.instance.Spin();
    }

    /// <summary>
    /// Сбрасываем режим автоигры на кнопке и её внешний вид
    /// </summary>
    void ResetAutoSpinMode()
    {
        // The guard makes repeated resets harmless; the spin label returns to y 0 and the auto
        // label is hidden.
        if (!isAuto)
            return;

        isAuto = false;
        labelAuto.alpha = 0;
        Vector3 pos = labelSpin.transform.localPosition;
        pos.y = 0;
        labelSpin.transform.localPosition = pos;
        isPressed = false;
    }

    /// <summary>
    /// Ставим кнопку в режим автоспина
    /// </summary>
    void SetAutoMode()
    {
        if (isAuto)
            return;

        isAuto = true;
        Vector3 pos = labelSpin.transform.localPosition;
        // The spin label moves down 14 units while the auto label is visible; ResetAutoSpinMode
        // moves it back to 0.
        pos.y = -14;
        labelSpin.transform.localPosition = pos;
        labelAuto.alpha = 1;
    }
    
    #region spin event handlers
    void OnSpinEvent()
    {
        isPlaying = true;
    }

    void OnStopEvent()
    {
        isPlaying = false;
    }
    #endregion

    void OnFreeSpin(int free_count) 
    {
			// Shows the remaining free spins, e.g. "free:3", and "SPIN" once the count is zero or
			// below.
			labelSpin.text = free_count > 0 ? "free:" + free_count.ToString() : "SPIN";
    }
    
    void OnDestroy()
    {
        UIAutoSpinButton.OnAutoSpinModeEvent -= OnAutoSpinModeChanged;
        UISlotController.OnSpinEvent -= OnSpinEvent;
        UISlotController.OnStopEvent -= OnStopEvent;

        Player.onFreeSpinCountChanged -= OnFreeSpin;
    }
}
