/*
 * Defines slot symbols read from JSON: MarkInfo with its kind, insertion chance and atlas,
 * AnimationInfo for an animation and its atlas, and RationInfo for payouts by run length.
 * MarkInfo.DownloadAtlas requests its atlas through ResourcesDownloader and keeps it only when the
 * returned name matches. It then starts the animation's atlas download and calls the stored
 * completion action without waiting for that second download.
 */
using System;
using System.Linq;
using OnePF;
using UnityEngine;

public enum EExtraMarkType {
    none,
    bonus,
    wild,
    scatter,
    mark,
    puzzle,
};

[Serializable]
public class MarkInfo {
    public int id;
    public string spriteName = string.Empty;
    public string atlas_name = string.Empty;
    public bool in_theme = false;
    public UIAtlas spriteAtlas;

    public AnimationInfo animationInfo;
    public RationInfo rationInfo;

    public bool have_animation {
        get {
            return ( animationInfo != null );
        }
    }

    public EExtraMarkType markType = EExtraMarkType.none;
    public float chance;

    public MarkInfo( JSON json ) {
        id = json.ToInt("id");
        spriteName = json.ToString("name");
        atlas_name = json.ToString("atlas");
        in_theme = json.ToBoolean("in_theme");
        // extra is matched to EExtraMarkType ignoring case. Without extra the mark is none, and
        // without chance its chance is 0.
        if ( json.fields.ContainsKey( "extra" ) ) {
            markType = ( EExtraMarkType )System.Enum.Parse( typeof( EExtraMarkType ), json.ToString( "extra" ), true );
        }
        if ( json.fields.ContainsKey( "chance" ) ) {
            chance = json.ToFloat( "chance");
        }
    }

    /// <summary>
    /// Passes when a roll in [0,1] is at most chance, so 0.3 passes about 30% of the time and 1 or
    /// more always passes.
    /// </summary>
    public bool CanInsert(){
        if(UnityEngine.Random.Range(0f,1f) > chance)
        {
            return false;
        }
        return true;
    }
    
    #region init mark atlas
    Action OnEndInit;
    public void DownloadAtlas( Action OnEndInit ) {
        this.OnEndInit = OnEndInit;
        ResourcesDownloader.Download( GetAtlasName(), EResourceType.atlas, OnAtlasDownloaded );
    }

    void OnAtlasDownloaded( object sender, EventArgs e ) {
        if ( sender is UIAtlas ) {
            if ( ( ( UIAtlas )sender ).name == GetAtlasName()  ) {
                spriteAtlas = ( UIAtlas )sender;
            }
            if ( have_animation  ) {
                animationInfo.DownloadAtlas() ;
            }
        }
        // The completion action runs even when sender is not an atlas or its name differs.
        if ( OnEndInit != null ) {
            OnEndInit();
        }
    }

    /// <summary>
    /// A themed atlas takes the current theme's name and an underscore as a prefix.
    /// </summary>
    string GetAtlasName() {
        if ( in_theme ) {
            return World.player.get_current_theme().ToString() + "_" + atlas_name;
        }
        return atlas_name;
    }
    #endregion
}

public class AnimationInfo {
    public int id;
    public string sprite = string.Empty;
    public string atlas_name = string.Empty;
    public UIAtlas atlas;
    public string prefix = string.Empty;

    public AnimationInfo( JSON json ) {
        id = json.ToInt("id");
        sprite = json.ToString( "sprite" );
        atlas_name = json.ToString( "atlas" );
        prefix = json.ToString( "prefix" );
    }

    public void DownloadAtlas() {
        // An empty atlas name skips the download, which leaves atlas null.
        if ( atlas_name != string.Empty ) {
            ResourcesDownloader.Download( atlas_name, EResourceType.atlas, OnAtlasDownloaded );
        }
    }
    void OnAtlasDownloaded( object sender, EventArgs e ) {
        if ( ! ( sender is UIAtlas ) ) {
            return;
        }
        if ( ( ( UIAtlas )sender ).name == atlas_name  ) {
            atlas = ( UIAtlas )sender;
        }
    }
}

public class RationInfo {
    public int id;
    public int win_anim_id;
    public AnimationInfo win_animation;
    public int[] ration  = new int[0];

    public RationInfo( JSON json ) {
        id = json.ToInt("id");
        ration = json.ToArray<int>( "ration" );
        if ( json.fields.ContainsKey( "win_anim" ) ) {
            win_anim_id = json.ToInt( "win_anim" );
        }
    }

    /// <summary>
    /// Payout for a run index as returned by CheckWonDeep. An index outside ration, including -1,
    /// gives 0.
    /// </summary>
    public float GetRation( int deep ) {
        float _result = 0f;
        if ( deep >= 0 && deep < ration.Length ) {
            _result = ration[deep];
        }
        return _result;
    }
}
