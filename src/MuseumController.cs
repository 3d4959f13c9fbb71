/*
 * Fills the museum screen from the current player, showing one art texture per achievement and a
 * localized bonus label, and returns to the lobby when its button handler is called.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// MuseumController
///  - Accessed vis NGUI objects via SendMessage methods
/// </summary>
[Obfuscation(Exclude = true)]
public class MuseumController : MonoBehaviour
{
    Player m_player = null;
    
    public UITexture[] textures;
    
    public UILabel label_bonus;
   
    void Start()
    {
        m_player = World.player;
        
        int count = m_player.get_achievements_count();
        // textures must hold at least count entries, and art names are one-based, so q=0 loads
        // museum_art_01 and q=1 loads museum_art_02.
        for (int q=0; q<count; q++)
        {
            textures[q].pivot = UIWidget.Pivot.Bottom;
            textures[q].GetComponent<SlotTextureLoader>().load_texture_by_name("museum_art_0"+(q+1), true);
        }

        label_bonus.text = Localization.instance.Get("lbl_bonus_count").Replace("&count", GameData.museum_bonus(count).ToString());
    }

    #region Buttons
    [Obfuscation(Exclude = true)]
    public void on_lobby()
    {
        ScreenManager.load_screen(EScreen.lobby);
    }
    #endregion Buttons
}
