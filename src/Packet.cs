using UnityEngine;
using OnePF;

/// <summary>
/// One request to the game's server. Every packet names the player by the "social_id" form field.
/// </summary>
public abstract class Packet {
    protected string social_id = ServerHandler.social_id;

    public abstract string method { get; }

    public virtual void Fill( WWWForm form ) {
        form.AddField( "social_id", social_id );
    }

    public virtual object ParseAnswer( JSON json ) {
        return json;
    }
}
