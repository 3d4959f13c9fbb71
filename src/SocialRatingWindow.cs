/*
 * Shows a leaderboard with a friends tab and an overall tab. A tab click clears the grid rows and
 * highlights its label. It then redraws the RatingData already cached for that tab or sends a
 * paged server request. OnGetRatingData stores each reply by kind and draws it only when it
 * matches the selected tab. Rows are clones of blankItem, which Awake hides and parents to the
 * window.
 */
using UnityEngine;
using System;

[System.Reflection.Obfuscation(Exclude = true)]
public class SocialRatingWindow : MonoBehaviour
{
	public static SocialRatingWindow instance;
	public UIButton buttonFriends;
	public UIButton buttonOverall;
	public UILabel labelFriends;
	public UILabel labelOverall;
	public UIGrid ratingGrid;
	public UIDraggablePanel ratingPanel;
	public Transform blankItem;

	private RatingData friends_rating_data;
	private RatingData overall_rating_data;

	private int curr_friends_page = 1;
	private int curr_overall_page = 1;

	private bool is_friens_rating = true;
	
	private void Awake()
	{
		instance = this;
		blankItem.gameObject.SetActiveRecursively(false);
		blankItem.parent = transform;
	}

	private void OnGetRatingData(object sender, EventArgs e)
	{
		if(Utils.debug) {
			Debug.LogWarning("OnGetRatingData");
		}
		// Unity makes a destroyed MonoBehaviour compare equal to null, so a reply arriving after
		// the window is destroyed is dropped here.
		if(this == null) {
			return;
		}

		RatingData info = (RatingData)sender;
		if(info.is_friend) {
			friends_rating_data = info;
		} else {
			overall_rating_data = info;
		}
		// A reply for the tab no longer shown is kept for later but not drawn.
		if(info.is_friend != is_friens_rating) {
			return;
		}

		info.users.ForEach(delegate (SocialUser user) {
	            InitRatingItem(user);
	        });
		// Asks the grid to lay out the newly added rows.
		ratingGrid.repositionNow = true;
		// Fills the &place token of both labels with the positions carried in the reply.
		labelFriends.text = Localization.instance.Get("lbl_rating_friends").Replace("&place", info.my_position_friends);
		labelOverall.text = Localization.instance.Get("lbl_rating_overall").Replace("&place", info.my_position_averall);
	}

	private void ClearRatingTable()
	{
		UIRatingUser[] users = ratingGrid.GetComponentsInChildren<UIRatingUser>();
		for(int i = 0; i < users.Length; i++) {
			// Destroys rows at once, so they are gone before new rows are added in the same frame.
			DestroyImmediate(users[i].gameObject);
		}
	}

	private void InitRatingItem(SocialUser user)
	{
		GameObject item = Instantiate(blankItem.gameObject) as GameObject;
		item.transform.parent = ratingGrid.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;

		UIRatingUser userItem = item.GetComponent<UIRatingUser>();
		userItem.Init(user);
	}

	private void Start()
	{
		OnFriendsClick();
		// Shows place 1 on both labels until a reply supplies the real positions.
		this.labelFriends.text = Localization.instance.Get("lbl_rating_friends").Replace("&place", "1");
		this.labelOverall.text = Localization.instance.Get("lbl_rating_overall").Replace("&place", "1");
	}

	private void InitFriends()
	{
		is_friens_rating = true;
		if(friends_rating_data != null) {
			OnGetRatingData(friends_rating_data, null);
		} else {
			// The page counter post-increments, so the first request asks for page 1. Because a
			// stored reply is reused, a request goes out only while no friends data has arrived.
			Packet packet = new PacketGetFriendsRating(curr_friends_page++);
			ServerHandler.Send(packet, OnGetRatingData);	
		}
	}

	private void InitOverall()
	{
		is_friens_rating = false;
		if(overall_rating_data != null) {
			OnGetRatingData(overall_rating_data, null);
		} else {
			Packet packet = new PacketGetOverallRating(curr_overall_page++);
			ServerHandler.Send(packet, OnGetRatingData);
		}
	}

	private void OnFriendsClick()
	{
		ClearRatingTable();

		labelFriends.color = Color.green;
		labelOverall.color = Color.white;

		InitFriends();
	}

	private void OnOverallClick()
	{
		ClearRatingTable();

		labelFriends.color = Color.white;
		labelOverall.color = Color.green;

		InitOverall();
	}
}
