using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A user of a social network: profile, score, the location reached, friends by id and the avatar.
/// </summary>
public class SocialUser {
    public string id = string.Empty;
    public string name = string.Empty;
    public string image_url = string.Empty;
    public int score;
    // A user below the first achievement step is at the first location.
    public ETheme curr_location = ETheme.indiana;
    public Dictionary<string, SocialUser> friends = new Dictionary<string, SocialUser>();
    public Texture2D image;
    public int place;
}
