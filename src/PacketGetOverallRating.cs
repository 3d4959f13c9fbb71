using UnityEngine;
using OnePF;

/// <summary>
/// Asks for one page of the rating among all players.
/// </summary>
public class PacketGetOverallRating : Packet {
    private int page;

    public PacketGetOverallRating( int page ) {
        this.page = page;
    }

    public override string method {
        get { return "overall_rating"; }
    }

    public override void Fill( WWWForm form ) {
        base.Fill( form );
        form.AddField( "page", page );
    }

    public override object ParseAnswer( JSON json ) {
        return new RatingData( json, false );
    }
}
