/*
 * Fills the profile panel from UserInfo when the player is logged in with Facebook or Google:
 * coins, win/play counts, biggest wins and win percentages. Otherwise only the login button is
 * shown. An email-only login takes the not-logged-in branch.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

//Implements profile pannel for Profile Credits.
public class ProfileData : MonoBehaviour {

	//Local Field for Profile Credit Equipments.
	public Image userImage;
	public Text userName, goldCoin, silverCoin, level, xp;
	public Text boardGcWon, wonGcPercentage, biggestGcWon;
	public Text boardScWon, wonScPercentage, biggestScWon;
	public GameObject inviteBtn, loginBtn;

	private double gcPercentage, scPercentage;

	// Use this for initialization
	void Start () 
	{
		gcPercentage = 0;
		scPercentage = 0;
		//If Already Logged In. Get Data From UserInfo.
		if(FB.IsLoggedIn || UserInfo.isLoggedInWithGoogle)
		{
			Debug.Log(UserInfo.PlayerName);
			userName.text = UserInfo.PlayerName;
			// Needs UserInfo.PlayerImage to be set, as the Google avatar poll does. A null
			// PlayerImage would throw here.
			userImage.sprite = UserInfo.PlayerImage.sprite;

			goldCoin.text = UserInfo.GoldCoin.ToString();
			silverCoin.text = UserInfo.SilverCoin.ToString();

			//Board won/play Comparison.
			boardGcWon.text = UserInfo.GoldTotalWin.ToString() +" / "+ UserInfo.GoldTotalPlay.ToString();

			boardScWon.text = UserInfo.SilverTotalWin.ToString() +" / "+ UserInfo.SilverTotalPlay.ToString();

			biggestGcWon.text = UserInfo.GoldBiggestWin.ToString();

			biggestScWon.text = UserInfo.SilverBiggestWin.ToString();

			//Exception Handling For Percentage.
			try
			{
				// The percentage is 0 when nothing was played. For example, 7 wins of 12 gives
				// 58.333..., shown as 58.3 %.
				gcPercentage = UserInfo.GoldTotalPlay > 0 ? ((double)(UserInfo.GoldTotalWin) / (double)(UserInfo.GoldTotalPlay))*100 : 0;

				//Add Exception for Round
				if(gcPercentage > 0 && gcPercentage % 1 != 0)
				{
					gcPercentage = System.Math.Round(gcPercentage, 1);
					wonGcPercentage.text = gcPercentage.ToString("0.0") + " %";
				}
				else
				{
					// Whole values skip rounding: 3 wins of 4 gives 75, printed as 75 %.
					wonGcPercentage.text = gcPercentage.ToString() + " %";
				}	
			}
			catch (System.DivideByZeroException ex)
			{
				Debug.Log(ex.Message);
			}

			try
			{
				// Same rule as gold: 1 win of 3 gives 33.333..., shown as 33.3 %.
				scPercentage = UserInfo.SilverTotalPlay > 0 ? ((double)(UserInfo.SilverTotalWin) / (double)(UserInfo.SilverTotalPlay))*100 : 0;

				//Add Exception for Round
				if(scPercentage > 0 && scPercentage % 1 != 0)
				{
					scPercentage = System.Math.Round(scPercentage, 1);
					wonScPercentage.text = scPercentage.ToString("0.0") + " %";
				}
				else
				{
					wonScPercentage.text = scPercentage.ToString() + " %";
				}	
			}
			catch (System.DivideByZeroException ex)
			{
				Debug.Log(ex.Message);
			}

			// For a Google-only login neither button is changed, so both keep their scene state.
			if(FB.IsLoggedIn)
			{
				loginBtn.SetActive(false);
				inviteBtn.SetActive(true);
			}	
		}
		else
		{
			loginBtn.SetActive(true);
			inviteBtn.SetActive(false);
		}
	}
}
