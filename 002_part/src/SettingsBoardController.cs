/*
 * Wires the in-game settings menu to the current scene's GameUIController and routes its sign-in,
 * quit and save actions.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class SettingsBoardController : MonoBehaviour 
{
	public GameObject signInBtn, signOutBtn;
	public GameObject quitGamePanel, settingsPanel, creditPanel, onlineQuitPanel;
	public GameUIController guiCon;
	public bool inOfflineScene = false;

	void Start () 
	{
		// In any other scene, guiCon and inOfflineScene keep their inspector values, and GameExit
		// and SaveAndExit use that guiCon.
		if(SceneManager.GetActiveScene().name == "main")
		{
			inOfflineScene = true;
			guiCon = GameObject.Find("GameController").GetComponent<GameUIController>();
		}
		else if(SceneManager.GetActiveScene().name == "mainGameOnline")
		{
			inOfflineScene = false;
			guiCon = GameObject.Find("OnlineGameController").GetComponent<GameUIController>();
		}
		
		//For Facebook Sign Out.
		if(FB.IsLoggedIn || UserInfo.isLoggedInWithEmail || UserInfo.isLoggedInWithGoogle)
		{
			// Any of the three login kinds counts as signed in, so sign-out is offered.
			signInBtn.SetActive(false);
			signOutBtn.SetActive(true);
		}
		else
		{
			signInBtn.SetActive(true);
			signOutBtn.SetActive(false);
		}
	}

	public void GameExit()
	{
		guiCon.GameExit();
	}

	public void MainMenuClicked()
	{
		// The offline and online scenes each have their own quit panel.
		if(inOfflineScene)
		{
			ShowQuitPanel();
		}
		else
		{
			ShowOnlineQuitPanel();
		}
	}

	void ShowQuitPanel()
	{
		quitGamePanel.SetActive(true);
		settingsPanel.SetActive(false);
	}

	void ShowOnlineQuitPanel()
	{
		onlineQuitPanel.SetActive(true);
		settingsPanel.SetActive(false);
	}
	
	public void SaveAndExit()
	{
		guiCon.SaveGameAndExit();
	}

	public void HideQuitPanel()
	{
		// Both quit panels are hidden, since either one may be open.
		quitGamePanel.SetActive(false);	
		onlineQuitPanel.SetActive(false);
		settingsPanel.SetActive(true);	
	}

	public void ShowCreditPanel()
	{
	}

	public void HideCreditPanel()
	{
	}
}
