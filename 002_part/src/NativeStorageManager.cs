/*
 * Holds the PlayerPrefs key names used across the game, seeds and loads local settings at startup,
 * and posts stat changes to the game server. On first run, Start writes defaults (1000 silver
 * coins, all sound options on, a play count of 0); on later runs it copies the stored values into
 * UserInfo and bumps the play count. Each Sync method sends a form with the auth code, user id and
 * value, then starts a coroutine that waits for the reply. Only the exact reply text SUCCESS
 * counts as success. The static nativeInstance gives callers one shared component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NativeStorageManager : MonoBehaviour 
{
	protected static NativeStorageManager nInstance;
	/// <summary>
	/// If no instance exists yet, the getter creates a new empty GameObject to host one, so it does
	/// not return null; that created instance has no Text fields assigned.
	/// </summary>
	public static NativeStorageManager nativeInstance
	{
		get
		{
			if (nInstance == null) 
			{
				GameObject go = new GameObject ();
				nInstance = go.AddComponent<NativeStorageManager> ();
			}
			return nInstance;
		}
	}

	#region INSTANCE
	void Awake()
	{
		MakeSingleton ();
	}

	/// <summary>
	/// Only the first instance to wake claims the static slot; later ones stay in the scene but are
	/// not returned by nativeInstance.
	/// </summary>
	void MakeSingleton()
	{
		if (nInstance == null) 
		{
			nInstance = this;
		}
	}
	#endregion

	//#################################################################


	public static string SilverCoin = "SilverCoin";
	public static string LoggedInWithEmail = "EmailLoggedIn";
	public static string LoggedInWithGoogle = "GoogleLoggedIn";
	public static string HourlyTimerOff = "TimerOff";
	public static string HourlyLastCollectionTime = "LastCollectionTime";
	public static string countHowManyTimes = "HowManyTimes";
	public static string UserXP = "UserXP";
	public static string UserLevel = "UserLevel";
	public static string UserName = "UserName";
	public static string MainGameSound = "Sound";
	public static string TurnAlertVibration = "VibrateOnTurn";
	public static string TurnAlertSound = "SoundOnTurn";
	public static string HasExitedGame = "HasExitedGame";

	//For Rejuvenation....
	public static string UpDownTeamStatus = "UpDownTeamStatus";
	public static string LeftRightTeamStatus = "LeftRightTeamStatus";
	public static string BatonHolder = "BatonHolder";



	//_____________Email login stuffs__________
	public static string userEmail = "email_id";
	public static string userHash = "hashKey";

	//_________________________Native Storage Text___________
	public Text silverCoinText;
	public Text xpText;
	public Text levelText;
	// Use this for initialization
	void Start () 
	{
		//Silver Coins
		if (!PlayerPrefs.HasKey(SilverCoin))
		{
			// On first run the key is missing, so the starting balance is stored locally, copied
			// into UserInfo and sent to the server.
			PlayerPrefs.SetInt (SilverCoin, 1000);
			UserInfo.SilverCoin = 1000;
			SyncSilverCoin ();
		} 
		else
		{
			Debug.Log ("Database Has Silver Coin");
			UserInfo.SilverCoin = PlayerPrefs.GetInt (SilverCoin);
			Debug.Log ("Silver Coin = " + UserInfo.SilverCoin);
		}

		//Sound settings
		if (!PlayerPrefs.HasKey (MainGameSound)) 
		{
			// Only the main sound key is checked, so the three sound keys are seeded and loaded as
			// a set.
			PlayerPrefs.SetInt (MainGameSound, 1);
			PlayerPrefs.SetInt (TurnAlertVibration, 1);
			PlayerPrefs.SetInt (TurnAlertSound, 1);
			UserInfo.hasSound = 1;
			UserInfo.vibrateOnTurn = 1;
			UserInfo.soundOnTurn = 1;
		} 
		else 
		{
			UserInfo.hasSound = PlayerPrefs.GetInt (MainGameSound);
			UserInfo.vibrateOnTurn = PlayerPrefs.GetInt (TurnAlertVibration);
			UserInfo.soundOnTurn = PlayerPrefs.GetInt (TurnAlertSound);

			Debug.Log ("DB has Sound Settings = " + UserInfo.hasSound);
		}

		//To check how many times user have played
		if (!PlayerPrefs.HasKey (countHowManyTimes))
		{
			// The counter starts at 0 on first launch, and each later run of Start adds one; for
			// example, the third launch stores 2.
			PlayerPrefs.SetInt (countHowManyTimes, 0);
		}
		else
		{
			int times = PlayerPrefs.GetInt (countHowManyTimes);
			times++;
			PlayerPrefs.SetInt (countHowManyTimes, times);
		}
	}

	//________________________________Updating Silver Coins_________
	//When ever user accumulates their silver coins 
	public void SyncSilverCoin()
	{
		Debug.Log ("Syncing Silver Coin, where SC = " + UserInfo.SilverCoin + " UID = " + UserInfo.UniqueID);
		WWWForm wwwForm = new WWWForm ();
		// The server is told which column to set (field) and to what value (data) for user uid; XP
		// and level use the same form shape.
		wwwForm.AddField ("auth_code", CardVariables.AuthCode);
		wwwForm.AddField ("uid", UserInfo.UniqueID);
		wwwForm.AddField ("data", UserInfo.SilverCoin);
		wwwForm.AddField ("field", "silver_coin");

		WWW w = new WWW ("https://www.cardgame-server.example/game/updateData.php", wwwForm);
		// The request starts when the WWW object is built; the coroutine only waits for it to
		// finish.
		StartCoroutine (UpdateSilverCoin (w));
	}

	IEnumerator UpdateSilverCoin(WWW www)
	{
		// Yielding a WWW suspends the coroutine until the download is done.
		yield return www;

		if (www.error == null && www.text == "SUCCESS") 
		{
			Debug.Log ("Data Successfully Synced");
			// The displayed balance changes only after the server confirms, so a failed sync
			// leaves the old text on screen.
			silverCoinText.text = UserInfo.SilverCoin.ToString ();
		} 
		else
		{
			Debug.Log (www.text);
		}
	}

	//_____________________ User Xp_________________________________
	public void SyncUserXp()
	{
		Debug.Log ("Syncing XP, where XP = " + UserInfo.XP + " UID = " + UserInfo.UniqueID);
		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddField ("auth_code", CardVariables.AuthCode);
		wwwForm.AddField ("uid", UserInfo.UniqueID);
		wwwForm.AddField ("data", UserInfo.XP);
		wwwForm.AddField ("field", "xp");

		WWW w = new WWW ("https://www.cardgame-server.example/game/updateData.php", wwwForm);
		StartCoroutine (UpdateUserXp (w));
	}

	IEnumerator UpdateUserXp(WWW www)
	{
		yield return www;

		if (www.error == null && www.text == "SUCCESS") 
		{
			Debug.Log ("XP Data Successfully Synced");
			xpText.text = UserInfo.XP.ToString ();
		} 
		else
		{
			Debug.Log ("XP sync error: " + www.text);
		}
	}

	//_______________________ User Level_______________


	public void SyncUserLevel()
	{
		Debug.Log ("Syncing Silver Coin, where level = " + UserInfo.Level + " UID = " + UserInfo.UniqueID);
		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddField ("auth_code", CardVariables.AuthCode);
		wwwForm.AddField ("uid", UserInfo.UniqueID);
		wwwForm.AddField ("data", UserInfo.Level);
		wwwForm.AddField ("field", "level");

		WWW w = new WWW ("https://www.cardgame-server.example/game/updateData.php", wwwForm);
		StartCoroutine (UpdateUserLevel (w));
	}

	IEnumerator UpdateUserLevel(WWW www)
	{
		yield return www;

		if (www.error == null && www.text == "SUCCESS") 
		{
			// Unlike the coin and XP syncs, a confirmed level update changes no text.
			Debug.Log ("Level Successfully Synced");
		} 
		else
		{
			Debug.Log (www.text);
		}
	}


	//______increment silver_total_play/silver_total_win__________
	//This function will take care of how many games have been played, and increment game win count
	public void IncrementGamePlayData(string fieldName)
	{
		Debug.Log ("Syncing " + fieldName + " where UID = " + UserInfo.UniqueID);
		WWWForm wwwForm = new WWWForm ();
		wwwForm.AddField ("auth_code", CardVariables.AuthCode);
		wwwForm.AddField ("uid", UserInfo.UniqueID);
		// No data field is sent here: only the field name goes to the increment endpoint instead
		// of the update one.
		wwwForm.AddField ("field", fieldName);

		WWW w = new WWW ("https://www.cardgame-server.example/game/incrementData.php", wwwForm);
		StartCoroutine (UpdateGamePlayData (w));
	}

	IEnumerator UpdateGamePlayData(WWW www)
	{
		yield return www;

		if (www.error == null && www.text == "SUCCESS") 
		{
			Debug.Log ("Game Play Data Successfully Synced");
		} 
		else
		{
			Debug.Log ("For Game Play Data: "+ www.text);
		}
	}
}
