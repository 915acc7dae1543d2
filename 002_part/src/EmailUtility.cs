/*
 * When UserInfo marks an email login, it shows the user panel, hides the connect panel and sets
 * the stored email-login flag to 1, which EmailAutoLogin checks on later launches. It then posts
 * the credentials to loginUrl and waits for ShowUserData.FetchUserData to finish with that
 * request. After that it reloads coins from PlayerPrefs, refreshes the GUI and syncs the coin
 * count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class EmailUtility : MonoBehaviour {

	// Use this for initialization
	private ShowUserData SUD;

	public string url;
	public GameObject userInfo;
	public GameObject connectProfile;

	public string loginUrl = "https://www.playhub.example/api/login.php";

	void Start () {
		SUD = GetComponent<ShowUserData>();
		if(UserInfo.isLoggedInWithEmail){
			if(connectProfile != null){
				connectProfile.SetActive(false);
			}
			if(userInfo != null){
				userInfo.SetActive(true);
			}

			// Both branches write 1, so the flag ends as 1 either way.
			if (!PlayerPrefs.HasKey (NativeStorageManager.LoggedInWithEmail)) {
				PlayerPrefs.SetInt (NativeStorageManager.LoggedInWithEmail, 1);
			}
			else{
				PlayerPrefs.SetInt(NativeStorageManager.LoggedInWithEmail, 1);
			}
			StartCoroutine(InitialiseUser());
		}
	}

	IEnumerator InitialiseUser(){
		WWWForm form = new WWWForm ();
		form.AddField ("auth_code", CardVariables.AuthCode);
		form.AddField ("email", UserInfo.EmailID);
		form.AddField ("password", UserInfo.Password);

		WWW www = new WWW (loginUrl, form);

		// Yielding on StartCoroutine waits until FetchUserData completes, so the coin reload below
		// sees whatever it stored.
		yield return StartCoroutine (SUD.FetchUserData (www));

		UserInfo.SilverCoin = PlayerPrefs.GetInt (NativeStorageManager.SilverCoin);
		SUD.UpdateDataInGUI ();
		NativeStorageManager.nativeInstance.SyncSilverCoin ();
	}
}
