/*
 * On start, if the stored email-login flag equals 1, it copies the saved email and password into
 * UserInfo and loads "User Home", skipping the login screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class EmailAutoLogin : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey (NativeStorageManager.LoggedInWithEmail)) {
			int isLoggedInWithEmail = PlayerPrefs.GetInt(NativeStorageManager.LoggedInWithEmail);
			if(isLoggedInWithEmail == 1){
				Debug.Log ("Redirecting to home page...");
				UserInfo.isLoggedInWithEmail = true;
				UserInfo.EmailID = PlayerPrefs.GetString(NativeStorageManager.userEmail);
				UserInfo.Password = PlayerPrefs.GetString(NativeStorageManager.userHash);
				SceneManager.LoadScene("User Home");
			}
		}
	}
}
