/*
 * Starts the Facebook SDK once and switches between a logged-in panel and a logged-out panel.
 * Awake calls FB.Init on first use, with SetInit and OnHideUnity as callbacks; if the SDK is
 * already up, it only calls ActivateApp. SetInit, AuthCallBack and FBUserLogout all end in
 * HandleMenu, which turns on exactly one of the two panels. The profile handlers write Graph
 * results into an image component and a text component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using TouchScript.Gestures;
using UnityEngine.SceneManagement;

public class FBholder : MonoBehaviour 
{
	public GameObject UILogin, UINotLogin;
	public GameObject FBProfilePic;
	public GameObject FBProfileName;
	Dictionary<string,string> profile;

	// Use this for initialization
	void Start () 
	{
	
	}

	void Awake()
	{
		if (!FB.IsInitialized) 
			FB.Init (SetInit, OnHideUnity);
		else
			FB.ActivateApp ();
	}

	void SetInit()
	{
		if (FB.IsInitialized) 
		{
			Debug.Log ("FB Init Done.");
			FB.ActivateApp ();
			if (FB.IsLoggedIn) 
			{
				Debug.Log ("Facebook Logged In");
				HandleMenu (true);
			} //isLoggedIn
			else 
			{
				HandleMenu (false);
			}
		} 
		else
		{
			Debug.Log ("FB Initialization failed");
		}
	}	

	/// <summary>
	/// The SDK calls this when its own UI covers or uncovers the game; a timeScale of 0 pauses
	/// time-based updates until the game is shown again.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
			Time.timeScale = 0;
		else
			Time.timeScale = 1;
	}

	//login callbacks
	public void FBUserLogin()
	{
	}

	public void FBUserLogout()
	{
		HandleMenu (false);
	}
	void AuthCallBack(IGraphResult result)
	{
		
		if (FB.IsLoggedIn)
		{
			Debug.Log ("FB logged in");
			HandleMenu (true);
		} 
		else 
		{
			Debug.Log ("FB log in fail");
			HandleMenu (false);
		}//else
	}

	void HandleMenu(bool isLoggedIn)
	{
		if (isLoggedIn) 
		{
			UILogin.SetActive (true);
			UINotLogin.SetActive (false);
		} 
		else 
		{
			UILogin.SetActive (false);
			UINotLogin.SetActive (true);
		}
	}

	void DealWithProfilePicture(IGraphResult result)
	{
		// On error the picture is left as it was; otherwise the whole downloaded texture becomes a
		// sprite with its pivot at the centre (0.5, 0.5).
		if (result.Error != null) 
		{
			Debug.Log ("Problem Fetching Profile Pic");
			return;
		}

		Image image = FBProfilePic.GetComponent<Image> ();
		image.sprite = Sprite.Create (result.Texture, new Rect (0f, 0f, result.Texture.width, result.Texture.height), new Vector2 (0.5f, 0.5f));
	}

	void DealWithProfileName(IGraphResult result)
	{
		if (result.Error != null) 
		{
			Debug.Log ("Error Fetching In Profile Name");
		}

		Text txt = FBProfileName.GetComponent<Text> ();
		txt.text = "Hello, "+ profile["first_name"];
	}
}
