/*
 * Registers a player already signed in with Google on the game server, then logs them in to load
 * their profile and merge the silver coin balance between the server and PlayerPrefs. Start runs
 * this only when UserInfo marks a Google login. InitializeUser posts the registration form and,
 * alongside it, polls for the platform avatar. The registration reply decides how coins are
 * merged, and both branches push the result to PlayerPrefs, native storage and the GUI through
 * ShowUserData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System;

public class GoogleUtility : MonoBehaviour
{
	ShowUserData SUD;
	public GameObject userInfo;
	public GameObject connectProfile;
	public Image uimage;

	public string url = "https://www.game-server.example/api/registerGoogle.php";
	public string loginUrl = "https://www.game-server.example/api/loginGoogle.php";

	// Use this for initialization
	void Start ()
	{
		// Must be fetched before InitializeUser runs, because its coroutine calls FetchUserData
		// and UpdateDataInGUI on this component.
		SUD = GetComponent<ShowUserData>();
		//User Already Authenticated in Start scene. No Need To Log In Again.
		if (UserInfo.isLoggedInWithGoogle)
		{
			InitializeUser();
			userInfo.SetActive(true);
			connectProfile.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update ()
	{

	}

	void InitializeUser()
	{
		WWWForm form = new WWWForm();
		form.AddField("auth_code", CardVariables.AuthCode);
		form.AddField("email", UserInfo.EmailID);
		form.AddField("name", UserInfo.PlayerName);
		form.AddField("uid", UserInfo.googleID);

		Debug.Log(url);
		WWW w = new WWW(url, form);
		StartCoroutine(InsertIntoDatabase(w));

		StartCoroutine(KeepCheckingAvatar());
	}

	IEnumerator InsertIntoDatabase(WWW w)
	{
		// A network error, or any reply other than EMAIL_EXISTS or SUCCESS, ends the coroutine
		// without logging in.
		yield return w;
		if (w.error == null)
		{
			Debug.Log("For Google login : "+w.text);
			// Existing account: whatever balance FetchUserData leaves in UserInfo.SilverCoin
			// overwrites the locally stored one.
			if(w.text == "EMAIL_EXISTS"){
				WWWForm form = new WWWForm();
		        form.AddField("auth_code", CardVariables.AuthCode);
		        form.AddField("uid", UserInfo.googleID);
		        WWW lw = new WWW(loginUrl, form);
		        yield return StartCoroutine(SUD.FetchUserData(lw));
		        PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
		        Debug.Log("Google : For EMAIL_EXIST, Silver COin = "+UserInfo.SilverCoin);
		        NativeStorageManager.nativeInstance.SyncSilverCoin();
		        SUD.UpdateDataInGUI();
			}else if(w.text == "SUCCESS"){
				WWWForm form = new WWWForm();
		        form.AddField("auth_code", CardVariables.AuthCode);
		        form.AddField("uid", UserInfo.googleID);
		        WWW lw = new WWW(loginUrl, form);
		        yield return StartCoroutine(SUD.FetchUserData(lw));
		        // New account: locally saved coins are added on top of the fetched balance, so 100
		        // fetched plus 80 saved gives 180.
		        UserInfo.SilverCoin += PlayerPrefs.GetInt(NativeStorageManager.SilverCoin); 
		        Debug.Log("Google: Silver Coin Of "+ UserInfo.UniqueID+" = "+UserInfo.SilverCoin);
		        PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
		        NativeStorageManager.nativeInstance.SyncSilverCoin();
		        SUD.UpdateDataInGUI();
			}
		}
	}

	private IEnumerator KeepCheckingAvatar()
	{
		// Polls every 0.2 s for up to 10 s, which is about 50 attempts.
		float secondsOfTrying = 10.0f;
		float secondsPerAttempt = 0.2f;

		while (secondsOfTrying > 0)
		{
			if (Social.localUser.image != null)
			{
				try
				{
					uimage.sprite = Sprite.Create(Social.localUser.image, new Rect(0, 0, Social.localUser.image.width, Social.localUser.image.height), new Vector2(0.5f, 0.5f));
					UserInfo.PlayerImage = uimage;
				}
				catch (Exception e)
				{
					Debug.Log (e.ToString());
					break;
				}
				// Stops after the first non-null image, whether or not the sprite was built.
				break;
			}

			secondsOfTrying -= secondsPerAttempt;
			yield return new WaitForSeconds(secondsPerAttempt);
		}
	}
}
