/*
 * Gates entry to the offline and online game scenes on a 50 silver coin balance, and periodically
 * shakes a label.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainGameEnter : MonoBehaviour 
{
	[SerializeField]
	private NativeStorageManager nativeManager;

	public GameObject newLabel;

	public Text silverCoin;

	private int shakeIt;

	void FixedUpdate()
	{
		// The label shakes once every 100 physics steps, then the counter restarts.
		shakeIt++;
		if(shakeIt == 100)
		{
			iTween.ShakeRotation(newLabel, iTween.Hash("x", 0, "y", 0, "z", -30, "time", 0.5f));
			shakeIt = 0;
		}
	}
	public void CoinValidation()
	{
		int coin = UserInfo.SilverCoin;
		if(coin >= 50)
		{
			// Computed before the deduction, so it equals the new balance: 120 coins shows 70.
			int shownCoin = (coin - 50);
			silverCoin.text = shownCoin.ToString();
			UserInfo.SilverCoin -= 50;
			PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
			nativeManager.SyncSilverCoin();
			
			//For Multiple New Game
			PlayerPrefs.DeleteKey(NativeStorageManager.UpDownTeamStatus);
			// Together with the UpDownTeamStatus deletion above, these deletions stop the
			// practice-board panel from offering a saved game to load.
			PlayerPrefs.DeleteKey(NativeStorageManager.LeftRightTeamStatus);
			PlayerPrefs.DeleteKey(NativeStorageManager.BatonHolder);
			LoadScene("main");
		}
	}

	public void HundredProBoardEnterValidityCheck()
	{
		// Only checks the balance and deducts nothing. Below 50, the message panel shows its
		// not-enough-silver case.
		int coin = UserInfo.SilverCoin;
		if(coin >= 50)
		{
			LoadScene("mainGameOnline");
		}
		else
		{
			MessagePanelTextController.msgPanelControllerInstance.PanelButtonClick(4);
		}
	}

	void LoadScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}
}
