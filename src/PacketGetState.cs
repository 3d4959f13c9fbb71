/// <summary>
/// Asks for the player's stored state: the answer is {"state": {...}}, or {} when the server has none.
/// </summary>
public class PacketGetState : Packet {
    public PacketGetState( string social_id ) {
        this.social_id = social_id;
    }

    public override string method {
        get { return "get_state"; }
    }
}
