/*
 * One item of the game panel, bound to an extra-mark type. Init fades it in and raises
 * OnGameInited when the label's fade ends; IncrementCounter advances the curr_count / max_count
 * label and hides the panel 0.8 s later through gamePanel. Once its count is above zero, every
 * spin result adds to gameSum.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class UIGamePanelItem : MonoBehaviour
{
    public delegate void Event(UIGamePanelItem game);
    public static event Event OnGameInited;

    public UISprite spriteGame;
    public UILabel labelProgress;

    public EExtraMarkType extraMark;
    public UIGamePanelHandler gamePanel = null;

    private int curr_count = 0;
    private int max_count = 5;
    internal float gameSum = 0f;

    private void Start() {
        UISlotController.OnSpinResultEvent += CollectMoney;
    }

    private void CollectMoney(SpinResult spinResult) {
        if (curr_count > 0) {
            // A tenth of bet times lines: bet 2 on 20 lines adds 4.
            float sum = spinResult.bet * spinResult.lines_count * 0.1f;
            gameSum += sum;
        }
    }

    public void Init(EExtraMarkType markType, UIGamePanelHandler gamePanel) {
        // gamePanel must be set here before IncrementCounter runs, since WaitAndHide calls
        // ShowPanel on it.
        this.gamePanel = gamePanel;
        extraMark = markType;

        labelProgress.text = curr_count + " / " + max_count;

        spriteGame.alpha = 0;
        labelProgress.alpha = 0;

        TweenAlpha.Begin(spriteGame.gameObject, 0.5f, 1);
        TweenAlpha.Begin(labelProgress.gameObject, 0.5f, 0, 1, OnEndTweenAlpha);
    }

    internal Vector3 GetSpritePosition() {
        return spriteGame.transform.position;
    }

    private void OnEndTweenAlpha(UITweener sender) {
		if (OnGameInited != null)
			OnGameInited(this);
    }

    public void IncrementCounter() {
        curr_count++;
        labelProgress.text = curr_count + " / " + max_count;

        StartCoroutine(WaitAndHide());
    }

    private IEnumerator WaitAndHide() {
        yield return new WaitForSeconds(0.8f);
        gamePanel.ShowPanel(false);
        yield return 0;
    }

    private void OnDestroy() {
        UISlotController.OnSpinResultEvent -= CollectMoney;
    }
}
