using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class GameUIController : MonoBehaviour {

    public Image PlayerImage;
    public Transform contentPanel;
    public Text HighestBidderName;
    public Text HighestBid;
    public Text UpDownTeamPointText;
    public Text LeftRightTeamPointText;
    public Image UpDownScore;
    public Image LeftRightScore;
    public GameObject informerPanel;
    public GameObject quitGamePanel;
    public Text informerPanelText1;
    public Text informerPanelText2;
    public Text quitGameText;
    private Queue<string> msgQ = new Queue<string>();
    private string msg1;
    public Sprite teamRed;
    public Sprite teamBlack;
    public Sprite opponentRed;
    public Sprite opponentBlack;
	public Image teamStatusImage;
	public Image opponentStatusImage;
	public List<Sprite> cardImage;
	public List<GameObject> teamScoreCards;
	public List<GameObject> opponentScoreCards;

    private GameController GC;
    private MultiplayerGameController MGC;
    private Transform infoTextObj1;
    public Image hoverImage;
    private bool isDestroyed;
    public bool isOfflineMode;

    void Start() {
        GC = GetComponent<GameController>();
        MGC = GetComponent<MultiplayerGameController>();
        msg1 = null;
        isDestroyed = true;

        if (Facebook.Unity.FB.IsLoggedIn) {
            PlayerImage.sprite = UserInfo.PlayerImage.sprite;
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape) && isOfflineMode) {
            ShowQuitPanel();
        }
    }

    public void GameExit() {
        if (isOfflineMode) {
            PlayerPrefs.DeleteKey(NativeStorageManager.UpDownTeamStatus);
            PlayerPrefs.DeleteKey(NativeStorageManager.LeftRightTeamStatus);
            PlayerPrefs.DeleteKey(NativeStorageManager.BatonHolder);

            SceneManager.LoadScene("User Home");
        } else {
            MGC.GoToMainMenu();
        }
    }

    public void SaveGameAndExit() {
        if (GC == null) {
            GC = GetComponent<GameController>();
        }
        PlayerPrefs.SetInt(NativeStorageManager.UpDownTeamStatus, GC.upDownTeamStatus);
        PlayerPrefs.SetInt(NativeStorageManager.LeftRightTeamStatus, GC.leftRightTeamStatus);
        PlayerPrefs.SetInt(NativeStorageManager.BatonHolder, GC.batonHolder != 4 ? GC.batonHolder + 1 : 1);

        SceneManager.LoadScene("User Home");
    }
    public void ShowQuitPanel() {
        if (GC.gameOver == false) {
            quitGamePanel.SetActive(true);
        } else {
            Application.LoadLevel("User Home");
        }

        if (GC.globalRoundCounter <= 8) {
            quitGameText.text = "The Round Is Still Running. If You Save Or Quit Game, This Round Will Be Aborted. Please Choose Your Action.";
        } else {
            quitGameText.text = "Save The Game Or All Progress Will Be Lost.\nPlease Choose Your Action.";
        }
    }

    public void HideQuitPanel() {
        quitGamePanel.SetActive(false);
    }

    public void SetBiddingText(int bidderID, int bid) {
        HighestBid.text = bid.ToString();
        HighestBidderName.text = CardVariables.playerName[bidderID];
        Debug.Log("HighestBidderName.text = " + HighestBidderName.text);
    }

    public void SetPointTextOfUpDown(int upDown) {
        UpDownTeamPointText.text = upDown.ToString();
        Debug.Log("UpDownTeamPointText = " + UpDownTeamPointText.text);
    }

    public void SetPointTextOfLeftRight(int leftRight) {
        LeftRightTeamPointText.text = leftRight.ToString();
        Debug.Log("LeftRightTeamPointText = " + LeftRightTeamPointText.text);
    }

	public void ShowScoreUpDown(int upDown){
        for (int i = 0; i < teamScoreCards.Count; i++) {
			teamScoreCards[i].SetActive (false);
		}
			
		if (upDown >= 0) {
			teamStatusImage.sprite = teamRed;
			if (upDown < 6) {
                teamScoreCards[upDown].SetActive (true);
			}else {
                teamStatusImage.sprite = teamRed;
            }
		}else {
			teamStatusImage.sprite = teamBlack;
			if (upDown > -6) {
                teamScoreCards[upDown * -1].SetActive (true);
			}else {
                teamStatusImage.sprite = teamBlack;
            }
		}
	}

	public void ShowScoreLeftRight(int leftRight){
        for (int i = 0; i < opponentScoreCards.Count; i++) {
			opponentScoreCards[i].SetActive (false);
		}

		if (leftRight >= 0) {
			opponentStatusImage.sprite = opponentRed;
			if (leftRight < 6) {
                opponentScoreCards[leftRight].SetActive (true);
			}else {
                opponentStatusImage.sprite = opponentRed;
            }
		} else {
			opponentStatusImage.sprite = opponentBlack;
			if (leftRight > -6) {
                opponentScoreCards[leftRight * -1].SetActive (true);
			}else {
                opponentStatusImage.sprite = opponentBlack;
            }
		}
	}

    public IEnumerator ShowMessage(string message) {
        Debug.Log("Inserting message");
        msgQ.Enqueue(message);
        if (isDestroyed == true) {
            StartCoroutine(ShowPanel(msgQ.Dequeue()));
        }
        yield return new WaitForSeconds(0);
    }

    void ViewPanel() {
        if (msgQ.Count > 0) {
            msg1 = msgQ.Dequeue();
            StartCoroutine(ShowPanel(msg1));
        } else {
            isDestroyed = true;
        }
    }

    IEnumerator ShowPanel(string msgString) {
        isDestroyed = false;
        GameObject iPanel = (GameObject)Instantiate(informerPanel, new Vector3(0, 300, 0), Quaternion.identity);
        iPanel.transform.SetParent(contentPanel, false);
        infoTextObj1 = iPanel.transform.GetChild(1);
        informerPanelText1 = infoTextObj1.GetComponent<Text>();
        informerPanelText1.text = msgString;

        iTween.MoveTo(iPanel, iTween.Hash("x", 0, "y", 200f, "z", 0, "islocal", true));
        yield return new WaitForSeconds(3.0f);
        iTween.MoveTo(iPanel, iTween.Hash("x", 0, "y", 300f, "z", 0, "islocal", true));
        yield return new WaitForSeconds(1.0f);
        Destroy(iPanel);

        ViewPanel();
    }

    public IEnumerator ShowActiveLight() {
        hoverImage.fillAmount = 0;
        while (true) {
            yield return new WaitForSeconds(0.1f);
            hoverImage.fillAmount += 0.1f;
            if(hoverImage.fillAmount == 1) {
                hoverImage.fillAmount = 0;
            }
        }
    }
}
