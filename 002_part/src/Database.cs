/*
 * Handles the email sign-up form. Submit reads the fields and checks them in order: all filled, a
 * password of at least 6 characters, a valid email pattern, then matching passwords. If all pass,
 * it posts a form to url. RegisterFunc reads the server's plain-text reply. On "SUCCESS" it fills
 * UserInfo and PlayerPrefs, grants 500 silver coins and loads scene 1. The other methods switch
 * panels and open web pages.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text.RegularExpressions;
public class Database : MonoBehaviour {
	public Text emailT;
	public Text nameT;
	public Text msgT;
	public UnityEngine.UI.InputField passField;
	public UnityEngine.UI.InputField rePassField;

	public string url;

	public GameObject loginPanel;
	public GameObject signUpPanel;

	public string licenseUrl;

	[SerializeField]
	private EmailValidation eValidity;

	private string password = string.Empty;
	private string rePass = string.Empty;

	/// <summary>
	/// Static, so the value is shared by every Database instance and outlives this component.
	/// </summary>
	private static string email = string.Empty;
	private string message = string.Empty;
	private static string userName= string.Empty; 
	private string replyLineFront = string.Empty;
	private string replyLineBack = string.Empty;

	// Use this for initialization
	void Start () {
		TouchScreenKeyboard.hideInput = true;
	}
	
	public void Submit(){
		email = emailT.text;
		userName = nameT.text;
		password = passField.text;
		rePass = rePassField.text;
		
		message = string.Empty;

		// The checks form an else-if chain, so only the first failing rule is shown, prefixed with
		// "* ".
		if(email == string.Empty || userName == string.Empty || password == string.Empty){
			message += "Please Enter All The Field.";
			msgT.text = "* " + message;
		}
		else if(password.Length < 6){
			message += "Password must be at least 6 characters long. ";
			msgT.text = "* " + message;
		}
		else if(!eValidity.IsValidEmail(email)){
			message += "Invalid Email Pattern! Try Again.";
			msgT.text = "* " + message;
		}
		else if(password == rePass){
			Debug.Log(email + " - " + userName);
			WWWForm form = new WWWForm();
			form.AddField("auth_code", CardVariables.AuthCode);
			form.AddField("email", email);
			form.AddField("name",userName);
			form.AddField("password",password);
			Debug.Log(url);
			WWW w = new WWW(url,form);
			StartCoroutine(RegisterFunc(w));
		}
		else{
			message += "Your Password Does Not Match! ";
			msgT.text = "* " + message;
			Debug.Log(message);
		}
	}
	
	/// <summary>
	/// Waits for the request to finish. A null error means the transport succeeded, and the body is
	/// then compared exactly against known reply strings.
	/// </summary>
	IEnumerator RegisterFunc(WWW w){
		msgT.text = "Please Wait.....";
		Debug.Log("Its ok");
		yield return w;
		if(w.error == null){
			message = w.text;
			if(message == "SUCCESS"){
				msgT.text = "Congratulation! Your account has been created successfully.";
				UserInfo.EmailID = email;
				UserInfo.PlayerName = userName;
				UserInfo.AccountType = UserInfo.AccountTypeEmail;
				UserInfo.isLoggedInWithEmail = true;
				UserInfo.Password = password;
				// The 500-coin bonus is written to PlayerPrefs before the scene change, where
				// EmailUtility later reads SilverCoin back.
				UserInfo.SilverCoin += 500;
				PlayerPrefs.SetString(NativeStorageManager.userEmail, UserInfo.EmailID);
				PlayerPrefs.SetString(NativeStorageManager.userHash, password);
				PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
				// Loads build index 1 through Application.LoadLevel.
				LoadScene(1);
			}
			else if(message == "EMAIL_EXISTS"){
				msgT.text = "* Email already taken. Please give another Email ID.";
				Debug.Log(message);
			}
			else{
				Debug.Log("Database Error :" + message);
				msgT.text ="* Failed to write database.";
			}
		}
		else {
			Debug.Log("Connection Error: " + w.error);
			msgT.text = "* Error " + w.error;
		}
	}

	public void SignUp(){
		loginPanel.SetActive(false);
		signUpPanel.SetActive(true);
	}

	void LoadScene(int sceneNo){
		Application.LoadLevel(sceneNo);
	}

	public void LicenseAgreement(){
		Application.OpenURL (licenseUrl);
	}

	public void ForgotPassword(){
		Application.OpenURL ("https://www.playhub.example/forgot-password.html");
	}
}
