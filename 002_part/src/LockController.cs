using UnityEngine;
using Facebook.Unity;

//Handles padlock gameobjects. Controls whether a player can access functionalities
//without the need of logging in.
public class LockController : MonoBehaviour 
{
	/// <summary>
	/// Each lock may be left unassigned, but emailLock must be assigned whenever fbLock is.
	/// </summary>
	public GameObject spinnerLock, fbLock, emailLock, collectCoinLock, proLock;

	// Use this for initialization
	void Start () 
	{
		#region InitializeLockOnStart
		//For Spinner Board
		if(FB.IsLoggedIn || UserInfo.isLoggedInWithEmail || UserInfo.isLoggedInWithGoogle)
		{
			// Any of the three login kinds unlocks these. They are set once at Start and not
			// refreshed while the scene is open.
			if(spinnerLock != null)
				{ spinnerLock.SetActive(false); }
			
			if(collectCoinLock != null)
				{ collectCoinLock.SetActive(false); }

			if(proLock != null)
				{ proLock.SetActive(false); }
		}
		else
		{
			if(spinnerLock != null)
				{ spinnerLock.SetActive(true); }
			
			if(collectCoinLock != null)
				{ collectCoinLock.SetActive(true); }

			if(proLock != null)
				{ proLock.SetActive(true); }
		}
		#endregion InitializeLockOnStart
	}
	
	// Update is called once per frame
	void Update()
	{
		#region UpdateLockBehavior
		// Checked every frame so the Facebook and email locks follow connectivity changes during
		// the scene.
		if(UserInfo.hasInternetConnection)
		{
			if(fbLock != null)
			{
				fbLock.SetActive(false);
				emailLock.SetActive(false);
			}
		}
		else
		{
			if(fbLock != null)
			{
				fbLock.SetActive(true);
				emailLock.SetActive(true);
			}
		}
		#endregion UpdateLockBehavior
	}
}
