using UnityEngine;

/// <summary>
/// One row of the rating table: place, name and score of a user.
/// </summary>
public class UIRatingUser : MonoBehaviour {
    public UILabel labelPlace;
    public UILabel labelName;
    public UILabel labelScore;

    public void Init( SocialUser user ) {
        // The row is a copy of the window's hidden template.
        gameObject.SetActiveRecursively( true );
        labelPlace.text = user.place.ToString();
        labelName.text = user.name;
        labelScore.text = user.score.ToString();
    }
}
