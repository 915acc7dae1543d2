/*
 * Shows the player's name, coins, level and XP. Start fills the texts from PlayerPrefs as soon as
 * the scene opens. FetchUserData parses a JSON reply, from a request the caller has already
 * started, into UserInfo. UpdateDataInGUI then copies UserInfo to the texts and stores XP and
 * level locally for the next Start. The XP target shown beside the current XP comes from
 * CalculateNextLevelRequiredXP.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.MiniJSON;
using Facebook.Unity;
using TouchScript.Gestures;
using UnityEngine.SceneManagement;

public class ShowUserData : MonoBehaviour 
{
	
	Dictionary<string, object> resultJSON;
	public Text goldCoinText;
	public Text silverCoinText;
	public Text level;
	public Text spin;
	int xp,silverCoinStored,nextLevelRequiredXP;
	public Image loader;
	public Text XpText;	
	public Text userName;
	public Text testSpinText;

	// Use this for initialization
	void Start () 
	{
		if (PlayerPrefs.HasKey (NativeStorageManager.SilverCoin)) 
		{
			silverCoinStored = PlayerPrefs.GetInt (NativeStorageManager.SilverCoin);
			Debug.Log (silverCoinStored);
			silverCoinText.text =  silverCoinStored.ToString();
		}

		if(PlayerPrefs.HasKey(NativeStorageManager.UserName))
			userName.text = PlayerPrefs.GetString(NativeStorageManager.UserName);

		if (PlayerPrefs.HasKey (NativeStorageManager.UserLevel)) 
		{
			UserInfo.Level = PlayerPrefs.GetInt (NativeStorageManager.UserLevel);
			level.text = string.Empty + UserInfo.Level;
		}

		if (PlayerPrefs.HasKey (NativeStorageManager.UserXP)) 
		{
			// The target is computed from UserInfo.Level, so it reflects the level read just above
			// only when the UserLevel key exists.
			nextLevelRequiredXP = CalculateNextLevelRequiredXP ();
			UserInfo.XP = PlayerPrefs.GetInt (NativeStorageManager.UserXP);
			XpText.text = UserInfo.XP.ToString () + " / " + nextLevelRequiredXP.ToString ();
		}
	}


	public IEnumerator FetchUserData(WWW w)
	{
		yield return w;

		// Any reply that is not an error and not the exact text FAILED is taken to be a JSON
		// object.
		if (w.error == null && w.text!= "FAILED") 
		{
			resultJSON = Json.Deserialize(w.text) as Dictionary<string,object>;

			// When GetValue returns null for a missing field, the string casts give null and
			// Convert.ToInt32 gives 0.
			UserInfo.AccountType = (string) GetValue("account_type");
			UserInfo.PlayerName = (string) GetValue("name");
			UserInfo.UniqueID = System.Convert.ToInt32(GetValue("id"));
			UserInfo.Level = System.Convert.ToInt32(GetValue("level"));
			UserInfo.GoldCoin = System.Convert.ToInt32(GetValue("gold_coin"));
			UserInfo.SilverCoin = System.Convert.ToInt32(GetValue("silver_coin"));
			UserInfo.SilverTotalPlay = System.Convert.ToInt32(GetValue("silver_total_play"));
			UserInfo.SilverTotalWin = System.Convert.ToInt32(GetValue("silver_total_win"));
			UserInfo.Spin = System.Convert.ToInt32(GetValue("spin"));
			UserInfo.XP = System.Convert.ToInt32(GetValue("xp"));
			Debug.Log ("Unique ID = "+UserInfo.UniqueID+" silver Coin = "+UserInfo.SilverCoin);

			// Any spins left (Spin above 0) trigger PanelButtonClick(1) on the shared PanelUp
			// instance.
			if (UserInfo.Spin > 0) 
			{
					PanelUp.panelUpInstance.PanelButtonClick (1); 
			}

			// Only the name is cached here; XP and level are stored by UpdateDataInGUI.
			PlayerPrefs.SetString(NativeStorageManager.UserName,UserInfo.PlayerName);
		}

	}

	public void UpdateDataInGUI()
	{
		userName.text = UserInfo.PlayerName;
		goldCoinText.text = UserInfo.GoldCoin.ToString ();
		silverCoinText.text = UserInfo.SilverCoin.ToString ();
		spin.text = UserInfo.Spin.ToString ();
		level.text = UserInfo.Level.ToString ();
		nextLevelRequiredXP = CalculateNextLevelRequiredXP ();
		PlayerPrefs.SetInt (NativeStorageManager.UserXP, UserInfo.XP); //storing local XP value
		PlayerPrefs.SetInt (NativeStorageManager.UserLevel, UserInfo.Level);
		XpText.text = UserInfo.XP.ToString () + " / " + nextLevelRequiredXP.ToString ();
	}



	int XpControl(int lvl)
	{
		// Adds (lvl + 1) * 100 to the current XP; for example, XP 50 at level 2 gives 50 + 300 =
		// 350.
		int xp  = UserInfo.XP;
		int next = lvl + 1;

		int currentLvlXp  = xp + (next * 100);

		return currentLvlXp;
	}
		
	/// <summary>
	/// A missing key is logged and yields null instead of throwing.
	/// </summary>
	private object GetValue(string fieldName)
	{
		object outValue;
		if (resultJSON.TryGetValue(fieldName, out outValue))
		{
			return outValue;
		}
		Debug.Log("Failed to get " + fieldName);
		return null;
	}

	int CalculateNextLevelRequiredXP()
	{
		// Sums i * 100 for i from 1 to Level + 1; at level 2 this gives 100 + 200 + 300 = 600, and
		// at level 0 it gives 100.
		int nextLevel = UserInfo.Level + 1;
		int XP = 0;

		for (int i = 1; i <= nextLevel; i++) 
		{
			
			XP = System.Convert.ToInt32 (XP + (i * 100));
		}

		return XP;
	}
}
