using UnityEngine;

/// <summary>
/// Stores the player's state (a JSON text) on the server; the answer is {"ok": true}.
/// </summary>
public class PacketSetState : Packet {
    private string state_json;

    public PacketSetState( string social_id, string state_json ) {
        this.social_id = social_id;
        this.state_json = state_json;
    }

    public override string method {
        get { return "set_state"; }
    }

    public override void Fill( WWWForm form ) {
        base.Fill( form );
        form.AddField( "state", state_json );
    }
}
