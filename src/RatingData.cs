using System.Collections.Generic;
using OnePF;

/// <summary>
/// One rating answer of the server: its users with their places, and the player's place among friends
/// and overall (kept as text, as the window shows them).
/// </summary>
public class RatingData {
    public List<SocialUser> users = new List<SocialUser>();
    public bool is_friend;
    public string my_position_friends = string.Empty;
    public string my_position_averall = string.Empty;

    public RatingData( JSON json, bool is_friend ) {
        this.is_friend = is_friend;
        foreach ( JSON item in json.ToArray<JSON>( "users" ) ) {
            SocialUser user = new SocialUser();
            user.id = item.ToString( "id" );
            user.name = item.ToString( "name" );
            user.score = item.ToInt( "score" );
            user.place = item.ToInt( "place" );
            users.Add( user );
        }
        my_position_friends = json.ToString( "my_position_friends" );
        my_position_averall = json.ToString( "my_position_overall" );
    }
}
