/*
 * Wraps a Facebook player as a SocialUser. GetProfile asks FB.API for the current user's id, name
 * and picture, and its callback parses them, starts the avatar download, then requests the app's
 * score list. The score callback builds a new friend dictionary keyed by id, reusing SocialUser
 * objects already held so their loaded data stays. It maps each score to a theme through
 * updateScore and can raise the local player's level when Facebook holds a higher score. Listeners
 * learn of results through the static OnRecieveProfile and OnUpdateFriends actions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Facebook;
using OnePF;

public class FacebookUser : SocialUser {
	public static Action OnUpdateFriends;
	public static Action OnRecieveProfile;
	public bool is_blank_image = false;
	public FacebookUser() {}

	/// <summary>
	/// Builds a user from one entry of the scores reply; it expects nested user, picture and data
	/// objects, and score keeps its default when the entry has none.
	/// </summary>
	public FacebookUser(JSON json) {
		JSON user = json.ToJSON("user");
		this.name = user.ToString("name");
		this.id = user.ToString("id");
		JSON picture = user.ToJSON("picture");
		JSON data = picture.ToJSON("data");
		this.image_url = data.ToString("url");
		if(json.fields.ContainsKey("score")) {
			this.score = json.ToInt("score");
		}
	}

	/// <summary>
	/// Returns a new list, so callers can change it without touching the friends dictionary.
	/// </summary>
	public List<SocialUser> getFriendsOnLocation(ETheme theme) {
		List<SocialUser> users = new List<SocialUser>();
		foreach(KeyValuePair<string, SocialUser> kvp in this.friends) {
			if(kvp.Value.curr_location == theme) {
				users.Add(kvp.Value);
			}
		}
		return users;
	}

	public List<SocialUser> GetFriends() {
		List<SocialUser> users = new List<SocialUser>();
		foreach(KeyValuePair<string, SocialUser> kvp in this.friends) {
			users.Add(kvp.Value);
		}
		return users;
	}

	public void GetProfile() {
		FB.API("me?fields=id,name,picture", HttpMethod.GET, this.onGetProfile);
	}

	private void onGetProfile(FBResult result) {
		if(result.Error != null) {
			return;
		}
		JSON json = new JSON(result.Text);
		if(json.fields.ContainsKey("id")) {
			this.id = json.ToString("id");
		}
		if(json.fields.ContainsKey("name")) {
			this.name = json.ToString("name");
		}
		this.ParseImageUrl(json);
		this.DownLoadAvatar();
		this.GetInGameFriends();
		// Fires as soon as the scores request is sent, so friends may still be empty when
		// listeners run.
		if(OnRecieveProfile != null) OnRecieveProfile();
	}

	internal void GetInGameFriends() {
		FB.API(GameConfData.Instance.m_FB_App_Id + "/scores?fields=user,score,user.name,user.picture", HttpMethod.GET, this.onGetFriendsProfile);
	}

	private void onGetFriendsProfile(FBResult result) {
		if(result.Error != null) {
			Debug.LogError("Error GetScores:\n" + result.Error);
		} else {
			// Replaces friends only when the reply has a data array, so friends absent from that
			// array are dropped.
			Dictionary<string, SocialUser> users = new Dictionary<string, SocialUser>();
			JSON json = new JSON(result.Text);
			if(json.fields.ContainsKey("data")) {
				JSON[] usersData = json.ToArray<JSON>("data");
				for(int i = 0; i < usersData.Length; i++) {
					FacebookUser user = new FacebookUser(usersData[i]);
					user.updateScore();
					// Reuses an existing friend object and copies only score and location into it,
					// so its avatar is not downloaded again.
					if(this.friends.ContainsKey(user.id)) {
						this.friends[user.id].score = user.score;
						this.friends[user.id].curr_location = user.curr_location;
						users.Add(user.id, this.friends[user.id]);
					} else {
						users.Add(user.id, user);
						user.DownLoadAvatar();
					}
					// For the current user's own entry, a Facebook score above the local total
					// experience sets level, experience and theme from that score and posts the
					// score back.
					if(FacebookManager.me.id == user.id) {
						if(World.player != null && World.player.isInited) {
							FacebookManager.me.score = user.score;
							FacebookManager.me.curr_location = user.curr_location;
							if(user.score > World.player.get_total_expirience()) {
								int lvl = 0;
								float exp = 0;
								GameData.get_level_for_experience( user.score, out lvl, out exp);
								World.player.set_level(lvl);
								World.player.set_experience(exp);
								World.player.set_last_theme(user.curr_location);
								FacebookManager.instance.PostScore();
							}
						}
					}
				}
				this.friends = users;
			}
			if(OnUpdateFriends != null) OnUpdateFriends();
		}
	}

	/// <summary>
	/// Finds i where ach_levels[i-1] &lt;= score &lt; ach_levels[i], then location = i /
	/// ach_per_theme + 1, clamped to 1..max_theme; with ach_per_theme 10 and i = 25 this gives
	/// theme 3. A score below the first entry or at or above the last leaves curr_location
	/// unchanged.
	/// </summary>
	public void updateScore() {
		for (int i = 1; i < GameData.ach_levels.Length; ++i)
		{
			if (this.score >= GameData.ach_levels[i-1] && this.score < GameData.ach_levels[i]) {
				int loc = i / GameData.ach_per_theme + 1;
				this.curr_location = (ETheme)Mathf.Clamp( loc, 1, (int)ThemeManager.max_theme );
				break;
			}
		}
	}

	/// <summary>
	/// With no URL nothing is fetched; otherwise image is set later by the callback.
	/// </summary>
	public void DownLoadAvatar() {
		if(!String.IsNullOrEmpty(image_url)) {
			FacebookImageDownloader.Download(this.image_url, this.OnImageDownloadedFromDisc);	
		}
	}

	private void OnImageDownloadedFromDisc(Texture2D image) {
		this.image = image;
		if(Utils.debug) {
			Debug.LogWarning("OnImageDownloadedFromDisc ########");
		}
	}

	private void OnImageDownloadedFromWeb(Texture2D image) {
		this.image = image;
		// Silhouette images share one cache file, while other images are cached under the user id.
		string cachePath = Utils.GetCachePath()+(is_blank_image ? "blank_fb_image" : id)+".jpg";
		byte[] bytes = image.EncodeToPNG();
		FileStream fs = File.Open(cachePath, FileMode.Create);
        BinaryWriter bw = new BinaryWriter(fs);
        bw.Write(bytes);
        fs.Close();
        if(Utils.debug) {
			Debug.LogWarning("OnImageDownloadedFromWeb ########");
		}
	}

	/// <summary>
	/// Each field is optional; a missing key leaves the earlier is_blank_image or image_url value
	/// in place.
	/// </summary>
	internal void ParseImageUrl(JSON json) {
		if(json.fields.ContainsKey("picture")) {
			JSON pictureJSON = json.ToJSON("picture");
			if(pictureJSON.fields.ContainsKey("data")) {
				JSON data = pictureJSON.ToJSON("data");
				if(data.fields.ContainsKey("is_silhouette")) {
					this.is_blank_image = data.ToBoolean("is_silhouette");
				}
				if(data.fields.ContainsKey("url")) {
					this.image_url = data.ToString("url");
				}
			}
		}
	}
}
