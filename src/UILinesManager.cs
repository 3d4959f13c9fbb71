/*
 * Shows paylines on the slot model in three ways: every line up to the chosen count, all won lines
 * at once, or won lines one after another in a loop. Init must supply the model and controller
 * before any show or reset. ResetAnimation clears the lines last shown and is hooked to spin
 * start, double-up loss, and line-count and bet changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UILinesManager : MonoBehaviour 
{
    /// <summary>
    /// The won lines currently displayed; ResetAnimation clears exactly these.
    /// </summary>
    List<SpinResult.WonLineInfo> won_lines = new List<SpinResult.WonLineInfo>();

    private int current_animationLine;
    public string winLinesSpriteName = "blank";
    // Slot model for accessing data
    private SlotModel m_slot;
    private UISlotController m_slot_controller;

    void Awake() 
    {
        WinDoubleManager.OnDoubleLoseEvent += ResetAnimation;
        UISlotController.OnSpinEvent += ResetAnimation;    
        Player.onLinesCountUpdated += OnLinesCountChanged;    
        Player.onPlayerBetChanged += OnBetChanged;    
    }

    void OnLinesCountChanged(int lines_count)
    {
        ResetAnimation();
    }

    void OnBetChanged(float _old, float _new)
    {
        ResetAnimation();
    }

    public void Init(SlotModel model, UISlotController controller)
    {
        m_slot = model;
        m_slot_controller = controller;
    }

    internal void ResetAnimation()
    {
        foreach (var item in won_lines)
        {
            m_slot.lines_info[item.line_id].Clear();
        }
        // An empty list also ends the won-line loop, because a pending end callback then finds
        // nothing to animate.
        won_lines = new List<SpinResult.WonLineInfo>();
    }

    internal void ShowAllLines()
    {
        won_lines = m_slot.GetSpinResult().GetWonLines();

        foreach (var item in won_lines)
        {
            m_slot.lines_info[item.line_id].ShowLine(m_slot_controller, null, null);
        }
    }

    internal void ShowWonLines()
    {
        current_animationLine = 0;
        won_lines = m_slot.GetSpinResult().GetWonLines();
        
        AnimateNextWonLine();
    }

    #region show current lines from start game
    internal void ShowCurrentLines(int lines)
    {
        for (int i = 1; i <= lines; i++)
        {
            m_slot.lines_info[i].ShowLine(m_slot_controller, null, null);
        }
    }

    #endregion

    void AnimateNextWonLine()
    {
        if (won_lines.Count > 0)
        {
            // The index wraps, so with 3 won lines the order is 0, 1, 2, 0, and so on, while each
            // end callback fires and no reset empties the list.
            if(current_animationLine >= won_lines.Count)
            {
                current_animationLine = 0;
            }            
            SoundManager.PlayFX("win_line");

            // OnEndLineAnimation is the finish callback; it advances the index and shows the next
            // line.
            m_slot.lines_info[won_lines[current_animationLine].line_id].ShowLine(m_slot_controller, won_lines[current_animationLine], OnEndLineAnimation);            
        }
    }

    void OnEndLineAnimation(UITweener sender)
    {
        current_animationLine++;
        AnimateNextWonLine();
    }


    void OnDestroy()
    {
        WinDoubleManager.OnDoubleLoseEvent -= ResetAnimation;
        UISlotController.OnSpinEvent -= ResetAnimation;  
        Player.onLinesCountUpdated -= OnLinesCountChanged;   
        Player.onPlayerBetChanged -= OnBetChanged;    
    }
}
