/*
 * Shows a pop-up message panel whose title, text, image and set of buttons are chosen by an
 * integer case. Other components reach it through the static instance, as MainGameEnter does for
 * its no-coin case. PanelButtonClick sets the title, message, sprite and six button flags, then
 * builds the panel from the prefab, looking up its parts by child index. LoadGame and StartNewGame
 * are button handlers that depend on the static UI references set when the panel was built.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class MessagePanelTextController : MonoBehaviour 
{
	//Instance Created for Access.
	public static MessagePanelTextController msgPanelControllerInstance;

	//Local variables for initializing.
	private GameObject panelBoard;

	public GameObject msgPanel;

	public Transform contentPanel;

	public bool panelCreated = false;

	public bool msgPanelCreated = false;

	private GameObject msgBoard, loadGamePanel; 

	/// <summary>
	/// These references are static, so every instance shares them. StartNewGame reads them, so
	/// PanelButtonClick must have built a panel first.
	/// </summary>
	private static Text titleText, msgText;

	private static Image img;

	/// <summary>
	/// Visibility flags for the got-it, play, cancel, buy, load and new-game buttons, which are
	/// children 4 to 9 of the board.
	/// </summary>
	bool gotIt, play, cancel, buy, load, newGame;

	private GameObject gotItBtn;

	private static GameObject playBtn, cancelBtn, buyBtn, loadGameBtn, newGameBtn;

	private string title = string.Empty, msg = string.Empty;

	private Sprite sprite;

	public Sprite maitainaceImage, silverCoinImage, goldCoinImage, noCoinImage, errorImage, saveImage;

	private MainGameEnter enterGame;

	void Start () 
	{
		// Only the first instance to start is registered; later instances leave the static
		// untouched.
		if(msgPanelControllerInstance == null)
		{
			msgPanelControllerInstance = this;
		}
	}

	/// <summary>
	/// Indices 0 to 10 are handled. Any other value keeps the title, message and flags from the
	/// previous call.
	/// </summary>
	public void PanelButtonClick(int index)
	{
		Debug.Log("clicked");
		//index indicates which block is clicked.
		switch(index)
		{
			case 0:
			title = "MULTIPLAYER BOARD";
			msg = "Please connect to Facebook or Google or create a 29Cards account. It's free.";
			sprite = errorImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;

			case 1:
			title = "Legendary Board";
			msg = "Coming Soon!! \n Play With Real Legendary Player Online.  \n Win Gold Coins. ";
			sprite = maitainaceImage; 
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;

			case 2:
			title = "Challenge A Friend";
			msg = "Coming Soon!! \n Challenge Your Social Friends Online.  \n Win Silver Coins";
			sprite = maitainaceImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;

			case 3:
			title = "OOPS ERROR!";
			msg = "You Don't Have Internet Connection.";
			sprite = errorImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;

			case 4:
			title = "OOPS Sorry";
			msg = "You Don't Have Enough Silver Coin To Play This Board.";
			sprite = noCoinImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;

			case 5:
			title = "OOPS Sorry";
			msg = "You Don't Have Enough Gold Coin To Play This Board.";
			sprite = noCoinImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;

			case 6:
			title = "Leaderboard";
			msg = "Weekly, Monthly Leaderboard Is Coming Soon! \n Create Facebook or Google or 29cards Account To Participate Online Tournament. ";
			sprite = maitainaceImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;

			case 7:
			// A stored UpDownTeamStatus key means a saved game exists, so load and new-game
			// buttons replace play. CoinValidation deletes this key.
			if(PlayerPrefs.HasKey(NativeStorageManager.UpDownTeamStatus))
			{
				title = "PRACTICE BOARD";
				msg = "Do You Want To Load Previously Saved Game?\nStarting A New Game Will Discard The Saved Game.";
				sprite = saveImage;
				gotIt = false;
				play = false;
				cancel = false;
				buy = false;
				load = true;
				newGame = true;
			}
			else
			{
				// The 50 coin threshold matches what CoinValidation deducts. Below it, only cancel
				// and buy are offered.
				if(UserInfo.SilverCoin >= 50)
				{
					title = "PRACTICE BOARD";
					msg = "50 Silver Coin Required. \n AI Level: Amateur \n You can Play Offline";
					sprite = silverCoinImage;
					gotIt = false;
					play = true;
					cancel = true;
					buy = false;
					load = false;
					newGame = false;

				}
				else
				{
					title = "PRACTICE BOARD";
					msg = "You Don't Have Enough Silver Coin To Enter This Board.\nConnect With Facebook, Share Results and Invite Friends To Get More Silver Coins.";
					sprite = noCoinImage;
					gotIt = false;
					play = false;
					cancel = true;
					buy = true;
					load = false;
					newGame = false;
				}
			}
			

			break;

			case 8:
			title = "Spinner Wheel";
			msg = "Connect With Facebook or Google or 29Cards Account To Get Daily Spin.\n You Can Win Free Coins And Gifts Everyday. ";
			sprite = errorImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;

			break;

			case 9:
			title = "Hourly Bonus";
			msg = "Connect With Facebook or Google or 29Cards Account To Get Hourly Bonus.\n You can win 50 Silver Coins Per Hour."; 
			sprite = errorImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;

			case 10:
			title = "OOPS SORRY";
			msg = "This login is not available for Web version.\nTo get bonuses and play with multiplayers Download our apps from Google Play Store.  ";
			sprite = errorImage;
			gotIt = true;
			play = false;
			cancel = false;
			buy = false;
			load = false;
			newGame = false;
			break;
		}

		//Show Panel
		Debug.Log("Title is = "+title);
		// Only the first call builds the panel. While msgPanelCreated stays true, later calls
		// update the fields but not the panel on screen.
		if(!msgPanelCreated)
		{
			
			panelBoard = (GameObject)Instantiate(msgPanel);
			panelBoard.transform.SetParent(contentPanel, false);
			// Moves the panel to the local origin. The board is child 0, and within it children 1
			// to 3 hold the title, message and image.
			iTween.MoveTo(panelBoard, iTween.Hash("z", 0f, "x", 0f, "y", 0f, "islocal", true));

			//BOARD
			msgBoard = panelBoard.transform.GetChild(0).gameObject;

			//Title
			titleText = msgBoard.transform.GetChild(1).GetComponent<Text>();
			titleText.text = title;

			//Message
			msgText = msgBoard.transform.GetChild(2).GetComponent<Text>();
			msgText.text = msg;

			//Image
			img = msgBoard.transform.GetChild(3).GetComponent<Image>();
			img.sprite = sprite;
			
			gotItBtn = msgBoard.transform.GetChild(4).gameObject;
			gotItBtn.SetActive(gotIt);

			playBtn = msgBoard.transform.GetChild(5).gameObject;
			playBtn.SetActive(play);
			if(play)
			{
				// Needs a scene object named GameValidityChecker that carries MainGameEnter. Play
				// then runs its CoinValidation, which deducts 50 coins and loads the game.
				enterGame = GameObject.Find("GameValidityChecker").GetComponent<MainGameEnter>();
				Debug.Log("Enter Game = "+enterGame.name);
				playBtn.GetComponent<Button>().onClick.RemoveAllListeners();
				playBtn.GetComponent<Button>().onClick.AddListener(enterGame.CoinValidation);
			}
			
			cancelBtn = msgBoard.transform.GetChild(6).gameObject;
			cancelBtn.SetActive(cancel);

			buyBtn = msgBoard.transform.GetChild(7).gameObject;
			buyBtn.SetActive(buy);
			
			loadGameBtn = msgBoard.transform.GetChild(8).gameObject;
			loadGameBtn.SetActive(load);
			
			newGameBtn = msgBoard.transform.GetChild(9).gameObject;
			newGameBtn.SetActive(newGame);

			msgPanelCreated = true;
		}
	}

	/// <summary>
	/// Loads the saved game's scene without deducting coins or clearing the saved-game keys.
	/// </summary>
	public void LoadGame()
	{
		Application.LoadLevel("main");
	}
	/// <summary>
	/// Turns the load/new-game prompt into the normal entry prompt. Coins are taken only when play
	/// runs CoinValidation.
	/// </summary>
	public void StartNewGame()
	{
		if(UserInfo.SilverCoin >= 50)
		{
			title = "PRACTICE BOARD";
			msg = "50 Silver Coin Required. \n AI Level: Amateur";
			sprite = silverCoinImage;
			titleText.text = title;
			msgText.text = msg;
			img.sprite = sprite;
			loadGameBtn.SetActive(false);
			newGameBtn.SetActive(false);
			playBtn.SetActive(true);
			cancelBtn.SetActive(true);
			enterGame = GameObject.Find("GameValidityChecker").GetComponent<MainGameEnter>();
			Debug.Log("Enter Game = "+enterGame.name);
			// playBtn may already hold this listener from an earlier panel, so its listeners are
			// cleared to avoid running CoinValidation twice per click.
			playBtn.GetComponent<Button>().onClick.RemoveAllListeners();
			playBtn.GetComponent<Button>().onClick.AddListener(enterGame.CoinValidation);
		}
		else
		{
			title = "PRACTICE BOARD";
			msg = "You Don't Have Enough Silver Coin To Enter This Board.\nConnect With Facebook, Share Results and Invite Friends To Get More Silver Coins.";
			sprite = noCoinImage;
			titleText.text = title;
			msgText.text = msg;
			img.sprite = sprite;
			loadGameBtn.SetActive(false);
			newGameBtn.SetActive(false);
			buyBtn.SetActive(true);
			cancelBtn.SetActive(true);
		}
	}
}
