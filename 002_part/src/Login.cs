using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Facebook.MiniJSON;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

//Handles 29Cards login. With email and password. 
public class Login : MonoBehaviour {

	private string loginEmail		= string.Empty; //Email Holder of Login Fields. API call with login type 1.

	private string loginPass		= string.Empty; //Password Holder of Login Field. API call with login type 1.

	private string msg				= string.Empty; //Message Holder. API call with login type 2,3.

	public Text loginEmailT, msgL;

	public UnityEngine.UI.InputField passField;

	public string loginUrl;
	
	[SerializeField]
	private EmailValidation eValidity;

	//SingIn Button Call This Method.
	//This Method Starts A Coroutine That Performs Login Operation With WWW, IEnumerator and Yield.
	//IEnumerator Returns Messages. Get Login Result Message In Message Box.
	public void SignIn()
	{
		//Get Texts From LoginEmail And LoginPass
		loginEmail = loginEmailT.text;
		loginPass = passField.text;
		
		//Empty msg
		msg = string.Empty;
		
		//If Any Field is Empty. Return.
		if(loginEmail == string.Empty || loginPass == string.Empty)
		{
			msg = msg + "Please Enter All The Field. ";
			msgL.text = "* "+msg;
			return;
		}
		
		//If Email Is Not Valid. Show Error Message.
		if(! (eValidity.IsValidEmail(loginEmail)) )
		{
			msg = msg + "Invalid Email Pattern! Try Again. ";
			msgL.text = "* "+msg;
			return;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("auth_code", CardVariables.AuthCode);
        form.AddField("email", loginEmail);
        form.AddField("password", loginPass);
        
        Debug.Log("login url= "+loginUrl);
		WWW w = new WWW(loginUrl, form);
		StartCoroutine(LoginFunc(w));
	}

	//Send Background Request To Server. And Process Result.
	IEnumerator LoginFunc(WWW w)
	{
		yield return w;
		// Cleared so an earlier message does not prefix the server reply.
		msg = string.Empty;
		if (w.error == null)
		{
			Debug.Log("w.text = "+w.text);

			msg = msg + (w.text);
			// Only the exact reply "FAILED" counts as a rejection. Any other reply without a
			// network error, including an empty body, is treated as a successful login.
			if(msg != "FAILED")
			{
				
				msgL.text = "Login Successful. ";
				Debug.Log((msg).ToString());
				UserInfo.EmailID = loginEmail;
				UserInfo.AccountType = UserInfo.AccountTypeEmail;
				UserInfo.isLoggedInWithEmail = true;
				UserInfo.Password = loginPass;
				PlayerPrefs.SetString(NativeStorageManager.userEmail, UserInfo.EmailID);
            	PlayerPrefs.SetString(NativeStorageManager.userHash, loginPass);
            	//Load Start For Generic Attributes.
				LoadScene(1);
			}
			else
			{
				//Message From Server Side. If anything wrong with email or password.
				msgL.text = "* Invalid Email or Password";
			}
		}
		else
		{
			// Network failures show the WWW error text instead of the credentials message.
			msg = msg + "Error "+w.error;
			msgL.text = "* "+msg;
			Debug.Log(msg);
		}
	}

	/// <summary>
	/// Loads by build-settings index, so reordering the scenes in the build changes where a login
	/// lands.
	/// </summary>
	void LoadScene(int sceneNo)
	{
		Application.LoadLevel(sceneNo);
	}

	/// <summary>
	/// Expects a JSON object with a "name" key; any other key is ignored.
	/// </summary>
	void ParseData(string data)
	{
		var result = Json.Deserialize(data) as Dictionary<string, object>;
		object name;
		if(result.TryGetValue("name", out name))
		{
			Debug.Log(name.ToString());
			UserInfo.PlayerName = name.ToString();
		}
	}
}
