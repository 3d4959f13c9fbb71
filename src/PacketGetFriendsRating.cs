using UnityEngine;
using OnePF;

/// <summary>
/// Asks for one page of the rating among the player's friends (the Facebook friends' ids are sent along).
/// </summary>
public class PacketGetFriendsRating : Packet {
    private int page;

    public PacketGetFriendsRating( int page ) {
        this.page = page;
    }

    public override string method {
        get { return "friends_rating"; }
    }

    public override void Fill( WWWForm form ) {
        base.Fill( form );
        form.AddField( "page", page );
        if ( FacebookManager.me != null ) {
            string ids = string.Empty;
            foreach ( string id in FacebookManager.me.friends.Keys )
                ids += id + ",";
            form.AddField( "friends", ids.TrimEnd( new char[] { ',' } ) );
        }
    }

    public override object ParseAnswer( JSON json ) {
        return new RatingData( json, true );
    }
}
