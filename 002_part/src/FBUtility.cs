/*
 * Loads the logged-in social profile into the UI and links it to a game-server account. Start asks
 * for the profile picture and the id, name and email fields. The name callback posts them to url,
 * and InsertIntoDatabase reads the server's reply. The coin total is then reconciled in one of two
 * ways: an existing account takes the server's value, and a new account adds the locally stored
 * coins to it. In both cases the result is saved to PlayerPrefs, synced through storageManager,
 * and shown through the ShowUserData component. SignOut clears the stored login flags for each
 * provider and reloads the first scene.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using Facebook.MiniJSON;
using Facebook.Unity;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using System.Timers;
public class FBUtility : MonoBehaviour
{

	[SerializeField]
	private Text userName;

	[SerializeField]
	private Image userImage;

	public GameObject connectProfile;
	public GameObject userProfile;

	[SerializeField]
	public NativeStorageManager storageManager;

	public string url;
	public string loginUrl;
	ShowUserData SUD;

	int FBProImageWidth=512;
	int FBProImageHeight=512;

	// Use this for initialization
	void Start () 
	{
		// SUD must be on the same GameObject; InsertIntoDatabase uses it to fetch and show server
		// data.
		SUD = GetComponent<ShowUserData>();
		if (FB.IsLoggedIn)
		{
			if(connectProfile!=null)
				connectProfile.SetActive(false);
			if(userProfile!=null)
				userProfile.SetActive(true);
			Debug.Log("FB logged in");
			// The two requests run independently, so the picture and the name may arrive in either
			// order.
			FB.API (Util.GetPictureURL ("me",FBProImageWidth, FBProImageHeight),HttpMethod.GET, DealWithProfilePicture);
			FB.API ("me?fields=id,name,email", HttpMethod.GET, DealWithProfileName);

		} 
		else
		{
			Debug.Log("FB Not Logged in");
		}
	
	}

	private void DealWithProfilePicture(IGraphResult result) 
	{
		if (result.Error != null) 
		{
			Debug.Log("Problem Fetching Profile Pic");
			return;
		}
		// The sprite covers the whole downloaded texture and has a centred pivot.
		userImage.sprite =Sprite.Create(result.Texture,new Rect (0,0,result.Texture.width,result.Texture.height),new Vector2(0.5f,0.5f));
		UserInfo.PlayerImage = userImage;
	}

	private void DealWithProfileName(IGraphResult result)
	{
		// An error is only logged; processing still continues if a result dictionary came back.
		if (result.Error != null) 
		{
			Debug.Log("Error Fetching In Profile Name");
		}
		if(result.ResultDictionary!=null)
		{
			foreach(string key in result.ResultDictionary.Keys)
			{
				Debug.Log(key+" : "+result.ResultDictionary[key].ToString());
			}
			UserInfo.facebookID = result.ResultDictionary["id"].ToString();
			UserInfo.PlayerName = result.ResultDictionary ["name"].ToString ();
			// Email may be absent from the response, in which case an empty string is sent to the
			// server.
			UserInfo.EmailID = result.ResultDictionary.ContainsKey("email") ? result.ResultDictionary["email"].ToString() : "";
			UserInfo.AccountType = UserInfo.AccountTypeFacebook;
			userName.text = UserInfo.PlayerName;

			//Insert into database if not exist otherwise fetch the user data.
			WWWForm insertForm = new WWWForm();
			insertForm.AddField("auth_code",CardVariables.AuthCode);
			insertForm.AddField("email",UserInfo.EmailID);
			insertForm.AddField("name",UserInfo.PlayerName);
			insertForm.AddField("uid",UserInfo.facebookID);

			Debug.Log(url);
			WWW w = new WWW(url,insertForm);
			StartCoroutine(InsertIntoDatabase(w));

		}
	}
	IEnumerator InsertIntoDatabase(WWW w)
	{
		yield return w;
		if(w.error == null)
		{
			//If same email exists, fetch the data on client side
			Debug.Log("For Facebook login : "+w.text);
			// The email is already registered, so the server's data replaces local data and the
			// fetched coin total overwrites the stored PlayerPrefs value.
			if(w.text == "EMAIL_EXISTS")
			{
				WWWForm loginForm = new WWWForm();
				loginForm.AddField("auth_code",CardVariables.AuthCode);
				loginForm.AddField("uid",UserInfo.facebookID);

				WWW loginWWW = new WWW(loginUrl,loginForm);
				yield return StartCoroutine(SUD.FetchUserData(loginWWW));
				PlayerPrefs.SetInt(NativeStorageManager.SilverCoin,UserInfo.SilverCoin);
				Debug.Log("For EMAIL_EXIST, Silver COin = "+UserInfo.SilverCoin);
				storageManager.SyncSilverCoin();
				SUD.UpdateDataInGUI();
			}
			else if(w.text=="SUCCESS")
			{
				WWWForm loginForm = new WWWForm();
				loginForm.AddField("auth_code",CardVariables.AuthCode);
				loginForm.AddField("uid",UserInfo.facebookID);
				
				WWW loginWWW = new WWW(loginUrl,loginForm);
				yield return StartCoroutine(SUD.FetchUserData(loginWWW));
				UserInfo.SilverCoin += PlayerPrefs.GetInt(NativeStorageManager.SilverCoin);
				Debug.Log("Silver Coin Of "+UserInfo.UniqueID+" = "+UserInfo.SilverCoin);
				PlayerPrefs.SetInt(NativeStorageManager.SilverCoin,UserInfo.SilverCoin);
				storageManager.SyncSilverCoin();
				SUD.UpdateDataInGUI();
			}
		}
	}

	public void SignOut()
	{
		if(FB.IsLoggedIn)
		{
			FB.LogOut();
		}
		if(PlayerPrefs.HasKey(NativeStorageManager.LoggedInWithEmail))
		{
			// The email flag is set to 0 rather than deleted, while the stored email and hash are
			// removed.
			PlayerPrefs.SetInt(NativeStorageManager.LoggedInWithEmail,0);
			Debug.Log("After Email Sign Out = "+PlayerPrefs.GetInt(NativeStorageManager.LoggedInWithEmail));
			UserInfo.isLoggedInWithEmail = false;
			PlayerPrefs.DeleteKey(NativeStorageManager.userEmail);
			PlayerPrefs.DeleteKey(NativeStorageManager.userHash);
		}
		if(PlayerPrefs.HasKey(NativeStorageManager.LoggedInWithGoogle))
		{
			// The Google flag is deleted only when it equals 1.
			if(PlayerPrefs.GetInt(NativeStorageManager.LoggedInWithGoogle)==1)
			{
				PlayerPrefs.DeleteKey(NativeStorageManager.LoggedInWithGoogle);
				UserInfo.isLoggedInWithGoogle = false;
			}
		}
		// Reloading scene 0 makes every Start run again with the cleared login state.
		Application.LoadLevel(0);
	}

}
