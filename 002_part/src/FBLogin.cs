/*
 * Initializes the Facebook SDK in Awake, or activates the app if the SDK is already initialized.
 * Any path that finds a logged-in user loads "User Home". FBUserLogin requests the email read
 * permission, and AuthCallback checks the login state afterward. OnHideUnity pauses game time
 * while the SDK hides the game.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class FBLogin : MonoBehaviour {

	[SerializeField] private MessagePanelTextController msgController;

    void Awake()
    {
        if(!FB.IsInitialized){
            FB.Init(SetInit, OnHideUnity);
        }
        else{
            FB.ActivateApp();
            if(FB.IsLoggedIn){
				Debug.Log ("Facebook Logged In");
                SceneManager.LoadScene("User Home");
            }
        }
    }
    void SetInit(){
        if(FB.IsInitialized){
            Debug.Log("FB Init Done.");
            FB.ActivateApp();
            if(FB.IsLoggedIn){
				Debug.Log ("Facebook Logged In");
                SceneManager.LoadScene("User Home");
            }
        }
    }

     /// <summary>
     /// A timeScale of 0 freezes time-scaled updates while the game is hidden, and 1 restores
     /// normal speed.
     /// </summary>
     void OnHideUnity(bool isGameShown){
        if(!isGameShown){
            Time.timeScale = 0;
        }
        else{
            Time.timeScale = 1;
        }
    }

    public void FBUserLogin(){
        List<string> permission = new List<string>() {"email"};
        FB.LogInWithReadPermissions(permission, AuthCallback);
    }

    public void FBUserLogout(){
        FB.LogOut();
    }

    /// <summary>
    /// Success is judged by FB.IsLoggedIn rather than by fields of result. A failed login only
    /// writes a log line.
    /// </summary>
    void AuthCallback(ILoginResult result){
        if(FB.IsLoggedIn){
			Debug.Log ("FB logged in");
            SceneManager.LoadScene("User Home");
        }
        else{
            Debug.Log("FB log in fail");
        }
    }

   
}
