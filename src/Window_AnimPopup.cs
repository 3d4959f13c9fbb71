/*
 * A configurable popup. AnimPopupSettings supplies the size, body text and button text, and Init
 * applies them by resizing the background. Init also wraps the text inside the window and places
 * the button on the bottom edge and the header on the top edge. Two particle emitters then start
 * one after the other. Back does nothing here, so the button is the only way to close it.
 */
using UnityEngine;
using System.Collections;

public class AnimPopupSettings 
{
    public Vector2 windowSize = new Vector2(600, 300);
    public string windowText = "Tra-ta-ta";
    public string buttonText = "OK";
}

public class Window_AnimPopup : WindowBase 
{
    public UISlicedSprite windowSprite;
    public Transform headerTransform;   
    public Transform buttonTransform;
    public UILabel labelWindowText;
    public UILabel labelButtonText;
    public ParticleEmitter coinsParticles;
    public ParticleEmitter windowParticles;
    
    public override EGameWindow GetWindowType() {return EGameWindow.wnd_anim_popup;}
       
    void Start()
    {
    }
    
    public override void Init(object init_params)
    {        
        if ((init_params != null) && (init_params is AnimPopupSettings)) 
        { 
            ApplaySettings((AnimPopupSettings)init_params); 
        }
    }
    
    private void ApplaySettings(AnimPopupSettings settings)
    {
        // The Vector2 becomes a Vector3 with z 0, and the sprite's scale sets its size. With the
        // default 600 by 300, the text wraps at 540 and the button and header sit at y -150 and
        // 150.
        windowSprite.transform.localScale = settings.windowSize;
        
        labelWindowText.text = settings.windowText;
        labelWindowText.lineWidth = (int)settings.windowSize.x - 60;
        
        labelButtonText.text = settings.buttonText;
        
        Vector3 vec = buttonTransform.localPosition;
        vec.y = -settings.windowSize.y * 0.5f;
        buttonTransform.localPosition = vec;
        
        vec = headerTransform.localPosition;
        vec.y = settings.windowSize.y * 0.5f;
        headerTransform.localPosition = vec;
        
        StartCoroutine(WaitAndParticles());
    }
    
    System.Collections.IEnumerator WaitAndParticles()
    {
        // Window particles start at 0.1 s and coin particles 0.4 s later.
        yield return new WaitForSeconds(0.1f);
        windowParticles.emit = true;
        yield return new WaitForSeconds(0.4f);
        coinsParticles.emit = true;
    }
    
    private void OnButtonClick()
    {
        this.hide();
    }
    
    public override void OnWindowShow() {}
    
    public override void OnBack() { }
}
