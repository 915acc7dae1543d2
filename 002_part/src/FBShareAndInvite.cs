/*
 * Posts a game result or the won prize to the player's social feed and sends friend invites, but
 * only when a social login was seen at scene start. Start sets which buttons are visible and
 * stores the login state in isLoggedIn, which the public actions then check. The prize share
 * unlocks portrait rotation before opening the dialog, and OnFbShare restores landscape-only
 * rotation whatever the outcome. The game-result share goes to OnGameStatusShare instead, which
 * rewards a completed share with silver coins.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;

public class FBShareAndInvite : MonoBehaviour
{
	/// <summary>
	/// Set once in Start from FB.IsLoggedIn, so the share and invite methods check this copy rather
	/// than the live login state.
	/// </summary>
	bool isLoggedIn;

	public GameObject connectBtn;
	public GameObject shareBtn;
	public GameObject inviteBtn;

	// Use this for initialization
	void Start () 
	{
		isLoggedIn = FB.IsLoggedIn;
		// Logged in shows share and invite and hides connect; logged out does the reverse. Any
		// null button reference is skipped.
		if(FB.IsLoggedIn)
		{
			if(connectBtn!=null)
				connectBtn.SetActive(false);
			if(shareBtn!=null)
				shareBtn.SetActive(true);
			if(inviteBtn!=null)
				inviteBtn.SetActive(true);
		}
		else
		{
			if(connectBtn!=null)
				connectBtn.SetActive(true);
			if(shareBtn!=null)
				shareBtn.SetActive(false);
			if(inviteBtn!=null)
				inviteBtn.SetActive(false);
		}
	}

	public void SharePrizeWithFriends()
	{
		if(isLoggedIn)
		{
				Debug.Log("Prizes = "+UserInfo.Prizes);
				// Portrait rotation is allowed so the share dialog can appear in either
				// orientation; OnFbShare turns it off again.
				Screen.autorotateToPortrait = true;
				Screen.autorotateToPortraitUpsideDown = true;
				Screen.orientation = ScreenOrientation.AutoRotation;
				string textToShare = "Wow!! I WON "+UserInfo.Prizes;
				FB.FeedShare(
				string.Empty,
				new Uri("http://www.game-site.example"),
				"29 Cards",
				textToShare,
				string.Empty,
				new Uri("http://www.game-site.example/logoFB.png"),
				string.Empty,
				OnFbShare);
		}
		else
		{
		}
	}

	public void InviteFriends()
	{
		if(isLoggedIn)
		{
			// Every optional argument is left null or empty, so only the message and the dialog
			// title are set.
			FB.AppRequest(
				"This Game Is Awesome. Join me now.",
				null,
				null,
				null,
				null,
				string.Empty,
				"Invite Friends",
				null
				);
		}
		else
		{
		}

	}

	public void ShareGameResultWithFriends()
	{
		if(isLoggedIn)
		{
			FB.FeedShare(
			string.Empty,
			new Uri("http://www.game-site.example"),
			"29 Cards",
			"Wow!! I Won A Board. This Game Is Just Awesome ",
			string.Empty,
			new Uri("http://www.game-site.example/logoFB.png"),
			string.Empty,
				OnGameStatusShare);
		}
	}

	public void OnGameStatusShare(IShareResult result) {
		// A cancelled dialog counts as a failure even without an error string, so no coins are
		// granted for it.
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
			Debug.Log("ShareLink Error: "+result.Error);
		} else {
			if (!String.IsNullOrEmpty(result.PostId))
				Debug.Log(result.PostId);
			Debug.Log("Successfully Shared");
			// The 25-coin reward is saved to PlayerPrefs before the sync, so the stored value
			// matches the new in-memory total.
			UserInfo.SilverCoin+=25;
			PlayerPrefs.SetInt(NativeStorageManager.SilverCoin,UserInfo.SilverCoin);
			NativeStorageManager.nativeInstance.SyncSilverCoin();
		}
	}



	public void OnFbShare(IShareResult result) {
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
			Debug.Log("ShareLink Error: "+result.Error);
		} else if (!String.IsNullOrEmpty(result.PostId)) {
			// Print post identifier of the shared content
			Debug.Log(result.PostId);
		} else {
			// Share succeeded without postID
			Debug.Log("Successfully Shared");
		}
		// This runs after every outcome, including cancel and error, so the screen always goes
		// back to landscape-only rotation.
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
