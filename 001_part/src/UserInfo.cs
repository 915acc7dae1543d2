/*
 * Holds the player's profile, login flags, coin balances and play statistics as static fields, so
 * every script reads and writes one shared copy whatever UserInfo instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfo : MonoBehaviour {

	public static bool hasInternetConnection = false;

	public static int hasSound = 0;
	public static int vibrateOnTurn = 0;

	public static int soundOnTurn = 0;
	public static string PlayerName;
	/// <summary>
	/// Starts null, so callers must check it before use.
	/// </summary>
	public static Image PlayerImage = null;
	public static bool isLoggedInWithEmail=false;
	public static bool isLoggedInWithGoogle=false;


	/// <summary>
	/// These account-type labels are mutable static strings rather than constants, so any script
	/// can reassign them.
	/// </summary>
	public static string AccountTypeFacebook = "facebook";
	public static string AccountTypeGoogle = "google";
	public static string AccountTypeEmail = "29cards";

	public static string facebookID;
	public static string googleID;
	public static int UniqueID;
	public static string Password;

	public static int SilverCoin;
	public static int SilverBiggestWin;
	public static int SilverTotalWin;
	public static int SilverTotalPlay;

	public static int GoldCoin;
	public static int GoldTotalWin;
	public static int GoldBiggestWin;
	public static int GoldTotalPlay;
	public static int Spin;
	public static int Level;
	public static int XP;
	public static string EmailID;
	public static string AccountType;

	public static string Prizes;

}
