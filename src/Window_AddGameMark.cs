/*
 * Flies a copy of a reel mark sprite into the matching game panel. Init takes a list of
 * UIBarabanSprite, copies the image and screen position of the first one only, then asks
 * UIGamePanelHandler to show the panel and waits for OnEndTweenPanel. Once the panel is visible,
 * the copy moves and shrinks onto that panel's sprite over 0.6 s. Then the panel counter is
 * incremented and the window hides itself a second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Window_AddGameMark : WindowBase 
{
    private UISprite new_sprite;
    private EExtraMarkType markType;    
    private UIGamePanelItem game;
    private List<UISprite> spriteList = new List<UISprite>();
    private Vector3 target_position = Vector3.zero;
    
    public override EGameWindow GetWindowType() { return EGameWindow.wnd_add_game_mark; }
    
    public override void Init(object init_params)
    {
        if ((init_params != null) && (init_params is List<UIBarabanSprite>)) { this.StartAnimate((List<UIBarabanSprite>)init_params); }
    }
    
    private void StartAnimate(List<UIBarabanSprite> sprites)
    {
        foreach (var sprite in sprites) {
            // Converts the world position into this window's local space, so the copy first
            // overlays the original sprite.
            Vector3 pos = transform.InverseTransformPoint(sprite.transform.position);
            new_sprite = NGUITools.AddWidget<UISprite>(this.gameObject);
            pos.z = -3f;
            new_sprite.transform.localPosition = pos;
            new_sprite.atlas = sprite.atlas;
            new_sprite.spriteName = sprite.spriteName;
            new_sprite.MakePixelPerfect();
            spriteList.Add(new_sprite);
            markType = sprite.markInfo.markType;
            // The loop exits after its first pass, so only the first sprite and its mark type are
            // used.
            break;
        }
        
        UIGamePanelHandler.OnEndTweenPanel += OnPanelShow;
        UIGamePanelHandler.instance.ShowPanel(true);
    }
    
    private void OnPanelShow(bool is_visible)
    {
        if (is_visible) {
            game = UIGamePanelHandler.GetGamePanelByType(markType);
            // The flight starts only if a panel exists for the mark type.
            if (game != null) { StartTweenPosition();}
        }
    }
    
    private void StartTweenPosition()
    {
        SoundManager.PlayFX("FX_WindChimes");
        target_position = game.spriteGame.transform.position;
        target_position = transform.InverseTransformPoint(target_position);
        // A z of -5 keeps the flying copy in front of the panel.
        target_position.z = -5f;        
        var tweenPos = TweenPosition.Begin(new_sprite.gameObject, 0.6f, target_position);
        tweenPos.OnEndTweenAction = OnEndTweenPosition;
        // The copy shrinks to 30% during the same 0.6 s as the move.
        TweenScale.Begin(new_sprite.gameObject, 0.6f, new_sprite.transform.localScale * 0.3f);
    }
    
    private void OnEndTweenPosition(UITweener sender)
    {
        if (new_sprite != null) { Destroy(new_sprite.gameObject); }        
        game.IncrementCounter();        
        StartCoroutine(WaitAndHide());
    }
    
    System.Collections.IEnumerator WaitAndHide()
    {
        yield return new WaitForSeconds(1.0f);
        this.hide();
        yield return 0;
    }
    
    /// <summary>
    /// The back key is ignored, so the animation always runs to its end.
    /// </summary>
    public override void OnBack() { }
    
    private void OnDestroy() 
    {
        // Removes the static subscription made in StartAnimate.
        UIGamePanelHandler.OnEndTweenPanel -= OnPanelShow;
    }
}
