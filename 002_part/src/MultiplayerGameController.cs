/*
 * Drives a four-seat networked card game over Photon through dealing, bidding, trump choice,
 * double and re-double, optional single-hand play, trick resolution, and round and game scoring.
 * The master client shuffles and sends the 32-card order by RPC. Both clients then deal and
 * resolve each hand locally from the shared fields below, and local choices are mirrored through
 * paired sending methods and [PunRPC] receivers. Every wait for a player's decision goes through
 * HaltForSeconds and Update. Seats are numbered 1 to 4, allPlayers is indexed by seat minus one,
 * and Up/Down and Left/Right form the two teams.
 */
using Photon;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Derives from Photon.MonoBehaviour so that photonView is available for the RPC calls. Each client
/// runs one instance holding the whole round state. The two instances stay consistent only as long
/// as every state change that matters is sent through the RPC pairs below.
/// </summary>
public class MultiplayerGameController : Photon.MonoBehaviour
{
    /// <summary>
    /// Receives the XP awards made here for calls, marriages, round wins and game wins;
    /// DecideWinnerOfGame pushes the total with UpdateXP.
    /// </summary>
    public XpController xpController;
    [SerializeField]
    private NativeStorageManager nativeManager;

    public Text debugText;
    /// <summary>
    /// Seconds counted by DurationCounterOfGame. ResetGame ends the game when this reaches 1200,
    /// which is the 20 minutes Start passes in.
    /// </summary>
    private int elapsedTimeOfGame;
    public List<GameObject> cardPrefabs;
    /// <summary>
    /// firstPlayedCard is the card ID that led the current hand, set just before the hand is
    /// resolved; previousPlayedCard is written only by MoveToNextPlayer.
    /// </summary>
    public int firstPlayedCard, previousPlayedCard;
    /// <summary>
    /// highestBid starts every round at 15, the pass value, so any real bid is 16 or more.
    /// highestBidderID stays -10 until someone bids and is otherwise a seat ID used as an
    /// allPlayers index after subtracting one.
    /// </summary>
    public int triumphCardID, highestBid, highestBidderID;
    /// <summary>
    /// batonHolder is the seat the round is dealt from and advances one seat each ResetGame.
    /// theAlphaBidder is the one seat allPlayerCalled ignores, currentBatonHolder is the seat being
    /// prompted to bid, and winnerOfLastHand leads the next hand.
    /// </summary>
    public int theAlphaBidder, batonHolder, currentBatonHolder, winnerOfLastHand;
    /// <summary>
    /// Running game score of each team. DecideWinnerOfRound and the single-hand paths end the game
    /// when either reaches +6 or drops to -6.
    /// </summary>
    public int upDownTeamStatus, leftRightTeamStatus;
    /// <summary>
    /// Card points each team has taken this round, compared against highestBid when the round ends.
    /// </summary>
    public int upDownTeamPoint, leftRightTeamPoint;
    /// <summary>
    /// Counts passes through BiddingMerryGoRound in a round; it is only logged here and reset by
    /// InitialiseGame.
    /// </summary>
    public int callCounter;
    /// <summary>
    /// Round flags; all of them are cleared by InitialiseGame at the start of every round.
    /// </summary>
    public bool isSingleHand, isDoubleCalled, isReDoubleCalled, isTriumphCardShown, is7thCardTriumph, isHumanCalled;
    public bool upDownTeamGotMarriage, leftRightTeamGotMarriage, humanJustSawTriumph, trumpRevealedInThisHand, triumphJustBeenRevealed, clientsAreReady;
    /// <summary>
    /// nextBidder is the seat that must answer the standing bid. whoSawTriumphFirst is the seat
    /// that revealed trump, which DecideWinnerOfHand uses to tell which cards were played after the
    /// reveal.
    /// </summary>
    public int nextBidder, whoSawTriumphFirst, whoWantsToPlaySingleHand, whoGaveDouble;
    /// <summary>
    /// seventhCardID is -1 until a seventh card is taken as trump. globalMoveCounter counts moves
    /// in the current hand, and globalRoundCounter counts hands in the round, with the ninth
    /// increment ending the round.
    /// </summary>
    public int seventhCardID, humanUserCall, globalMoveCounter, globalRoundCounter;
    public string triumphCardName;

    /// <summary>
    /// Deck order of card IDs 1 to 32 that the distributor deals from; the master shuffles it, and
    /// the other client overwrites it from SendCards.
    /// </summary>
    public List<int> cards29 = new List<int>();
    public List<int> UpDownTeamCards = new List<int>();
    public List<int> LeftRightTeamCards = new List<int>();
    /// <summary>
    /// Holds the 32 cards of the round in play order, four per finished hand, written at
    /// globalIndex; ShowLastHand reads the last four written.
    /// </summary>
    public List<int> PreviousRoundCards = new List<int>();
    /// <summary>
    /// Card played by each seat in the current hand, indexed by seat minus one; 0 marks a seat that
    /// has not played yet.
    /// </summary>
    public List<int> PreviousHandCards = new List<int>();
    /// <summary>
    /// Marks, per seat, that the seat has been prompted for a call; InitialiseGame clears it each
    /// round.
    /// </summary>
    public bool[] callStatus = new bool[4] { false, false, false, false };
    CardShuffler shuffler;
    MultiplayerCardDistributor distributor;
    MultiplayerAnimateCards cardAnimate;
    GameUIController uiController;
    public MultiplayerPlayerController playerUp;
    public MultiplayerPlayerController playerDown;
    public MultiplayerPlayerController playerLeft;
    public MultiplayerPlayerController playerRight;
    
    public GameObject controlButton;
    public Text controlButtonText;
    public Transform canvasContainer;
    public GameObject callBoard, triumphSelector, setDoublePrefab, setReDoublePrefab, singlePlayPrefab;
    public Text callStatusText;

    public GameObject deckOfCards;
    public GameObject roundResult;
    public Text roundResultText;

    public GameObject showGameValidity;
    public Text invalidityText;

    public Text showWhoWonTheCall, showWhoGaveDouble;

    public Image seventhTriumph, seventhInvalidTriumph;
    public Text seventhTriumphInvalidityMsg;
    public GameObject seventhInvalidityPanel, seventhTriumphPanel;

    public Sprite enabledButtonImage, diabledButtonImage;

    public GameObject showLastHandPanel;
    public Image lastCardDown, lastCardRight, lastCardUp, lastCardLeft;
    public GameObject lastHandButton;
    public GameObject loadSavedGamePanel;
    public Text lastHandStatus;

    public GameObject newRoundStartingGO, backToMainMenuButton;
    /// <summary>
    /// Seconds elapsed on the "Starting new round" banner, counted by StartNewRoundCounter.
    /// </summary>
    public int newRoundStartingCounter;
    /// <summary>
    /// All values are seconds. maxSecondsToCall bounds each bid prompt, and maxSecondsToChallenge
    /// bounds each double, re-double and single-hand prompt.
    /// </summary>
    public int secondsToStartRound = 5, maxSecondsToCall = 15, maxSecondsToChallenge = 5, maxSecondsToMove = 15;
    public bool gameOver;
    public int winnerOfGame;
    public bool wonByPlayerDisconnected;
    public GameObject gameWonPanel, gameLostPanel;
    public Text gameOverText;
    public Image gameOverImage;
    public Sprite winningImage, looserImage;

    public GameObject triumphButton;
    public List<GameObject> triumphDummyCards;

    /// <summary>
    /// The member order matches the order Start adds panels to utilityPanels, so a member's integer
    /// value is its index there. StartNewRoundCounter is called with the raw indices 3, 6 and 7.
    /// </summary>
    public enum UtilityPanelIDs
    {
        DoublePlayPanel, ReDoublePlayPanel, SinglePlayPanel, RoundResultPanel, GameWonPanel, GameLostPanel, ShowGameValidityPanel, SevenTrumpInvalidity
    };
    /// <summary>
    /// One flag per card, at card ID minus one; a card is set true when a remote move plays it and
    /// cleared each round.
    /// </summary>
    public List<bool> cardTracker = new List<bool>();
    public List<GameObject> utilityPanels = new List<GameObject>();
    /// <summary>
    /// Filled in seat order by SetPlayerIDs or SetSpecialPlayer, so allPlayers[id - 1] is always
    /// the seat with that ID.
    /// </summary>
    public List<MultiplayerPlayerController> allPlayers = new List<MultiplayerPlayerController>();
    /// <summary>
    /// Seat whose GiveMove runs on the next step of the hand loop; it is set from winnerOfLastHand
    /// at the start of each hand.
    /// </summary>
    private int whichPlayerTurn;
    /// <summary>
    /// Next free slot in PreviousRoundCards. It is reset to 0 each round and reaches 32 once all
    /// eight hands are stored.
    /// </summary>
    public int globalIndex;
    private int gameCounter;
    private int pointOfCurrentHand;
    /// <summary>
    /// Seat whose timer ring is being filled. -1 marks a global wait with no ring, which is why
    /// Update checks for a value above 0.
    /// </summary>
    private int showCounterOfWhichPlayer;

    //Call board of player down
    public List<Button> callBoardButtons;

    //SOUND
    AudioSource audioSourceGC;
    public AudioClip cleanBoardSound, showTrumpSound, winningApplause, loseSound, teamMarriageSound, oppoMarriageSound, seventhCardSound;

    //#COUNT_DOWN
    public bool stopCounting;
    public Text gameDurationText;
    /// <summary>
    /// countDownTime grows by frame time until it reaches timeLimit; both are in seconds.
    /// </summary>
    public float countDownTime, timeLimit;
    public bool countDownFlag;

    //Call Things
    public float _userCall;

    /// <summary>
    /// Each assignment goes through SetSliderUserCall, which also updates the labels and snaps the
    /// slider back when the value is too low.
    /// </summary>
    public float userCall
    {
        get
        {
            return _userCall;
        }

        set
        {
            _userCall = value;
            SetSliderUserCall(_userCall);
        }
    }
    public Slider callSlider;
    /// <summary>
    /// The value SetSliderUserCall snaps the slider back to when it is dragged below humanUserCall;
    /// InitialiseGame sets it to 16.
    /// </summary>
    public int validLimitOfCallSlider;
    public Text callButtonText, stayButtonText, callBarText;
    public GameObject callButtonObject, stayButtonObject, raiseButtonObject, confirmButtonObject;
    public Text confirmButtonText;
    public GameObject sliderObject, particleEffect;
    public Transform effectPosition, winEffectPosition;
    public GameObject particleEffectWin;
    public bool isSpecialMode;

    //Opponent pic
    public Sprite opponentImage;

    //Inactivity panel
    public GameObject inactivityPanel;
    public Text inactivityTime, inactiveText;

    //playedCardsParent transform
    public Transform playedCardsParent;
    /// <summary>
    /// Set by DealWithProfilePicture once the opponent's picture has been built.
    /// </summary>
    public bool isOpponentPictureSet;

    // Use this for initialization
    private void Awake()
    {
        // Charges the 50 silver coin entry as soon as the scene loads, before any round starts.
        // DecideWinnerOfGame pays 100 for a win and 50 for a draw.
        audioSourceGC = GetComponent<AudioSource>();
        UserInfo.SilverCoin -= 50;
        PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
        nativeManager.SyncSilverCoin();
        nativeManager.IncrementGamePlayData("silver_total_play");
        isOpponentPictureSet = false;
    }
    /// <summary>
    /// Puts every seat and list in place before StartGame runs. InitialiseGame and the deal index
    /// allPlayers and the 32-slot lists, so the order of these steps matters.
    /// </summary>
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Exactly two players in the room gives the normal networked seating; any other count uses
        // SetSpecialPlayer, where no seat is a network player.
        if (PhotonNetwork.room.playerCount == 2)
            isSpecialMode = false;
        else
            isSpecialMode = true;

        // 20 minutes becomes 1200 seconds in DurationCounterOfGame, the same limit ResetGame
        // checks before starting a new round.
        StartCoroutine(DurationCounterOfGame(20));
        gameCounter = 0;
        upDownTeamStatus = 0;
        leftRightTeamStatus = 0;

        //All 32 cards, factory settings
        for (int i = 1; i <= 32; i++)
        {
            cards29.Add(i);
        }
        // Four zero slots, one per seat, which ArrayInit later zeroes again rather than replacing.
        for (int i = 0; i < 4; i++)
        {
            PreviousHandCards.Add(0);
        }
        // 32 slots, one per card, so the hand loops can write by globalIndex without growing the
        // list.
        for (int i = 0; i < 32; i++)
        {
            PreviousRoundCards.Add(0);
        }

        //Card Track - false for factory settings
        for (int i = 0; i < 32; i++)
        {
            cardTracker.Add(false);
        }

        //Adding utility panels to tag
        utilityPanels.Add(setDoublePrefab);
        utilityPanels.Add(setReDoublePrefab);
        utilityPanels.Add(singlePlayPrefab);
        utilityPanels.Add(roundResult);
        utilityPanels.Add(gameWonPanel);
        utilityPanels.Add(gameLostPanel);
        utilityPanels.Add(showGameValidity);
        utilityPanels.Add(seventhInvalidityPanel);

        // These components must sit on the same GameObject; each lookup returns null otherwise.
        shuffler = GetComponent<CardShuffler>();
        distributor = GetComponent<MultiplayerCardDistributor>();
        cardAnimate = GetComponent<MultiplayerAnimateCards>();
        uiController = GetComponent<GameUIController>();
        uiController.isOfflineMode = false;
        wonByPlayerDisconnected = false;
        clientsAreReady = false;
        // Seating must finish before StartGame, since InitialiseGame and the deal both walk
        // allPlayers by index.
        if (!isSpecialMode)
            SetPlayerIDs();
        else
            SetSpecialPlayer();

        StartCoroutine(StartGame());
    }
    private void Update()
    {
        // Runs the shared countdown. The time grows each frame and the active seat's ring fills by
        // deltaTime / timeLimit, so the ring is full when time runs out. Reaching the limit drops
        // countDownFlag, which releases the coroutine waiting in a WaitUntil.
        if (countDownFlag && !stopCounting)
        {
            countDownTime += Time.deltaTime;
            if (showCounterOfWhichPlayer > 0)
                allPlayers[showCounterOfWhichPlayer - 1].timerImage.fillAmount += Time.deltaTime / timeLimit;
            if (countDownTime >= timeLimit)
            {
                countDownFlag = false;
                if (showCounterOfWhichPlayer > 0)
                    allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.SetActive(false);
                Debug.Log("Stopping Count Down");
            }
        }
        else
        {
            // When an action raised stopCounting before the limit was reached, this still hides
            // the seat's ring on every later frame.
            if (stopCounting && showCounterOfWhichPlayer > 0)
            {
                allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.SetActive(false);
            }
        }

        // Checked every frame, so the disconnect message and menu button are reapplied for as long
        // as the connection is down. In special mode the local turn is also ended and every
        // coroutine on this component is stopped.
        if (PhotonNetwork.connectionState == ConnectionState.Disconnecting || PhotonNetwork.connectionState == ConnectionState.Disconnected)
        {
            roundResult.SetActive(true);
            roundResultText.text = "Network Error! You have been disconnected from server.";
            backToMainMenuButton.SetActive(true);
            if(isSpecialMode)
            {
                playerDown.isMyTurn = false;
                StopAllCoroutines();
            }
        }

        // Escape goes straight to the menu once the game is over; otherwise it only opens the quit
        // panel.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (gameOver)
                GoToMainMenu();
            else
                uiController.quitGamePanel.SetActive(true);
        }
    }

    /// <summary>
    /// Sends the local Facebook ID to the other client only while logged in. Without that, the
    /// opponent's seat keeps whatever sprite opponentImage holds.
    /// </summary>
    private void SendMyIdToPlayers(string fbID)
    {
        Debug.Log("FB logged in = " + Facebook.Unity.FB.IsLoggedIn);
        if(Facebook.Unity.FB.IsLoggedIn)
            photonView.RPC("SendIdToOthers", PhotonTargets.Others, fbID);
    }

    /// <summary>
    /// Runs on the receiving client and asks the Graph API for a 512 by 512 picture of the sender;
    /// the reply arrives later in DealWithProfilePicture.
    /// </summary>
    [PunRPC]
    public void SendIdToOthers(string fbID)
    {
        Debug.Log("ID received with " + fbID);
        Facebook.Unity.FB.API(Util.GetPictureURL(fbID, 512, 512, null), Facebook.Unity.HttpMethod.GET, DealWithProfilePicture, (IDictionary<string, string>)null);
    }

    /// <summary>
    /// Builds a sprite covering the whole returned texture with a centred pivot. The master shows
    /// it on the Right seat and the other client on the Left seat, because each client sees its
    /// opponent there under SetPlayerIDs. A failed request leaves the picture unchanged.
    /// </summary>
    void DealWithProfilePicture(Facebook.Unity.IGraphResult result)
    {
        if (result.Error != null)
        {
            Debug.Log("Problem Fetching Profile Pic");
            return;
        }
        opponentImage = Sprite.Create(result.Texture, new Rect(0f, 0f, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
        isOpponentPictureSet = true;
        if (PhotonNetwork.isMasterClient)
            playerRight.myImage.sprite = opponentImage;
        else
        {
            Debug.Log("Setting Image for Left player");
            playerLeft.myImage.sprite = opponentImage;
        }
    }

    /// <summary>
    /// Both clients agree on seat IDs by rotating the view. The master's human is ID 1 and sits
    /// Down locally, while the other client sees ID 1 on its Left and its own human, ID 2, Down. So
    /// seat 2 is Right for the master and Down for the other client, and the same ID points to the
    /// same person on both sides.
    /// </summary>
    private void SetPlayerIDs()
    {
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("Setting IDs for Master Client");
            CardVariables.playerDOWN = 1; CardVariables.playerRIGHT = 2; CardVariables.playerUP = 3; CardVariables.playerLEFT = 4;
            CardVariables.playerName[1] = "YOU"; CardVariables.playerName[2] = PhotonNetwork.otherPlayers[0].name;
            CardVariables.playerName[3] = "UP"; CardVariables.playerName[4] = "LEFT";

            playerDown.playerID = 1; playerRight.playerID = 2; playerUp.playerID = 3; playerLeft.playerID = 4;
            playerDown.photonNetworkID = PhotonNetwork.player.ID;

            // Added in ID order (1, 2, 3, 4) so allPlayers[id - 1] matches playerID.
            allPlayers.Add(playerDown); allPlayers.Add(playerRight); allPlayers.Add(playerUp); allPlayers.Add(playerLeft);
            allPlayers[1].myName.text = CardVariables.playerName[2];
            if (!isOpponentPictureSet)
                playerRight.myImage.sprite = opponentImage;

            // Both clients start dealing from seat 1, the master's human, which is Down on the
            // master and Left on the other client.
            batonHolder = CardVariables.playerDOWN;
            playerLeft.isNetworkPlayer = true; playerRight.isNetworkPlayer = true;
            playerDown.isNetworkPlayer = false; playerUp.isNetworkPlayer = false;
            cardAnimate.SetDealingMethodsOrder(true);
        }
        else
        {
            Debug.Log("Setting IDs for Other Client");
            // Same seat IDs as the master's view, turned one seat; for example, ID 3 is the
            // master's Up but this client's Right.
            CardVariables.playerLEFT = 1; CardVariables.playerDOWN = 2; CardVariables.playerRIGHT = 3; CardVariables.playerUP = 4;
            CardVariables.playerName[1] = PhotonNetwork.otherPlayers[0].name; CardVariables.playerName[2] = "YOU";
            CardVariables.playerName[3] = "RIGHT"; CardVariables.playerName[4] = "UP";

            playerLeft.playerID = 1; playerDown.playerID = 2; playerRight.playerID = 3; playerUp.playerID = 4;
            playerDown.photonNetworkID = PhotonNetwork.player.ID;

            // Again added in ID order; here that is Left, Down, Right, Up.
            allPlayers.Add(playerLeft); allPlayers.Add(playerDown); allPlayers.Add(playerRight); allPlayers.Add(playerUp);
            allPlayers[0].myName.text = CardVariables.playerName[1];
            if (!isOpponentPictureSet)
                playerLeft.myImage.sprite = opponentImage;

            batonHolder = CardVariables.playerLEFT;
            playerLeft.isNetworkPlayer = true; playerRight.isNetworkPlayer = true;
            playerDown.isNetworkPlayer = false; playerUp.isNetworkPlayer = false;
            cardAnimate.SetDealingMethodsOrder(false);
        }
    }

    /// <summary>
    /// Seating for the special mode: the same layout as the master's, with a random name from
    /// CardVariables.userNames on the Right seat and no seat marked as a network player.
    /// </summary>
    private void SetSpecialPlayer()
    {
        Debug.Log("Setting IDs for Special Client");
        CardVariables.playerDOWN = 1; CardVariables.playerRIGHT = 2; CardVariables.playerUP = 3; CardVariables.playerLEFT = 4;
        CardVariables.playerName[1] = "YOU"; CardVariables.playerName[2] = CardVariables.userNames[UnityEngine.Random.Range(0, CardVariables.userNames.Length)];
        CardVariables.playerName[3] = "UP"; CardVariables.playerName[4] = "LEFT";

        playerDown.playerID = 1; playerRight.playerID = 2; playerUp.playerID = 3; playerLeft.playerID = 4;
        playerDown.photonNetworkID = PhotonNetwork.player.ID;

        allPlayers.Add(playerDown); allPlayers.Add(playerRight); allPlayers.Add(playerUp); allPlayers.Add(playerLeft);
        allPlayers[1].myName.text = CardVariables.playerName[2];
        playerRight.myImage.sprite = opponentImage;

        batonHolder = CardVariables.playerDOWN;
        playerLeft.isNetworkPlayer = false; playerRight.isNetworkPlayer = false;
        playerDown.isNetworkPlayer = false; playerUp.isNetworkPlayer = false;
        cardAnimate.SetDealingMethodsOrder(true);
    }

    /// <summary>
    /// Resets the per-round state. That covers the board and call buttons, the call slider at 16,
    /// every round flag, highestBid 15 with bidder -10, both teams' points and cards, the
    /// played-card slots and the card tracker. Team status, batonHolder and the deck order are left
    /// alone, so they carry over between rounds.
    /// </summary>
    public void InitialiseGame()
    {
        Debug.Log("Initialising Game");
        deckOfCards.SetActive(true);
        triumphButton.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            triumphDummyCards[i].SetActive(false);
        }
        //Enabling all the call board Buttons.
        for (int i = 0; i < callBoardButtons.Count; i++)
        {
            // Re-enables every call board button in case an earlier round disabled it.
            callBoardButtons[i].GetComponent<Button>().enabled = true;
            callBoardButtons[i].GetComponent<Image>().sprite = enabledButtonImage;
        }
        sliderObject.SetActive(true);
        callButtonObject.SetActive(true);
        confirmButtonObject.SetActive(true);
        stayButtonObject.SetActive(false);
        raiseButtonObject.SetActive(false);
        callButtonText.text = "16"; stayButtonText.text = "16";
        confirmButtonText.text = "16"; callButtonText.text = "16";
        callSlider.GetComponent<Slider>().value = 16f;
        validLimitOfCallSlider = 16;
        isSingleHand = false;
        isDoubleCalled = false; isReDoubleCalled = false;
        isTriumphCardShown = false; is7thCardTriumph = false; isHumanCalled = false;
        upDownTeamGotMarriage = false; leftRightTeamGotMarriage = false; humanJustSawTriumph = false;
        triumphJustBeenRevealed = false; trumpRevealedInThisHand = false;
        stopCounting = false;
        globalRoundCounter = 0;
        globalIndex = 0;

        callCounter = 0;
        // 15 is the pass value; any accepted bid replaces it, and BiddingMerryGoRound treats a
        // final value of 15 as nobody bidding.
        highestBid = 15;
        highestBidderID = -10;
        seventhCardID = -1;
        lastHandButton.SetActive(false);
        for (int i = 0; i < 4; i++)
            callStatus[i] = false;

        upDownTeamPoint = 0; leftRightTeamPoint = 0;
        UpDownTeamCards.Clear(); LeftRightTeamCards.Clear(); 
        // Zeroes the four played-card slots in place, so seat-indexed writes still fit.
        ArrayInit(ref PreviousHandCards);

        for (int i = 0; i < 32; i++)
        {
            cardTracker[i] = false;
        }

        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].doubleImage.SetActive(false);
            allPlayers[i].reDoubleImage.SetActive(false);
        }

        cardAnimate.InitialiseAnimationVariables();
    }

    /// <summary>
    /// The first round. The master waits until the other client's ready RPC arrives or a 5 second
    /// global countdown runs out, whichever comes first. The other client sends its ready signal to
    /// all, itself included, and does not deal; it waits for SendCards. In special mode
    /// clientsAreReady is set at once, so the master does not wait.
    /// </summary>
    IEnumerator StartGame()
    {
        if (isSpecialMode)
            clientsAreReady = true;
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("Waiting for clients to be ready in StartGame");
            HaltForSeconds(5);
            yield return new WaitUntil(() => clientsAreReady == true || countDownFlag == false);
        }
        else
        {
            Debug.Log("Sending ready signal to All in StartGame");
            photonView.RPC("SendReadySignal", PhotonTargets.All, true);
        }
        SendMyIdToPlayers(UserInfo.facebookID);
        controlButton.SetActive(false);
        gameCounter++;
        InitialiseGame();
        currentBatonHolder = batonHolder;
        theAlphaBidder = batonHolder;
        winnerOfLastHand = batonHolder;
        // Bidding opens with the seat after the dealer, wrapping 4 to 1; for example, batonHolder
        // 4 gives nextBidder 1.
        nextBidder = (batonHolder != 4 ? batonHolder + 1 : 1);

        uiController.SetBiddingText(0, 0);
        uiController.SetPointTextOfUpDown(0);
        uiController.SetPointTextOfLeftRight(0);

        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].InitialiseRemainingCards();
        }

        // Only the master shuffles and deals here; ShuffleCards sends the order so the other
        // client deals the same cards in SendCards.
        if (PhotonNetwork.isMasterClient)
        {
            ShuffleCards(true);
            distributor.DistributeFirstHand(batonHolder);
            AssignCardsToPlayers();
            StartCoroutine(cardAnimate.DealCard(batonHolder, false));
        }
        Debug.Log("Starting Player Bidding");
        Debug.Log("This is round = " + gameCounter);
    }

    /// <summary>
    /// Later rounds follow the same ready handshake as StartGame. Once the 1200 second limit has
    /// passed, the game ends here instead, so time runs out only between rounds. Each client
    /// advances batonHolder on its own, so both must run this the same number of times to stay on
    /// the same dealer.
    /// </summary>
    IEnumerator ResetGame()
    {
        if (isSpecialMode)
            clientsAreReady = true;
        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("Waiting for clients to be ready in ResetGame");
            HaltForSeconds(5);
            yield return new WaitUntil(() => clientsAreReady == true || countDownFlag == false);
        }
        else
        {
            Debug.Log("Sending ready signal to All in ResetGame");
            photonView.RPC("SendReadySignal", PhotonTargets.All, true);
        }
        if(elapsedTimeOfGame >= 1200)
        {
            gameOver = true;
            DecideWinnerOfGame();
            yield break;
        }
        gameCounter++;
        controlButton.SetActive(false);
        Debug.Log("This is round = " + gameCounter);

        uiController.SetBiddingText(0, 0);
        uiController.SetPointTextOfUpDown(0);
        uiController.SetPointTextOfLeftRight(0);
        Debug.Log("Initializing remaining cards for " + CardVariables.playerName[CardVariables.playerDOWN]);
        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].InitialiseRemainingCards();
        }

        InitialiseGame();
        
        // Moves the deal one seat on, wrapping 4 to 1; the opening bidder is the seat after that.
        batonHolder = (batonHolder != 4 ? batonHolder + 1 : 1);
        winnerOfLastHand = batonHolder;
        currentBatonHolder = batonHolder;
        theAlphaBidder = batonHolder;
        nextBidder = (batonHolder != 4 ? batonHolder + 1 : 1);

        if (PhotonNetwork.isMasterClient)
        {
            ShuffleCards(false);
            distributor.DistributeFirstHand(batonHolder);
            AssignCardsToPlayers();
            StartCoroutine(cardAnimate.DealCard(batonHolder, false));
        }

        Debug.Log("Starting Player Bidding");
    }

    /// <summary>
    /// Sent with PhotonTargets.All, so the sender marks itself ready too; the argument is not read.
    /// </summary>
    [PunRPC]
    public void SendReadySignal(bool iAmReady)
    {
        clientsAreReady = true;
    }

    /// <summary>
    /// Shuffles cards29, then sends the result to the other client as a comma list such as
    /// "5,12,...,30": 32 IDs and 31 commas, which SendCards parses back.
    /// </summary>
    void ShuffleCards(bool isFirstRound)
    {
        debugText.text = "Shuffling...";

        if (isFirstRound)
        {
            cards29 = shuffler.ShuffleCardFirstRound(cards29);
        }
        else
        {
            cards29 = shuffler.ShuffleCardFirstRound(cards29);
        }

        string cardsAsString = string.Empty;
        for (int i = 0; i < 32; i++)
        {
            cardsAsString += cards29[i].ToString();
            if (i < 31)
                cardsAsString += ",";
        }
        Debug.Log("Send cards to others : " + cardsAsString);
        photonView.RPC("SendCards", PhotonTargets.Others, cardsAsString);
    }

    /// <summary>
    /// Rejects a null or empty string, fewer than 32 tokens, a local deck shorter than 32, or any
    /// token that is not an integer from 1 to 32. All 32 values are parsed before cards29 is
    /// touched, so a bad token leaves the old order unchanged. The accepted order is then dealt
    /// exactly as the master dealt it.
    /// </summary>
    [PunRPC]
    public void SendCards(string cardsAsString)
    {
        Debug.Log("Cards Received with string = " + cardsAsString);
        if (string.IsNullOrEmpty(cardsAsString))
            return;
        char[] delimitter = { ',' };
        string[] cardsID = cardsAsString.Split(delimitter);
        if (cardsID.Length < 32 || cards29.Count < 32)
            return;
        int[] receivedCards = new int[32];
        for (int i = 0; i < 32; i++)
        {
            int id;
            if (!int.TryParse(cardsID[i], out id) || id < 1 || id > 32)
                return;
            receivedCards[i] = id;
        }
        for (int i = 0; i < 32; i++)
        {
            cards29[i] = receivedCards[i];
        }

        distributor.DistributeFirstHand(batonHolder);
        AssignCardsToPlayers();
        StartCoroutine(cardAnimate.DealCard(batonHolder, false));
    }

    /// <summary>
    /// Tells the other client to deal the second part of the hand; isSecondTime is passed through
    /// to DealCard.
    /// </summary>
    public void TellServerToDealCard(bool isSecondTime)
    {
        photonView.RPC("SendDealingSignal", PhotonTargets.Others, isSecondTime);
    }

    /// <summary>
    /// Deals the second part on the receiving side from the same batonHolder, so both clients hand
    /// out the same remaining cards.
    /// </summary>
    [PunRPC]
    public void SendDealingSignal(bool isSecondTime)
    {
        distributor.DistributeSecondHand(batonHolder);
        AssignCardsToPlayers();
        StartCoroutine(cardAnimate.DealCard(batonHolder, isSecondTime));
    }

    /// <summary>
    /// Tells the other client to abort the round; the flag argument is not read.
    /// </summary>
    public void AbortSignalSendingMethod()
    {
        photonView.RPC("SendAbortSignal", PhotonTargets.Others, true);
    }

    /// <summary>
    /// The receiver is not the master, so AbortTheGame does not send the signal back.
    /// </summary>
    [PunRPC]
    public void SendAbortSignal(bool abort)
    {
        AbortTheGame();
    }

    /// <summary>
    /// Every seat rebuilds its hand state after each distribution step.
    /// </summary>
    private void AssignCardsToPlayers()
    {
        playerDown.InitialisePlayer();
        playerRight.InitialisePlayer();
        playerUp.InitialisePlayer();
        playerLeft.InitialisePlayer();
    }

    /// <summary>
    /// Checks the first four cards of the dealer seat and of the local human. If the dealer's four
    /// cards are worth 0 points, the round is invalid. If the local human's four cards total 12
    /// points, the message treats that as four Jacks and the round is also invalid. Either case
    /// shows the validity panel and starts the abort countdown.
    /// </summary>
    public bool IsTheFirstHandValid()
    {
        int pointOfFirstHand = 0;
        for (int i = 0; i < 4; i++)
        {
            pointOfFirstHand += CardVariables.CardPoint[allPlayers[batonHolder - 1].myCards[i]];
        }

        if (pointOfFirstHand > 0)
        {
            pointOfFirstHand = 0;
            for (int i = 0; i < 4; i++)
            {
                pointOfFirstHand += CardVariables.CardPoint[playerDown.myCards[i]];
            }
            if (pointOfFirstHand == 12)
            {
                string abortingCall = string.Empty;
                abortingCall += "Congratulation! You have 4 Jacks. But other Players are jealous. The round should be aborted.";
                ShowInvalidityMessage(abortingCall);
                return false;
            }
            else
            {
                Debug.Log("First Hand is valid. Game Can be continued.");
                return true;
            }
        }
        else
        {
            Debug.Log("No point in first hand. Game Abort, i repeat : Game abort");
            string cardAbort = string.Empty;
            if (batonHolder == CardVariables.playerDOWN)
            {
                cardAbort += "You";
            }
            else
            {
                cardAbort += CardVariables.playerName[batonHolder];
            }
            cardAbort += " do not have any points in first hand. The round should be aborted!!";
            ShowInvalidityMessage(cardAbort);
            return false;
        }
    }

    /// <summary>
    /// Runs three checks over all eight cards of every seat and reports the first seat that fails
    /// each one. A failure shows the message through ShowInvalidityMessage, which starts the abort
    /// countdown, and returns false.
    /// </summary>
    public bool IsTheGameValid()
    {
        int totalPoint = 0;
        int index = 0;
        //First checking whether someone has no points in all hands.
        for (int i = 0; i < 4; i++)
        {
            totalPoint = 0;
            for (int j = 0; j < 8; j++)
            {
                totalPoint += CardVariables.CardPoint[allPlayers[i].myCards[j]];
            }
            if (totalPoint == 0)
            {
                // index holds the seat ID, so it can be compared with playerDown.playerID and used
                // with playerName.
                index = 1 + i;
                break;
            }
        }
        if (totalPoint == 0)
        {
            string deletionMessage = string.Empty;
            if (index == playerDown.playerID)
            {
                deletionMessage += "You have";
            }
            else
            {
                deletionMessage += CardVariables.playerName[index] + " has";
            }
            deletionMessage += " no points in full hand. The round should be aborted!!";
            ShowInvalidityMessage(deletionMessage);
            return false;
        }


        //Secondly checking whether someone has all the Jack cards.
        int angrycounter = 0;
        for (int i = 0; i < 4; i++)
        {
            angrycounter = 0;
            for (int j = 0; j < 8; j++)
            {
                int cardID = allPlayers[i].myCards[j];
                // IDs 8, 16, 24 and 32 are the only ones divisible by 8; the message counts them
                // as Jacks, and all four in one hand fails the round.
                if (cardID % 8 == 0)
                {
                    angrycounter++;
                }
            }
            if (angrycounter == 4)
            {
                string messageOfDeletion = string.Empty;
                index = 1 + i;
                if (index == playerDown.playerID)
                {
                    messageOfDeletion += "You have";
                }
                else
                {
                    messageOfDeletion += CardVariables.playerName[index] + " has";
                }
                messageOfDeletion += " 4 Jacks in Hand. The round should be aborted!!";
                ShowInvalidityMessage(messageOfDeletion);
                return false;
            }
        }

        //Thirdly checking whether someone has all the cards of same suit
        List<int> playerCards2 = new List<int>() { 0, 0, 0, 0, 0, 0, 0, 0 };
        int counter = 0;
        for (int i = 0; i < 4; i++)
        {
            counter = 0;
            for (int j = 0; j < 8; j++)
            {
                playerCards2[j] = allPlayers[i].myCards[j];
            }
            playerCards2.Sort();
            // For sorted distinct IDs the differences sum to the largest minus the smallest; for
            // example, 9 through 16 give 16 - 9 = 7. Eight distinct IDs can only span 7 when they
            // run consecutively, which the message reports as one suit.
            for (int k = 0; k < playerCards2.Count - 1; k++)
            {
                counter += playerCards2[k + 1] - playerCards2[k];
            }
            if (counter == 7)
            {
                index = 1 + i;
                break;
            }
        }

        if (counter == 7)
        {
            string deleteMessage = string.Empty;
            if (index == playerDown.playerID)
            {
                deleteMessage += "You have ";
            }
            else
            {
                deleteMessage += CardVariables.playerName[index] + " has ";
            }
            deleteMessage += " all the cards of same suit. The round should be aborted.";
            ShowInvalidityMessage(deleteMessage);
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Adds up the point values of the bidder's remaining cards whose name starts with the same
    /// character as the trump name, which the code uses as the suit. It returns false when that
    /// total is 0. It is called after the seventh card has already left myRemainingCards.
    /// </summary>
    public bool IsSeventhTriumphValid()
    {
        int remainingCount = allPlayers[highestBidderID - 1].myRemainingCards.Count;
        int trumpPoint = 0;
        for (int i = 0; i < remainingCount; i++)
        {
            int cardID = allPlayers[highestBidderID - 1].myRemainingCards[i];
            string cardName = CardVariables.CardMapReverse[cardID];
            if (cardName[0] == triumphCardName[0])
            {
                trumpPoint += CardVariables.CardPoint[cardID];
            }
        }
        if (trumpPoint > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ends the round on this client and starts ResetGame. The master also tells the other client,
    /// whose receiver calls this method without sending the signal back.
    /// </summary>
    public void AbortTheGame()
    {
        Debug.Log("Clear Everything, Then you have my permission to abort the game.");
        if (PhotonNetwork.isMasterClient)
        {
            AbortSignalSendingMethod();
        }

        //Hide the validity panel
        showGameValidity.SetActive(false);

        //Clear all cards..
        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].ClearCards();
            if(allPlayers[i].isBot)
                allPlayers[i].myStatus.SetActive(false);
        }
        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].myRemainingCards.Clear();
        }
        // Card objects are found by a tag equal to the card's name, so each card must be tagged
        // with its CardMapReverse name for this cleanup to work.
        for (int i = 0; i < playerDown.myCards.Count; i++)
        {
            string cardObjectName = string.Empty;
            if (CardVariables.CardMapReverse.TryGetValue(playerDown.myCards[i], out cardObjectName))
            {
                GameObject go = GameObject.FindGameObjectWithTag(cardObjectName);
                if (go != null)
                    Destroy(go);
            }
        }

        for (int i = 0; i < 4; i++)
        {
            string cardObjectName = string.Empty;
            if (CardVariables.CardMapReverse.TryGetValue(PreviousHandCards[i], out cardObjectName))
            {
                GameObject go = GameObject.FindGameObjectWithTag(cardObjectName);
                if (go != null)
                    Destroy(go);
            }
        }
        cardAnimate.sortedCardObject.Clear();
        
        // Assigning the list makes both fields refer to the same List object, so a later write
        // through either field changes both.
        PreviousRoundCards = cards29;
        //Restart the coroutine
        clientsAreReady = false;
        StartCoroutine(ResetGame());
    }

    /// <summary>
    /// Hides the deck and puts the message on the validity panel; StartNewRoundCounter(6) shows
    /// that panel and then has the master abort the round.
    /// </summary>
    public void ShowInvalidityMessage(string message)
    {
        deckOfCards.SetActive(false);
        invalidityText.text = message;
        StartCoroutine(StartNewRoundCounter(6));
    }

    /// <summary>
    /// Runs one step of bidding. Once every seat except theAlphaBidder has passed, it either aborts
    /// the round when nobody bid above 15 (master only) or hands trump selection to the highest
    /// bidder. Otherwise it prompts currentBatonHolder and waits for the call or the timeout.
    /// </summary>
    public IEnumerator BiddingMerryGoRound()
    {
        callCounter++;
        Debug.Log("Call Counter = " + callCounter);

        if (allPlayerCalled())
        {
            if (highestBid == 15)
            {
                Debug.Log("No Player took the call");
                if (PhotonNetwork.isMasterClient)
                {
                    AbortTheGame();
                }
            }
            else
            {
                uiController.SetBiddingText(highestBidderID, highestBid);
                /***************************** Adding XP For call *****************************/
                if (!allPlayers[highestBidderID - 1].isBot)
                {
                    // XP goes only to a bidder not flagged isBot: a winning bid of 20 to 23 earns
                    // small-call XP, 24 and above earns big-call XP, and 16 to 19 earns none.
                    if(highestBid > 19 && highestBid < 24)
                    {
                        xpController.totalXp += xpController.smallCallXp;
                        xpController.AnimatingXpTextPrefab(xpController.smallCallXp);
                    }
                    else if(highestBid > 23)
                    {
                        xpController.totalXp += xpController.bigCallXp;
                        xpController.AnimatingXpTextPrefab(xpController.bigCallXp);
                    }
                }
                /******************************************************************************/

                playerUp.myStatus.SetActive(false);
                playerLeft.myStatus.SetActive(false);
                playerRight.myStatus.SetActive(false);

                for (int i = 0; i < 4; i++)
                    allPlayers[i].timerImageObject.gameObject.SetActive(false);
                
                allPlayers[highestBidderID - 1].SelectTriumph();
                Debug.Log("Highest Bid = " + highestBid + ", Highest Bidder = " + highestBidderID);
            }
            yield break;
        }

        // Only the local human's branch handles a timeout: with the call board still open, it
        // closes the board and sends a pass (15) to the other client and to its own bidding chain.
        if (currentBatonHolder == playerDown.playerID)
        {
            callStatus[playerDown.playerID - 1] = true;
            StartCoroutine(playerDown.GiveCall());
            HaltForSeconds(maxSecondsToCall, playerDown.playerID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[playerDown.playerID - 1].timerImageObject.SetActive(false);
            Debug.Log("Time Image is " + allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.GetActive());
            Debug.Log("Stop Counting is " + stopCounting + " while pDown calling");
            if (!stopCounting && callBoard.activeSelf)
            {
                callBoard.SetActive(false);
                playerDown.myCall = 15;
                CallSendingMethod(15, playerDown.playerID);
                SendMyCallToNextPlayer(15, playerDown.playerID);
            }
        }
        else if (currentBatonHolder == playerRight.playerID)
        {
            callStatus[playerRight.playerID - 1] = true;
            StartCoroutine(playerRight.GiveCall());
            HaltForSeconds(maxSecondsToCall, playerRight.playerID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.SetActive(false);
            Debug.Log("Stop Counting is " + stopCounting + " while pRight calling");
        }
        else if (currentBatonHolder == playerUp.playerID)
        {
            callStatus[playerUp.playerID - 1] = true;
            StartCoroutine(playerUp.GiveCall());
            HaltForSeconds(maxSecondsToCall, playerUp.playerID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.SetActive(false);
            Debug.Log("Stop Counting is " + stopCounting + " while pUP calling");
        }
        else
        {
            callStatus[playerLeft.playerID - 1] = true;
            StartCoroutine(playerLeft.GiveCall());
            HaltForSeconds(maxSecondsToCall, playerLeft.playerID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.SetActive(false);
            Debug.Log("Stop Counting is " + stopCounting + " while pLeft calling");
        }
    }

    /// <summary>
    /// True when every seat except theAlphaBidder has passed. For example, with theAlphaBidder 2,
    /// seats 1, 3 and 4 must all have hasPassedCall set.
    /// </summary>
    private bool allPlayerCalled()
    {
        for (int i = 1; i <= 4; i++)
        {
            if (i != theAlphaBidder && allPlayers[i - 1].hasPassedCall == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Moves the bidding on after a call. A bid above 15 goes to WhenPlayerDoesntPass, which asks
    /// the seat holding nextBidder to answer it.
    /// </summary>
    public void SendMyCallToNextPlayer(int currentBid, int currentBidder)
    {
        isHumanCalled = false;
        stopCounting = true;
        if (currentBid > 15)
        {
            Debug.Log("Player " + currentBidder + " Called " + currentBid);
            StartCoroutine(WhenPlayerDoesntPass(currentBidder));
        }
        else
        {
            Debug.Log("Player " + currentBidder + " passed the call");
            allPlayers[currentBidder - 1].hasPassedCall = true;
            currentBidder = (currentBidder == 4 ? 1 : currentBidder + 1);

            theAlphaBidder = nextBidder;

            // When the seat after the passer is the standing bidder itself, it is skipped if it
            // already has a call; otherwise nextBidder moves past it.
            if (currentBidder == nextBidder)
            {
                if (allPlayers[nextBidder - 1].myCall != 0)
                {
                    currentBidder = (currentBidder == 4 ? 1 : currentBidder + 1);
                }
                else
                {
                    nextBidder = (currentBidder == 4 ? 1 : currentBidder + 1);
                }
            }
            else
            {
                // A seat whose myCall is already 15 has passed, so it is skipped, and one more
                // seat is skipped if its call is also 15 or higher.
                if (allPlayers[currentBidder - 1].myCall == 15)
                {
                    currentBidder = (currentBidder == 4 ? 1 : currentBidder + 1);

                    if (allPlayers[currentBidder - 1].myCall >= 15)
                    {
                        currentBidder = (currentBidder == 4 ? 1 : currentBidder + 1);
                    }
                }
            }
            currentBatonHolder = currentBidder;
            Debug.Log("Current Bidder " + currentBatonHolder);
            StartCoroutine(BiddingMerryGoRound());
        }
    }

    /// <summary>
    /// The previous nextBidder must answer cBidder's bid, and cBidder becomes the new nextBidder
    /// for the following exchange. If the local human times out with the call board still open, a
    /// pass is sent the same way as in BiddingMerryGoRound.
    /// </summary>
    IEnumerator WhenPlayerDoesntPass(int cBidder)
    {
        int localNB = nextBidder;
        nextBidder = cBidder;
        callStatus[localNB - 1] = true;
        IEnumerator ie = allPlayers[localNB - 1].GiveCall();
        StartCoroutine(ie);
        HaltForSeconds(maxSecondsToCall, localNB);
        yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
        allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.SetActive(false);
        if (!stopCounting)
        {
            if (localNB == playerDown.playerID && callBoard.activeSelf)
            {
                callBoard.SetActive(false);
                playerDown.myCall = 15;
                CallSendingMethod(15, playerDown.playerID);
                SendMyCallToNextPlayer(15, playerDown.playerID);
            }
        }
    }

    /// <summary>
    /// Starts each hand of the round. In single-hand mode it first drops the single player's
    /// partner and switches to StartSinglePlayRound. Otherwise it counts the hand, ends the round
    /// after eight, and lets the winner of the last hand lead.
    /// </summary>
    public void StartRound()
    {
        globalMoveCounter = 0;
        if (isSingleHand)
        {
            Debug.Log(CardVariables.playerName[whoWantsToPlaySingleHand] + " will play single hand");
            // The partner sits two seats away: seat 1 gives 3, 2 gives 4, 3 gives 1 and 4 gives 2.
            // That seat is deactivated and its card objects are destroyed.
            int bot = (whoWantsToPlaySingleHand <= 2 ? whoWantsToPlaySingleHand + 2 : whoWantsToPlaySingleHand - 2);
            allPlayers[bot - 1].isActivated = false;
            foreach(Transform child in allPlayers[bot-1].transform)
            {
                Destroy(child.gameObject);
            }
            if (is7thCardTriumph)
            {
                allPlayers[highestBidderID - 1].InsertSeventhCard();
            }
            winnerOfLastHand = whoWantsToPlaySingleHand;

            // When the local human is the dropped partner, the animator's sorted card list is
            // emptied as well.
            if(bot == playerDown.playerID)
                cardAnimate.sortedCardObject.Clear();

            StartSinglePlayRound();
            return;
        }
        else
        {
            Debug.Log("No Player Will Play Single Hand");
        }
        globalRoundCounter++;
        triumphButton.SetActive(true);

        if (globalRoundCounter > 1)
            lastHandButton.SetActive(true);

        // globalRoundCounter reaching 9 means all eight hands are done, so the round is scored
        // instead of dealing another hand.
        if (globalRoundCounter > 8)
        {
            lastHandButton.SetActive(false);
            DecideWinnerOfRound();
            return;
        }
        Debug.Log("The Turn is for Player : " + whichPlayerTurn);
        whichPlayerTurn = winnerOfLastHand;
        StartCoroutine(StartGameLoop());
    }

    /// <summary>
    /// Runs the next hand of a single-hand round. The single player must win all eight hands:
    /// surviving the eighth adds 3 to that team's status and shows a win. The first lost hand is
    /// handled in StartSinglePlayLoop.
    /// </summary>
    public void StartSinglePlayRound()
    {
        globalRoundCounter++;
        globalMoveCounter = 0;
        triumphButton.SetActive(false);
        if(globalRoundCounter > 8)
        {
            highestBidderID = whoWantsToPlaySingleHand;
            if(highestBidderID == playerUp.playerID || highestBidderID == playerDown.playerID)
            {
                if(!allPlayers[highestBidderID - 1].isBot)
                {
                    xpController.totalXp += xpController.singleHandWinXp;
                    xpController.AnimatingXpTextPrefab(xpController.singleHandWinXp);
                }
                upDownTeamStatus += 3;
                if (upDownTeamStatus >= 6)
                {
                    gameOver = true;
                    winnerOfGame = highestBidderID;
                }
                uiController.ShowScoreUpDown(upDownTeamStatus);
            }
            else
            {
                leftRightTeamStatus += 3;
                if (leftRightTeamStatus >= 6)
                {
                    gameOver = true;
                    winnerOfGame = highestBidderID;
                }
                uiController.ShowScoreLeftRight(leftRightTeamStatus);
            }

            for (int i = 0; i < 4; i++)
            {
                // Moves any cards still held into PreviousRoundCards so the round's card record is
                // complete.
                for (int j = allPlayers[i].myRemainingCards.Count, k = 0; k < j; k++)
                {
                    PreviousRoundCards[globalIndex++] = allPlayers[i].myRemainingCards[k];
                }
                allPlayers[i].myRemainingCards.Clear();
            }
            
            ShowRoundResult(true);
            return;
        }
        Debug.Log("The Turn is for Player : " + whichPlayerTurn);
        whichPlayerTurn = winnerOfLastHand;
        StartCoroutine(StartSinglePlayLoop());
    }

    /// <summary>
    /// Called once to open each hand and again after every move. globalMoveCounter is 1 to 4 while
    /// seats play in turn, and on its fifth call the hand is resolved. The cards are then swept
    /// toward the winner, the points are scored, the four cards are stored and the next hand
    /// starts.
    /// </summary>
    private IEnumerator StartGameLoop()
    {
        globalMoveCounter++;
        if (globalMoveCounter > 4)
        {
            firstPlayedCard = PreviousHandCards[winnerOfLastHand - 1];
            DecideWinnerOfHand();
            yield return new WaitForSeconds(2f);
            // Local offsets the cards slide to, toward the winner's side of the table: Down (0,
            // -20), Right (30, 0), Up (0, 30), Left (-30, 0).
            float x = 0f, z = 0f;
            if (winnerOfLastHand == CardVariables.playerDOWN)
            {
                x = 0;
                z = -20;
            }
            else if(winnerOfLastHand == CardVariables.playerRIGHT)
            {
                x = 30;
                z = 0;
            }
            else if(winnerOfLastHand == CardVariables.playerUP)
            {
                x = 0;
                z = 30;
            }
            else
            {
                x = -30;
                z = 0;
            }
            CleanTheBoard(x, z);

            CalculatePointOfHand();
            UpdateHandPoint();
            // Cards are stored in seat order, so ShowLastHand can read them back as seats 1 to 4.
            for (int i = 0; i < 4; i++)
            {
                PreviousRoundCards[globalIndex++] = PreviousHandCards[i];
            }
            Debug.Log("Hand Finished : ");
            for (int i = 0; i < 4; i++)
            {
                Debug.Log(CardVariables.CardMapReverse[PreviousHandCards[i]]);
            }
            ArrayInit(ref PreviousHandCards);
            StartRound();
            yield break;
        }
        Debug.Log("Global Move Counter = " + globalMoveCounter);
        StartCoroutine(allPlayers[whichPlayerTurn - 1].GiveMove());
        Debug.Log("Passing move counter from " + whichPlayerTurn);
        // Passes the turn to the next seat, wrapping 4 to 1.
        whichPlayerTurn = (whichPlayerTurn != 4 ? whichPlayerTurn + 1 : 1);
        Debug.Log("To " + whichPlayerTurn);
    }

    /// <summary>
    /// The hand loop for single-hand play, where only three seats take part, so the hand is
    /// resolved after the third move. The single player leads every hand. Only cards of the led
    /// suit are compared, and the highest ID wins; trump is not checked here.
    /// </summary>
    private IEnumerator StartSinglePlayLoop()
    {
        globalMoveCounter++;
        if(globalMoveCounter > 3)
        {
            firstPlayedCard = PreviousHandCards[whoWantsToPlaySingleHand - 1];
            string firstCardName = CardVariables.CardMapReverse[firstPlayedCard];
            winnerOfLastHand = whoWantsToPlaySingleHand;

            for(int i = 0; i < PreviousHandCards.Count; i++)
            {
                if(whoWantsToPlaySingleHand != i + 1 && allPlayers[i].isActivated == true)
                {
                    string nextCardName = CardVariables.CardMapReverse[PreviousHandCards[i]];

                    if(firstCardName[0] == nextCardName[0])
                    {
                        // For example, a lead of 10 with a same-suit 12 from another seat makes
                        // that seat the winner; an off-suit card never wins.
                        if(PreviousHandCards[i] > PreviousHandCards[winnerOfLastHand-1])
                        {
                            winnerOfLastHand = i + 1;
                        }
                    }
                }
            }

            yield return new WaitForSeconds(2f);
            //fading away cards
            float x = 0f, z = 0f;
            if (winnerOfLastHand == CardVariables.playerDOWN)
            {
                x = 0;
                z = -20;
            }
            else if (winnerOfLastHand == CardVariables.playerRIGHT)
            {
                x = 30;
                z = 0;
            }
            else if (winnerOfLastHand == CardVariables.playerUP)
            {
                x = 0;
                z = 30;
            }
            else
            {
                x = -30;
                z = 0;
            }
            CleanTheBoard(x, z);

            for (int i = 0; i < 4; i++)
            {
                if(allPlayers[i].isActivated)
                    PreviousRoundCards[globalIndex++] = PreviousHandCards[i];
            }

            ArrayInit(ref PreviousHandCards);
            if (winnerOfLastHand == whoWantsToPlaySingleHand)
            {
                StartSinglePlayRound();
            }
            else
            {
                // The single player lost a hand, so the round ends at once: the remaining cards
                // are stored, every seat's card objects are destroyed, and that team loses 3
                // status.
                for (int i = 0; i < 4; i++)
                {
                    for (int j = allPlayers[i].myRemainingCards.Count, k = 0; k < j; k++)
                    {
                        PreviousRoundCards[globalIndex++] = allPlayers[i].myRemainingCards[k];
                    }
                    allPlayers[i].myRemainingCards.Clear();
                }
                cardAnimate.sortedCardObject.Clear();
                for (int p = 0; p < 4; p++)
                {
                    foreach (Transform child in allPlayers[p].transform)
                    {
                        Destroy(child.gameObject);
                    }
                }

                if (whoWantsToPlaySingleHand == CardVariables.playerUP || whoWantsToPlaySingleHand == CardVariables.playerDOWN)
                {
                    upDownTeamStatus -= 3;
                    uiController.ShowScoreUpDown(upDownTeamStatus);
                    if (upDownTeamStatus <= -6)
                    {
                        gameOver = true;
                        // A loss down to -6 gives the game to a seat of the other team.
                        winnerOfGame = playerRight.playerID;
                    }
                }
                else
                {
                    leftRightTeamStatus -= 3;
                    uiController.ShowScoreLeftRight(leftRightTeamStatus);
                    if (leftRightTeamStatus <= -6)
                    {
                        gameOver = true;
                        winnerOfGame = playerDown.playerID;
                    }
                }
                highestBidderID = whoWantsToPlaySingleHand;
                ShowRoundResult(false);
            }
        }
        else
        {
            StartCoroutine(allPlayers[whichPlayerTurn - 1].GiveMove());
            whichPlayerTurn = (whichPlayerTurn != 4 ? whichPlayerTurn + 1 : 1);

            // Skips the deactivated partner once; for example, after seat 2 plays with seat 3
            // dropped, the turn goes to seat 4.
            if(allPlayers[whichPlayerTurn - 1].isActivated == false)
                whichPlayerTurn = (whichPlayerTurn != 4 ? whichPlayerTurn + 1 : 1);
        }
    }

    /// <summary>
    /// The single entry point for a finished move, whether local or from the network. It stops the
    /// timer, records the card in the seat's slot and runs the next step of the matching loop.
    /// </summary>
    public void SendMyMoveToNextPlayer(int currentPlayer, int givenCardId)
    {
        Debug.Log("Inside SendMoveToNextPlayer: At " + countDownTime + " stopCounting is " + stopCounting);
        stopCounting = true;
        allPlayers[currentPlayer - 1].iAmActive = true;
        PreviousHandCards[currentPlayer - 1] = givenCardId;

        if (!isSingleHand)
        {
            StartCoroutine(StartGameLoop());
        }
        else
        {
            StartCoroutine(StartSinglePlayLoop());
        }
    }

    /// <summary>
    /// Starts the double challenge; when the bidder is not flagged isBot and trump is not the
    /// seventh card, the re-double check starts alongside it.
    /// </summary>
    public void AfterSettingTriumph()
    {
        StartCoroutine(CheckForDouble());
        if(!allPlayers[highestBidderID - 1].isBot && !is7thCardTriumph)
            StartCoroutine(CheckForReDouble());
    }

    /// <summary>
    /// Accepts slider values at or above humanUserCall. A lower value snaps the slider back to
    /// validLimitOfCallSlider. That assignment may fire the slider's change event again, which then
    /// lands on the accepted branch.
    /// </summary>
    public void SetSliderUserCall(float callPoint)
    {
        int localPoint = (int)callPoint;
        if (localPoint >= humanUserCall)
        {
            confirmButtonText.text = localPoint.ToString();
            callBarText.text = localPoint.ToString();
        }
        else
        {
            callSlider.GetComponent<Slider>().value = validLimitOfCallSlider;
            confirmButtonText.text = validLimitOfCallSlider.ToString();
            callBarText.text = validLimitOfCallSlider.ToString();
        }
    }

    /// <summary>
    /// Calls the value shown on the call button, parsed as an integer.
    /// </summary>
    public void PressCallButton()
    {
        humanUserCall = Convert.ToInt32(callButtonText.text);
        SetUserCallFromSlider(humanUserCall);
    }

    public void PressConfirmButton()
    {
        humanUserCall = (int)callSlider.GetComponent<Slider>().value;
        SetUserCallFromSlider(humanUserCall);
    }

    /// <summary>
    /// Shows the slider with a starting value one above the call button's value; for example, 16
    /// becomes 17.
    /// </summary>
    public void PressRaiseButton()
    {
        raiseButtonObject.SetActive(false);
        confirmButtonObject.SetActive(true);
        sliderObject.SetActive(true);
        int localCallButtonValue = Convert.ToInt32(callButtonText.text);
        localCallButtonValue++;
        confirmButtonText.text = localCallButtonValue.ToString();
        callBarText.text = localCallButtonValue.ToString();
        callSlider.GetComponent<Slider>().value = localCallButtonValue;
    }

    /// <summary>
    /// 15 is the pass value, so this sends a pass through the same path as a bid.
    /// </summary>
    public void PressPassButton()
    {
        humanUserCall = 15;
        SetUserCallFromSlider(15);
    }

    /// <summary>
    /// Records the local human's call and, when it is not a pass, makes it the standing bid. It
    /// sends the call to the other client first and then moves the local bidding on, so both
    /// clients apply the same call.
    /// </summary>
    public void SetUserCallFromSlider(int huc)
    {
        humanUserCall = huc;
        isHumanCalled = true;
        callBoard.SetActive(false);
        playerDown.myCall = humanUserCall;
        if (playerDown.myCall != 15)
        {
            highestBid = playerDown.myCall;
            highestBidderID = playerDown.playerID;
        }

        stopCounting = true;
        CallSendingMethod(humanUserCall, playerDown.playerID);
        SendMyCallToNextPlayer(humanUserCall, playerDown.playerID);
    }

    /// <summary>
    /// Same flow as SetUserCallFromSlider, but the call is the clicked button's name parsed as an
    /// integer, so call board buttons must be named with their value.
    /// </summary>
    public void SetUserCall(Button button)
    {
        string callOption = button.name;
        humanUserCall = Convert.ToInt32(callOption);
        Debug.Log("Call = " + humanUserCall);
        isHumanCalled = true;
        callBoard.SetActive(false);
        playerDown.myCall = humanUserCall;
        if (playerDown.myCall != 15)
        {
            highestBid = playerDown.myCall;
            highestBidderID = playerDown.playerID;
        }

        stopCounting = true;
        CallSendingMethod(humanUserCall, playerDown.playerID);
        SendMyCallToNextPlayer(humanUserCall, playerDown.playerID);
    }

    public void CallSendingMethod(int bidToBeSent, int bidderID)
    {
        photonView.RPC("SendCallToNetwork", PhotonTargets.Others, bidToBeSent, bidderID);
    }

    /// <summary>
    /// Receives the other client's call. A seat ID outside 1 to allPlayers.Count is ignored. A bid
    /// above 15 becomes the standing bid, and then the same local chain as a local call runs.
    /// </summary>
    [PunRPC]
    public void SendCallToNetwork(int bid, int bidderID)
    {
        if (!IsValidPlayerId(bidderID))
            return;
        if (bid != 15)
        {
            highestBid = bid;
            highestBidderID = bidderID;
            allPlayers[bidderID-1].myStatusText.text = bid.ToString();
            debugText.text = string.Empty;
            debugText.text = "Bid " + bid.ToString() + ", Bidder = " + bidderID.ToString();
        }
        else
        {
            allPlayers[bidderID - 1].myStatusText.text = "Pass";
        }
        allPlayers[bidderID - 1].myCall = bid;
        SendMyCallToNextPlayer(bid, bidderID);
    }

    public void MoveSendingMethod(int pID, int cardID)
    {
        photonView.RPC("SendMoveToNetwork", PhotonTargets.Others, pID, cardID);
    }

    /// <summary>
    /// Receives a card played on the other client. The seat must be 1 to 4 and the card ID must fit
    /// both cardPrefabs and cardTracker. Only the Left, Right and Up seats are animated and have
    /// the card removed; the move is then recorded as if played locally.
    /// </summary>
    [PunRPC]
    public void SendMoveToNetwork(int pID, int cardID)
    {
        if (!IsValidPlayerId(pID) || pID > PreviousHandCards.Count)
            return;
        if (cardID < 1 || cardID > cardPrefabs.Count || cardID > cardTracker.Count)
            return;
        if (pID == CardVariables.playerLEFT)
        {
            StartCoroutine(cardAnimate.ShowCardsOfLeft(cardPrefabs[cardID - 1]));
            playerLeft.myRemainingCards.Remove(cardID);
            playerLeft.iAmActive = true;
        }
        else if (pID == CardVariables.playerRIGHT)
        {
            StartCoroutine(cardAnimate.ShowCardsOfRight(cardPrefabs[cardID - 1]));
            playerRight.myRemainingCards.Remove(cardID);
            playerRight.iAmActive = true;
        }
        else if (pID == CardVariables.playerUP)
        {
            StartCoroutine(cardAnimate.ShowCardsOfUp(cardPrefabs[cardID - 1]));
            playerUp.myRemainingCards.Remove(cardID);
            playerUp.iAmActive = true;
        }
        cardTracker[cardID - 1] = true;
        stopCounting = true;
        SendMyMoveToNextPlayer(pID, cardID);
    }

    /// <summary>
    /// The clicked button's name becomes the trump name, so trump buttons must be named like card
    /// names; it is sent to the other client before the double check starts.
    /// </summary>
    public void SetTriumph(Button button)
    {
        stopCounting = true;
        triumphCardName = button.name;
        triumphSelector.SetActive(false);
        TrumpNameSendingMethod();
        Debug.Log("Calling CheckForDouble from SetTriumph");
        StartCoroutine(CheckForDouble());
    }

    public void TrumpNameSendingMethod()
    {
        photonView.RPC("SendTrumpName", PhotonTargets.Others, triumphCardName);
    }

    /// <summary>
    /// In seventh-card mode the receiver looks the name up as the card ID and removes index 6 from
    /// the bidder's remaining cards, matching the removal on the bidder's client. In that mode the
    /// double check is started by SendSetSeventhTrump instead.
    /// </summary>
    [PunRPC]
    public void SendTrumpName(string trumpName)
    {
        triumphCardName = trumpName;
        stopCounting = true;
        if (is7thCardTriumph)
        {
            seventhCardID = CardVariables.CardMap[trumpName];
            allPlayers[highestBidderID - 1].myRemainingCards.RemoveAt(6);
            seventhTriumph.sprite = uiController.cardImage[seventhCardID - 1];
        }
        else
        {
            Debug.Log("Calling CheckForDouble from SendTrumpName");
            StartCoroutine(CheckForDouble());
        }
    }

    /// <summary>
    /// Marks the seventh card as trump and tells the other client before starting the local double
    /// check; the card itself is taken later in ShowSeventhCardToUser or SetSeventhTriumphForBot.
    /// </summary>
    public void SetSeventhCardTriumph()
    {
        triumphSelector.SetActive(false);
        stopCounting = true;
        is7thCardTriumph = true;
        SetSeventhTrumpSendingMethod();
        Debug.Log("Calling CheckForDouble from SetSeventhCardTriumph");
        StartCoroutine(CheckForDouble());
    }

    public void SetSeventhTrumpSendingMethod()
    {
        photonView.RPC("SendSetSeventhTrump", PhotonTargets.Others, is7thCardTriumph);
    }

    [PunRPC]
    public void SendSetSeventhTrump(bool willSet7th)
    {
        is7thCardTriumph = willSet7th;
        stopCounting = true;
        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[highestBidderID] + " will set 7th card as Trump."));
        Debug.Log("Calling CheckForDouble from SendSetSeventhTrump");
        StartCoroutine(CheckForDouble());
    }

    /// <summary>
    /// Lets the local human reveal trump only while it is still hidden, after the first card of the
    /// hand has been played, and on the human's own turn. The human must also hold no card whose
    /// first name character matches the led card. A reveal plays the effect, checks for marriage,
    /// tells the other client and, outside seventh-card mode, checks that the opponents hold trump.
    /// </summary>
    public void ShowTriumphCard()
    {
        if(!isTriumphCardShown && globalMoveCounter > 1 && playerDown.isMyTurn)
        {
            int firstCard = PreviousHandCards[winnerOfLastHand - 1];
            string firstCardName = CardVariables.CardMapReverse[firstCard];
            
            for (int i = 0; i < playerDown.myRemainingCards.Count; i++)
            {
                string specificCardName = CardVariables.CardMapReverse[playerDown.myRemainingCards[i]];
                if (specificCardName[0] == firstCardName[0])
                {
                    return;
                }
            }

            if (UserInfo.hasSound == 1)
                audioSourceGC.PlayOneShot(showTrumpSound, 1f);

            GameObject instance = Instantiate(particleEffect, effectPosition.position, effectPosition.rotation);
            StartCoroutine(DestroyEffectPrefab(instance));

            // The first character's code is reduced with % 10 and then % 7 to choose which dummy
            // trump card to show.
            int index = (int)triumphCardName[0];
            index = (index % 10) % 7;
            triumphDummyCards[index].SetActive(true);
            if(is7thCardTriumph)
            {
                seventhTriumphPanel.SetActive(true);
                allPlayers[highestBidderID - 1].InsertSeventhCard();
            }
            isTriumphCardShown = true;
            humanJustSawTriumph = true;
            triumphJustBeenRevealed = true;
            trumpRevealedInThisHand = true;
            whoSawTriumphFirst = playerDown.playerID;
            CheckForMarriage();
            TrumpRevealSendingMethod(playerDown.playerID);
            if (!is7thCardTriumph)
            {
                IsOpponentGotAnyTriumph();
            }
        }
    }

    /// <summary>
    /// The reveal for a seat other than the local human, without the suit checks ShowTriumphCard
    /// makes; it records that seat as the revealer and sends the reveal on.
    /// </summary>
    public void ShowTriumphCardForBot(int whoWantsToSee)
    {
        if (UserInfo.hasSound == 1)
            audioSourceGC.PlayOneShot(showTrumpSound, 1f);

        GameObject instance = Instantiate(particleEffect, effectPosition.position, effectPosition.rotation);
        StartCoroutine(DestroyEffectPrefab(instance));

        int index = (int)triumphCardName[0];
        index = (index % 10) % 7;
        if (is7thCardTriumph)
        {
            seventhTriumphPanel.SetActive(true);
            allPlayers[highestBidderID - 1].InsertSeventhCard();
        }
        triumphDummyCards[index].SetActive(true);
        isTriumphCardShown = true;
        triumphJustBeenRevealed = true;
        trumpRevealedInThisHand = true;
        whoSawTriumphFirst = whoWantsToSee;
        CheckForMarriage();
        TrumpRevealSendingMethod(whoWantsToSee);
    }

    /// <summary>
    /// Removes the reveal effect after 3 seconds.
    /// </summary>
    IEnumerator DestroyEffectPrefab(GameObject go)
    {
        yield return new WaitForSeconds(3F);
        Destroy(go);
    }

    public void TrumpRevealSendingMethod(int whoHasSeen)
    {
        photonView.RPC("SendTrumpRevealSignal", PhotonTargets.Others, whoHasSeen);
    }

    /// <summary>
    /// Receives a reveal. A seat ID outside range is ignored; otherwise the same local reveal state
    /// is set, with the sender's seat as revealer.
    /// </summary>
    [PunRPC]
    public void SendTrumpRevealSignal(int whoHasSeen)
    {
        if (!IsValidPlayerId(whoHasSeen))
            return;
        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[whoHasSeen] + " has revealed the trump"));
        if (UserInfo.hasSound == 1)
            audioSourceGC.PlayOneShot(showTrumpSound, 1f);

        int index = (int)triumphCardName[0];
        index = (index % 10) % 7;

        if (is7thCardTriumph)
        {
            seventhTriumphPanel.SetActive(true);
            allPlayers[highestBidderID - 1].InsertSeventhCard();
        }

        GameObject instance = Instantiate(particleEffect, effectPosition.position, effectPosition.rotation);
        StartCoroutine(DestroyEffectPrefab(instance));

        triumphDummyCards[index].SetActive(true);
        isTriumphCardShown = true;
        triumphJustBeenRevealed = true;
        trumpRevealedInThisHand = true;
        whoSawTriumphFirst = whoHasSeen;
        CheckForMarriage();
    }

    /// <summary>
    /// Checks the full hands (myCards) of the team that did not bid for any card of the trump suit;
    /// the suit is read from the first character of the name. When the bidder is on Up/Down it
    /// checks Right then Left, otherwise Down then Up. Having none shows an abort message and
    /// returns false.
    /// </summary>
    public bool IsOpponentGotAnyTriumph()
    {
        bool hasTriumph = false;
        if (highestBidderID == CardVariables.playerDOWN || highestBidderID == CardVariables.playerUP)
        {
            for (int i = 0; i < playerRight.myCards.Count; i++)
            {
                string cardName = CardVariables.CardMapReverse[playerRight.myCards[i]];
                if (cardName[0] == triumphCardName[0])
                {
                    hasTriumph = true;
                    break;
                }
            }
            if (!hasTriumph)
            {
                for (int i = 0; i < playerLeft.myCards.Count; i++)
                {
                    string cardName = CardVariables.CardMapReverse[playerLeft.myCards[i]];
                    if (cardName[0] == triumphCardName[0])
                    {
                        hasTriumph = true;
                        break;
                    }
                }
            }
            if (!hasTriumph)
            {
                //TeamAbort - Round abort
                string abortMessage = @"Opponent team has no trump in their cards. The round should be aborted.";
                ShowInvalidityMessage(abortMessage);
                return false;
            }
            else
            {
                //Continue
                return true;
            }
        }
        else
        {
            for (int i = 0; i < playerDown.myCards.Count; i++)
            {
                string cardName = CardVariables.CardMapReverse[playerDown.myCards[i]];
                if (cardName[0] == triumphCardName[0])
                {
                    hasTriumph = true;
                    break;
                }
            }
            if (!hasTriumph)
            {
                for (int i = 0; i < playerUp.myCards.Count; i++)
                {
                    string cardName = CardVariables.CardMapReverse[playerUp.myCards[i]];
                    if (cardName[0] == triumphCardName[0])
                    {
                        hasTriumph = true;
                        break;
                    }
                }
            }
            if (!hasTriumph)
            {
                //TeamAbort
                string abortMessage = "Your team has no trump in all cards. The round should be aborted.";
                ShowInvalidityMessage(abortMessage);
                return false;
            }
            else
            {
                //Continue
                return true;
            }
        }
    }

    /// <summary>
    /// Looks for the first seat whose remaining cards include both the trump King and the trump
    /// Queen. A marriage on the bidding team lowers highestBid by 4 with a floor of 16, while a
    /// marriage on the other team raises it by 4. For example, bid 18 with the bidder's marriage
    /// becomes 14, then 16. Only the first seat found counts.
    /// </summary>
    private void CheckForMarriage()
    {
        bool gotMarriage = false;
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < allPlayers[i].myRemainingCards.Count; j++)
            {
                string cardName = CardVariables.CardMapReverse[allPlayers[i].myRemainingCards[j]];
                if (cardName[0] == triumphCardName[0] && cardName.EndsWith("K"))
                {
                    gotMarriage = false;
                    for (int k = 0; k < allPlayers[i].myRemainingCards.Count; k++)
                    {
                        string nextCardName = CardVariables.CardMapReverse[allPlayers[i].myRemainingCards[k]];
                        if(nextCardName[0] == triumphCardName[0] && nextCardName.EndsWith("Q"))
                        {
                            gotMarriage = true;
                            break;
                        }
                    }
                }
                // Stops scanning this seat's cards once a King with its Queen has been found.
                if (gotMarriage)
                    break;
            }
            if (gotMarriage)
            {
                int index = i + 1;

                if (index == CardVariables.playerDOWN || index == CardVariables.playerUP)
                {
                    if (UserInfo.hasSound == 1)
                        audioSourceGC.PlayOneShot(teamMarriageSound, 1f);

                    if (highestBidderID == CardVariables.playerDOWN || highestBidderID == CardVariables.playerUP)
                    {
                        if(!allPlayers[highestBidderID - 1].isBot)
                        {
                            xpController.totalXp += xpController.marriageXp;
                            xpController.AnimatingXpTextPrefab(xpController.marriageXp);
                        }
                        upDownTeamGotMarriage = true;
                        Debug.Log("UP-DOWN team has marriage and their Call decreased by 4");
                        highestBid -= 4;
                        if (highestBid < 16)
                        {
                            highestBid = 16;
                        }
                        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[index] + " got marriage and call decreased to " + highestBid));
                    }
                    else
                    {
                        if (!allPlayers[highestBidderID - 1].isBot)
                        {
                            xpController.totalXp += xpController.marriageXp;
                            xpController.AnimatingXpTextPrefab(xpController.marriageXp);
                        }
                        upDownTeamGotMarriage = true;
                        Debug.Log("UP-DOWN team has marriage and Opponent's Call increased by 4");
                        highestBid += 4;
                        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[index] + " got marriage and call increased to " + highestBid));
                    }
                }
                else
                {
                    if (UserInfo.hasSound == 1)
                        audioSourceGC.PlayOneShot(oppoMarriageSound, 1f);

                    if (highestBidderID == CardVariables.playerLEFT || highestBidderID == CardVariables.playerRIGHT)
                    {
                        leftRightTeamGotMarriage = true;
                        Debug.Log("LEFT-RIGHT team has marriage and their Call decreased by 4");
                        highestBid -= 4;
                        if(highestBid < 16)
                        {
                            highestBid = 16;
                        }
                        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[index] + " got marriage and call decreased to " + highestBid));
                    }
                    else
                    {
                        leftRightTeamGotMarriage = true;
                        Debug.Log("LEFT-RIGHT team has marriage and Opponent's Call increased by 4");
                        highestBid += 4;
                        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[index] + " got marriage and call increased to " + highestBid));
                    }
                }
                uiController.SetBiddingText(highestBidderID, highestBid);
                break;
            }
        }
    }

    /// <summary>
    /// A second press after a double is already recorded only hides the panel and stops the timer.
    /// </summary>
    public void SetUserDouble()
    {
        setDoublePrefab.SetActive(false);
        stopCounting = true;
        if (isDoubleCalled)
            return;
        isDoubleCalled = true;
        whoGaveDouble = playerDown.playerID;
        DoubleSendingMethod();
    }

    /// <summary>
    /// Outside seventh-card mode, the re-double check follows the double. In seventh-card mode the
    /// second part of the hand is dealt at once, and the re-double check waits for
    /// Hide7thTriumphPanel.
    /// </summary>
    public void AfterSettingDouble()
    {
        if (!is7thCardTriumph)
        {
            StartCoroutine(CheckForReDouble());
            Debug.Log("After calling double size of myCards = " + playerDown.myCards.Count);
        }
        else
        {
            Debug.Log("After calling double");
            distributor.DistributeSecondHand(batonHolder);
            AssignCardsToPlayers();
            StartCoroutine(cardAnimate.DealCard(batonHolder, true));
        }
    }

    /// <summary>
    /// Outside seventh-card mode, the second part of the hand is dealt once re-doubling is settled.
    /// In seventh-card mode dealing already happened, so play moves on to CheckForSingleHand, with
    /// the animator told first when the bidder is not flagged isBot.
    /// </summary>
    public void AfterSettingReDouble()
    {
        if(!is7thCardTriumph)
        {
            distributor.DistributeSecondHand(batonHolder);
            AssignCardsToPlayers();
            StartCoroutine(cardAnimate.DealCard(batonHolder, true));
            Debug.Log("After calling REDOUBLE size of myCards = " + playerDown.myCards.Count);
        }
        else
        {
            if(!allPlayers[highestBidderID - 1].isBot)
            {
                cardAnimate.AfterShowingSeventhCard();
            }
            CheckForSingleHand();
        }
    }

    /// <summary>
    /// Shows the double badge locally and sends the choice, including a refusal with doubleIsCalled
    /// false, so the other client's wait also ends.
    /// </summary>
    public void DoubleSendingMethod()
    {
        if (isDoubleCalled)
            allPlayers[whoGaveDouble - 1].doubleImage.SetActive(true);
        photonView.RPC("SendDoubleSignal", PhotonTargets.Others, isDoubleCalled, whoGaveDouble);
    }

    /// <summary>
    /// A double from an out-of-range seat is ignored; a refusal is accepted without checking the
    /// seat.
    /// </summary>
    [PunRPC]
    public void SendDoubleSignal(bool doubleIsCalled, int doubleGiver)
    {
        if (doubleIsCalled && !IsValidPlayerId(doubleGiver))
            return;
        isDoubleCalled = doubleIsCalled;
        stopCounting = true;
        Debug.Log("Double Signal Received with " + isDoubleCalled);
        if (isDoubleCalled)
        {
            whoGaveDouble = doubleGiver;
            allPlayers[whoGaveDouble- 1].doubleImage.SetActive(true);
            StartCoroutine(uiController.ShowMessage(CardVariables.playerName[whoGaveDouble] + " has given Double"));
        }
    }

    public void SetUserReDouble()
    {
        isReDoubleCalled = true;
        setReDoublePrefab.SetActive(false);
        stopCounting = true;
        ReDoubleSendingMethod();
    }

    /// <summary>
    /// A re-double swaps the doubler's badge for a re-double badge on the bidder. The choice is
    /// sent either way so the other client's wait ends.
    /// </summary>
    public void ReDoubleSendingMethod()
    {
        if (isReDoubleCalled)
        {
            allPlayers[whoGaveDouble - 1].doubleImage.SetActive(false);
            allPlayers[highestBidderID-1].reDoubleImage.SetActive(true);
        }
        photonView.RPC("SendReDoubleSignal", PhotonTargets.Others, isReDoubleCalled);
    }

    [PunRPC]
    public void SendReDoubleSignal(bool reDouble)
    {
        isReDoubleCalled = reDouble;
        stopCounting = true;
        if (isReDoubleCalled)
        {
            allPlayers[whoGaveDouble - 1].doubleImage.SetActive(false);
            allPlayers[highestBidderID - 1].reDoubleImage.SetActive(true);
            StartCoroutine(uiController.ShowMessage(CardVariables.playerName[highestBidderID] + " has given Re-Double"));
        }
    }

    public void SetUserSinglePlay()
    {
        isSingleHand = true;
        singlePlayPrefab.SetActive(false);
    }

    /// <summary>
    /// A timeout or refusal; it returns early when a double is already recorded, so a refusal never
    /// undoes a double.
    /// </summary>
    public void HideDoublePanel()
    {
        setDoublePrefab.SetActive(false);
        stopCounting = true;
        if (isDoubleCalled)
            return;
        isDoubleCalled = false;
        DoubleSendingMethod();
    }

    public void HideReDoublePanel()
    {
        setReDoublePrefab.SetActive(false);
        stopCounting = true;
        isReDoubleCalled = false;
        ReDoubleSendingMethod();
    }

    /// <summary>
    /// Only a button named "Yes" claims single-hand play, and only when nobody has claimed it yet;
    /// the claim is sent to the other client at once.
    /// </summary>
    public void SinglePlayConfirmation(Button clickedBtn)
    {
        singlePlayPrefab.SetActive(false);
        if (clickedBtn.name == "Yes")
        {
            if (!isSingleHand)
            {
                isSingleHand = true;
                whoWantsToPlaySingleHand = playerDown.playerID;
                stopCounting = true;
                SinglePlayConfSendingMethod();
            }
        }
        else
        {
            isSingleHand = false;
        }
    }

    public void SinglePlayConfSendingMethod()
    {
        photonView.RPC("SendSinglePlay", PhotonTargets.Others, isSingleHand, whoWantsToPlaySingleHand);
    }

    /// <summary>
    /// A claim from an out-of-range seat is ignored; otherwise the claim and the seat are copied
    /// and the local offer panel is closed.
    /// </summary>
    [PunRPC]
    public void SendSinglePlay(bool singleOrNot, int singlePlayerId)
    {
        if (singleOrNot && !IsValidPlayerId(singlePlayerId))
            return;
        isSingleHand = singleOrNot;
        if (isSingleHand)
        {
            whoWantsToPlaySingleHand = singlePlayerId;
            singlePlayPrefab.SetActive(false);
            stopCounting = true;
            StartCoroutine(uiController.ShowMessage(CardVariables.playerName[whoWantsToPlaySingleHand] + " wants to play single hand."));
        }
    }

    /// <summary>
    /// With globalRoundCounter still 0, closing the panel happens before play, so the re-double
    /// check runs on both clients. Later, closing it after a reveal checks that the opponents hold
    /// trump and ends the local turn when they do not.
    /// </summary>
    public void Hide7thTriumphPanel()
    {

        seventhTriumphPanel.SetActive(false);
        stopCounting = true;
        if(globalRoundCounter == 0)
        {
            TellServerToCheckReDouble();
            StartCoroutine(CheckForReDouble());
        }
        else
        {
            if(!IsOpponentGotAnyTriumph())
            {
                playerDown.isMyTurn = false;
            }
        }
    }

    public void TellServerToCheckReDouble()
    {
        photonView.RPC("CheckReDoubleInClients", PhotonTargets.Others, true);
    }

    [PunRPC]
    public void CheckReDoubleInClients(bool gotSignal)
    {
        StartCoroutine(CheckForReDouble());
    }

    /// <summary>
    /// Closing the invalid seventh-trump panel aborts the round on this client.
    /// </summary>
    public void Hide7thTriumphInvalidityPanel()
    {
        seventhInvalidityPanel.SetActive(false);
        AbortTheGame();
    }

    
    /// <summary>
    /// The seventh card is index 6 of the human's remaining cards; it is removed, its name becomes
    /// the trump name, and that name is sent to the other client.
    /// </summary>
    public void ShowSeventhCardToUser()
    {
        if (UserInfo.hasSound == 1)
            audioSourceGC.PlayOneShot(seventhCardSound, 1f);
        seventhCardID = playerDown.myRemainingCards[6];
        playerDown.myRemainingCards.RemoveAt(6);
        triumphCardName = CardVariables.CardMapReverse[seventhCardID];
        TrumpNameSendingMethod();
        seventhTriumphPanel.SetActive(true);
        seventhTriumph.sprite = uiController.cardImage[seventhCardID - 1];
    }
     
    /// <summary>
    /// The same as ShowSeventhCardToUser for a bidder that is not the local human, followed
    /// directly by the re-double check.
    /// </summary>
    public void SetSeventhTriumphForBot()
    {
        seventhCardID = allPlayers[highestBidderID-1].myRemainingCards[6];
        allPlayers[highestBidderID - 1].myRemainingCards.RemoveAt(6);
        triumphCardName = CardVariables.CardMapReverse[seventhCardID];
        seventhTriumph.sprite = uiController.cardImage[seventhCardID - 1];
        TrumpNameSendingMethod();
        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[highestBidderID] + " is setting 7th card as trump"));
        StartCoroutine(CheckForReDouble());
    }

    /// <summary>
    /// Gives each seat of the team that did not bid one challenge window of maxSecondsToChallenge.
    /// Against an Up/Down bidder that is Left then Right; otherwise it is the local human then Up.
    /// Only the local human's timeout sends an automatic refusal. After both windows it moves on
    /// through AfterSettingDouble.
    /// </summary>
    public IEnumerator CheckForDouble()
    {
        Debug.Log("Checking For Double");
        if (highestBidderID == CardVariables.playerDOWN || highestBidderID == CardVariables.playerUP)
        {
            playerLeft.myStatus.SetActive(true);
            playerLeft.myStatusText.text = "Thinking...";
            playerLeft.SetDouble();
            HaltForSeconds(maxSecondsToChallenge, playerLeft.playerID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[playerLeft.playerID - 1].timerImageObject.SetActive(false);
            playerLeft.myStatus.SetActive(false);

            playerRight.myStatus.SetActive(true);
            playerRight.myStatusText.text = "Thinking...";
            playerRight.SetDouble();
            HaltForSeconds(maxSecondsToChallenge, playerRight.playerID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[playerRight.playerID - 1].timerImageObject.SetActive(false);
            playerRight.myStatus.SetActive(false);
        }
        else
        {
            playerDown.SetDouble();
            HaltForSeconds(maxSecondsToChallenge, playerDown.playerID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[playerDown.playerID - 1].timerImageObject.SetActive(false);
            if(!stopCounting)
            {
                HideDoublePanel();
            }

            playerUp.myStatus.SetActive(true);
            playerUp.myStatusText.text = "Thinking...";
            playerUp.SetDouble();
            HaltForSeconds(maxSecondsToChallenge, playerUp.playerID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[playerUp.playerID - 1].timerImageObject.SetActive(false);
            playerUp.myStatus.SetActive(false);
        }
        AfterSettingDouble();
    }

    /// <summary>
    /// Only a doubled bid gives the bidder a re-double window. A timeout sends a refusal through
    /// HideReDoublePanel. Without a double, the flow goes straight on to AfterSettingReDouble.
    /// </summary>
    public IEnumerator CheckForReDouble()
    {
        Debug.Log("Checking for Re-Double");
        if (isDoubleCalled)
        {
            if (allPlayers[highestBidderID - 1].isBot)
            {
                allPlayers[highestBidderID - 1].myStatus.SetActive(true);
                allPlayers[highestBidderID - 1].myStatusText.text = "Thinking...";
            }
            allPlayers[highestBidderID-1].SetReDouble();
            HaltForSeconds(maxSecondsToChallenge, highestBidderID);
            yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);
            allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.SetActive(false);
            if (allPlayers[highestBidderID - 1].isBot)
            {
                allPlayers[highestBidderID - 1].myStatus.SetActive(false);
            }
            if (!stopCounting)
            {
                HideReDoublePanel();
            }
        }
        Debug.Log("After checking Re-Double...");
        AfterSettingReDouble();
    }

    /// <summary>
    /// In seventh-card mode the trump is rejected when the bidder holds no trump with points, which
    /// shows panel 7 and aborts. The full-hand checks then run, and only a valid deal offers
    /// single-hand play to every seat.
    /// </summary>
    public void CheckForSingleHand()
    {
        if(is7thCardTriumph && !IsSeventhTriumphValid())
        {
            seventhInvalidTriumph.sprite = uiController.cardImage[seventhCardID - 1];
            string seventhinvmsg = "This was ";
            if (highestBidderID == CardVariables.playerDOWN)
            {
                seventhinvmsg += "YOUR seventh card. You have no cards of seventh trump with point in Hand. Please abort the round.";
            }
            else
            {
                seventhinvmsg += CardVariables.playerName[highestBidderID] + "'s seventh card. " + CardVariables.playerName[highestBidderID] + " has no cards of seventh trump with point in Hand. Please abort the round.";
            }
            seventhTriumphInvalidityMsg.text = seventhinvmsg;
            StartCoroutine(StartNewRoundCounter(7));
            return;
        }
        bool areSingle = IsTheGameValid();
        if (areSingle)
        {
            for (int i = 0; i < 4; i++)
            {
                allPlayers[i].WillPlaySingleHand();
            }
            StartCoroutine(AfterCheckingSingle());
        }
    }

    /// <summary>
    /// Gives the single-hand offers one shared window, then closes the offer panel and starts the
    /// first hand.
    /// </summary>
    IEnumerator AfterCheckingSingle()
    {
        HaltForSeconds(maxSecondsToChallenge);
        yield return new WaitUntil(() => countDownFlag == false || stopCounting == true);

        singlePlayPrefab.SetActive(false);
        StartRound();
    }

    /// <summary>
    /// Records playedCard in the slot of seat batonHolder and passes batonHolder to the next seat,
    /// wrapping 4 to 1.
    /// </summary>
    public void MoveToNextPlayer(int currentBatonHolder, int playedCard)
    {
        previousPlayedCard = playedCard;
        PreviousHandCards[batonHolder - 1] = playedCard;
        batonHolder = (batonHolder == 4 ? 1 : batonHolder + 1);
    }

    /// <summary>
    /// Picks the hand winner from the four slots in PreviousHandCards. The lead card's seat wins
    /// unless a higher card of the led suit or a trump that counts beats it. Among trumps the
    /// highest card ID wins, and the result lands in winnerOfLastHand as a seat ID.
    /// </summary>
    public void DecideWinnerOfHand()
    {
        //CheckFirstCard
        string firstPlayedCardName = CardVariables.CardMapReverse[firstPlayedCard];
        int winnerOfHand = PreviousHandCards.IndexOf(firstPlayedCard);
        bool triumphJustRevealed = false;
        int highestTriumphID = -1;
        Debug.Log("First Card = " + firstPlayedCardName + ", First Card Holder = " + winnerOfHand);
        if (isTriumphCardShown)
        {
            // A trump lead means every trump in the hand counts, so the whole hand is scanned
            // below.
            if(firstPlayedCardName[0] == triumphCardName[0])
            {
                trumpRevealedInThisHand = false;
            }
            if (!trumpRevealedInThisHand)
            {
                for (int i = 0; i < PreviousHandCards.Count; i++)
                {
                    string playedCardName = CardVariables.CardMapReverse[PreviousHandCards[i]];
                    if (playedCardName[0] == triumphCardName[0])
                    {
                        if (PreviousHandCards[i] > highestTriumphID)
                        {
                            highestTriumphID = PreviousHandCards[i];
                            winnerOfHand = i;
                            triumphJustRevealed = true;
                            Debug.Log("highestTriumphID = " + highestTriumphID);
                        }
                    }
                }
            }
            else
            {
                // Trump was revealed during this hand, so only cards from the revealer onward
                // count. The scan walks from whoSawTriumphFirst up to, but not including, the
                // leader. For example, with leader 2 and revealer 4, seats 4 and 1 are checked.
                // The loop leaves whoSawTriumphFirst equal to the leader.
                while (whoSawTriumphFirst != winnerOfLastHand)
                {
                    string playedCardName = CardVariables.CardMapReverse[PreviousHandCards[whoSawTriumphFirst-1]];
                    if (playedCardName[0] == triumphCardName[0])
                    {
                        if (PreviousHandCards[whoSawTriumphFirst-1] > highestTriumphID)
                        {
                            highestTriumphID = PreviousHandCards[whoSawTriumphFirst-1];
                            winnerOfHand = whoSawTriumphFirst-1;
                            triumphJustRevealed = true;
                        }
                    }
                    whoSawTriumphFirst = (whoSawTriumphFirst != 4 ? whoSawTriumphFirst + 1 : 1);
                }
                trumpRevealedInThisHand = false;
            }
        }

        // No trump won, so the highest ID of the led suit takes the hand.
        if (!triumphJustRevealed)
        {
            for (int i = 0; i < PreviousHandCards.Count; i++)
            {
                if (PreviousHandCards[i] != firstPlayedCard)
                {
                    string playedCardName = CardVariables.CardMapReverse[PreviousHandCards[i]];
                    if (playedCardName[0] == firstPlayedCardName[0] && PreviousHandCards[i] > PreviousHandCards[winnerOfHand])
                    {
                        winnerOfHand = i;
                    }
                }
            }
        }
        Debug.Log("Winner for Round = " + globalRoundCounter + " is Player : " + (winnerOfHand + 1));
        winnerOfLastHand = winnerOfHand + 1;
    }

    /// <summary>
    /// Scores a normal round for the bidding team. Reaching highestBid gains 1 status, or 2 when
    /// doubled and 4 when re-doubled, with 1 extra for all 28 points without a double. Falling
    /// short loses the same 1, 2 or 4. For example, status 4 plus a doubled win gives 6 and ends
    /// the game.
    /// </summary>
    public void DecideWinnerOfRound()
    {
        // A round in which trump was never revealed is not scored and goes to the abort countdown.
        if (!isTriumphCardShown)
        {
            cards29 = PreviousRoundCards;
            ShowInvalidityMessage("No One Revealed The Trump. Won Or Lost, Please Abort The Round.");
            return;
        }
       
        Debug.Log("Deciding Winner OF Round");
        
        if (highestBidderID == CardVariables.playerUP || highestBidderID == CardVariables.playerDOWN)
        {
            if (upDownTeamPoint >= highestBid)
            {
                Debug.Log("Up-Down Team Wins the round #" + gameCounter);
                
                //Status
                if (isDoubleCalled && !isReDoubleCalled)
                {
                    upDownTeamStatus += 2;
                }
                else if (isDoubleCalled && isReDoubleCalled)
                {
                    upDownTeamStatus += 4;
                }
                else
                {
                    upDownTeamStatus++;
                }
                if(upDownTeamPoint == 28 && !isDoubleCalled)
                {
                    upDownTeamStatus++;
                }
                Debug.Log("Up-Down Team Current Status = " + upDownTeamStatus);

                if (upDownTeamStatus >= 6)
                {
                    gameOver = true;
                    winnerOfGame = highestBidderID;
                }
                ShowRoundResult(true);
            }
            else
            {
                Debug.Log("Up-Down Team looses the round #" + gameCounter);
                //Status
                if (isDoubleCalled && !isReDoubleCalled)
                {
                    upDownTeamStatus -= 2;
                }
                else if (isDoubleCalled && isReDoubleCalled)
                {
                    upDownTeamStatus -= 4;
                }
                else
                {
                    upDownTeamStatus--;
                }
                Debug.Log("Up-Down Team Current Status = " + upDownTeamStatus);

                if (upDownTeamStatus <= -6)
                {
                    gameOver = true;
                    // A losing bidder hands the game to the seat before it, which is always on the
                    // other team; for example, bidder 1 gives 4.
                    winnerOfGame = highestBidderID == 1 ? 4 : highestBidderID - 1;
                }
                ShowRoundResult(false);
            }
            uiController.ShowScoreUpDown(upDownTeamStatus);
        }
        else
        {
            if (leftRightTeamPoint >= highestBid)
            {
                Debug.Log("Left-Right Team Wins the round #" + gameCounter);
                
                //Status
                if (isDoubleCalled && !isReDoubleCalled)
                {
                    leftRightTeamStatus += 2;
                }
                else if (isDoubleCalled && isReDoubleCalled)
                {
                    leftRightTeamStatus += 4;
                }
                else
                {
                    leftRightTeamStatus++;
                }
                if(leftRightTeamPoint == 28 && !isDoubleCalled)
                {
                    leftRightTeamStatus++;
                }
                Debug.Log("Left-Right Team Current Status = " + leftRightTeamStatus);

                if (leftRightTeamStatus >= 6)
                {
                    gameOver = true;
                    winnerOfGame = highestBidderID;
                }
                ShowRoundResult(true);
            }
            else
            {
                Debug.Log("Left-Right Team looses the round #" + gameCounter);
                //Status
                if (isDoubleCalled && !isReDoubleCalled)
                {
                    leftRightTeamStatus -= 2;
                }
                else if (isDoubleCalled && isReDoubleCalled)
                {
                    leftRightTeamStatus -= 4;
                }
                else
                {
                    leftRightTeamStatus--;
                }
                Debug.Log("Left-Right Team Current Status = " + leftRightTeamStatus);
                
                if (leftRightTeamStatus <= -6)
                {
                    gameOver = true;
                    winnerOfGame = highestBidderID == 1 ? 4 : highestBidderID - 1;
                }
                ShowRoundResult(false);
            }
            uiController.ShowScoreLeftRight(leftRightTeamStatus);
        }
    }

    /// <summary>
    /// Makes the room invisible, then shows the result and pays coins: 100 for a win and 50 for a
    /// draw, with nothing for a loss. A game over is decided by comparing the team statuses and
    /// ends with leaving the room. A disconnect win pays full-game XP and coins, and the remaining
    /// case also compares statuses.
    /// </summary>
    private void DecideWinnerOfGame()
    {
        PhotonNetwork.room.visible = false;
        if (gameOver)
        {
            if (upDownTeamStatus > leftRightTeamStatus)
            {
                gameWonPanel.SetActive(true);
                UserInfo.SilverCoin += 100;
                PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
                NativeStorageManager.nativeInstance.SyncSilverCoin();
                nativeManager.IncrementGamePlayData("silver_total_win");
            }
            else if (leftRightTeamStatus > upDownTeamStatus)
            {
                gameLostPanel.SetActive(true);
            }
            else if (leftRightTeamStatus == upDownTeamStatus)
            {
                roundResult.SetActive(true);
                roundResultText.text = "The Game is drawn. The prize will be equally splitted. Thank You.";
                UserInfo.SilverCoin += 50;
                PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
                NativeStorageManager.nativeInstance.SyncSilverCoin();
                backToMainMenuButton.SetActive(true);
            }
            else
            {
                if (winnerOfGame == CardVariables.playerDOWN || winnerOfGame == CardVariables.playerUP)
                {
                    gameWonPanel.SetActive(true);
                    UserInfo.SilverCoin += 100;
                    PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
                    NativeStorageManager.nativeInstance.SyncSilverCoin();
                    nativeManager.IncrementGamePlayData("silver_total_win");
                }
                else
                {
                    gameLostPanel.SetActive(true);
                }
            }
            PhotonNetwork.LeaveRoom();
        }
        else if (wonByPlayerDisconnected == true)
        {
            gameWonPanel.SetActive(true);
            xpController.totalXp += xpController.fullGameWinXp;
            UserInfo.SilverCoin += 100;
            PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
            NativeStorageManager.nativeInstance.SyncSilverCoin();
            nativeManager.IncrementGamePlayData("silver_total_win");
        }
        else
        {
            if (upDownTeamStatus > leftRightTeamStatus)
            {
                gameWonPanel.SetActive(true);
                UserInfo.SilverCoin += 100;
                PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
                NativeStorageManager.nativeInstance.SyncSilverCoin();
                nativeManager.IncrementGamePlayData("silver_total_win");
            }
            else if (leftRightTeamStatus > upDownTeamStatus)
            {
                gameLostPanel.SetActive(true);
            }
            else
            {
                roundResult.SetActive(true);
                roundResultText.text = "The Game is drawn. The prize will be equally splitted. Thank You.";
                UserInfo.SilverCoin += 50;
                PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, UserInfo.SilverCoin);
                NativeStorageManager.nativeInstance.SyncSilverCoin();
                backToMainMenuButton.SetActive(true);
            }
        }
        xpController.UpdateXP();
    }

    /// <summary>
    /// Adds up the point values of the four cards in the current hand.
    /// </summary>
    public void CalculatePointOfHand()
    {
        pointOfCurrentHand = 0;
        for (int i = 0; i < 4; i++)
        {
            int cardID = PreviousHandCards[i];
            pointOfCurrentHand += CardVariables.CardPoint[cardID];
        }
    }

    /// <summary>
    /// Credits the hand's points to the winner's team: Down and Up share one total, Left and Right
    /// the other.
    /// </summary>
    private void UpdateHandPoint()
    {
        if (winnerOfLastHand == CardVariables.playerDOWN || winnerOfLastHand == CardVariables.playerUP)
        {
            upDownTeamPoint += pointOfCurrentHand;
            uiController.SetPointTextOfUpDown(upDownTeamPoint);
        }
        else
        {
            leftRightTeamPoint += pointOfCurrentHand;
            uiController.SetPointTextOfLeftRight(leftRightTeamPoint);
        }
    }

    /// <summary>
    /// Slides each played card to the given local x and z over 1.5 seconds with iTween, playing the
    /// sweep sound once per card. DestroyCards waits the same 1.5 seconds, so each card is removed
    /// as its slide ends.
    /// </summary>
    private void CleanTheBoard(float moveToX, float moveToZ)
    {
        foreach(Transform c in playedCardsParent)
        {
            iTween.MoveTo(c.gameObject, iTween.Hash("x", moveToX, "z", moveToZ, "islocal", true, "time", 1.5f));
            if (UserInfo.hasSound == 1)
                audioSourceGC.PlayOneShot(cleanBoardSound, 1f);
            StartCoroutine(DestroyCards(c.gameObject));
        }
    }

    public IEnumerator DestroyCards(GameObject go)
    {
        yield return new WaitForSeconds(1.5f);
        Destroy(go);
    }

    /// <summary>
    /// Seat IDs run from 1 to allPlayers.Count; the RPC receivers drop values outside that range
    /// before using them as indices.
    /// </summary>
    private bool IsValidPlayerId(int id)
    {
        return id >= 1 && id <= allPlayers.Count;
    }

    /// <summary>
    /// Zeroes every element in place and keeps Count, so seat-indexed writes still fit.
    /// </summary>
    private void ArrayInit(ref List<int> lst)
    {
        for (int i = 0; i < lst.Count; i++)
        {
            lst[i] = 0;
        }
    }

    /// <summary>
    /// Hides the trump indicators and, unless the game is over, shows the round message, plays the
    /// sound and awards XP. The bidder's win pays the human if the bidder sat Down and the partner
    /// bonus if Up. A loss by a Left or Right bidder pays the human as defender. Panel 3 then
    /// starts the next round; a finished game goes to DecideWinnerOfGame.
    /// </summary>
    private void ShowRoundResult(bool highestBidderWon)
    {
        triumphButton.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            triumphDummyCards[i].SetActive(false);
        }
        if (!gameOver)
        {
            string winMessage = string.Empty;
            if (highestBidderID == CardVariables.playerDOWN)
            {
                winMessage = "You";
            }
            else
            {
                winMessage = CardVariables.playerName[highestBidderID];
            }
            if (highestBidderWon)
            {
                if (UserInfo.hasSound == 1)
                    audioSourceGC.PlayOneShot(winningApplause, 1f);

                if(highestBidderID == CardVariables.playerDOWN)
                {
                    xpController.totalXp += xpController.perRoundWinXp;
                    xpController.AnimatingXpTextPrefab(xpController.perRoundWinXp);
                }
                else if(highestBidderID == CardVariables.playerUP)
                {
                    xpController.totalXp += xpController.perRoundWinPartnerXp;
                    xpController.AnimatingXpTextPrefab(xpController.perRoundWinPartnerXp);
                }
                roundResultText.text = winMessage + " won the round";
            }
            else
            {
                if (UserInfo.hasSound == 1)
                    audioSourceGC.PlayOneShot(loseSound, 1f);
                if (highestBidderID == CardVariables.playerLEFT || highestBidderID == CardVariables.playerRIGHT)
                {
                    xpController.totalXp += xpController.perRoundWinXp;
                    xpController.AnimatingXpTextPrefab(xpController.perRoundWinXp);
                }
                roundResultText.text = winMessage + " lost the round";
            }
            StartCoroutine(StartNewRoundCounter(3));
        }
        else
        {
            DecideWinnerOfGame();
        }
    }

    /// <summary>
    /// Closing the result panel starts the next round here and on the other client. After the game
    /// is over it instead deletes the saved status and baton keys and shows the final panel.
    /// </summary>
    public void DestroyRoundResult()
    {
        roundResult.SetActive(false);

        if (!gameOver)
        {
            photonView.RPC("HideRoundResult", PhotonTargets.Others, String.Empty);
            clientsAreReady = false;
            StartCoroutine(ResetGame());
        }
        else
        {
            //Destroy Saved Game as game was over.
            PlayerPrefs.DeleteKey(NativeStorageManager.UpDownTeamStatus);
            PlayerPrefs.DeleteKey(NativeStorageManager.LeftRightTeamStatus);
            PlayerPrefs.DeleteKey(NativeStorageManager.BatonHolder);
            if (winnerOfGame == CardVariables.playerDOWN || winnerOfGame == CardVariables.playerUP)
            {
                xpController.totalXp += xpController.fullGameWinXp;
                gameWonPanel.SetActive(true);
            }
            else
            {
                gameLostPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Receives the result-panel close from the other client and starts the next round the same
    /// way; the string argument is not read.
    /// </summary>
    [PunRPC]
    public void HideRoundResult(string a)
    {
        roundResult.SetActive(false);
        clientsAreReady = false;
        StartCoroutine(ResetGame());
    }

    public void GoToMainMenu()
    {
        gameWonPanel.SetActive(false);
        gameLostPanel.SetActive(false);
        backToMainMenuButton.SetActive(false);
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
            SceneManager.LoadScene("User Home");
            
        }
        else
        {
            SceneManager.LoadScene("User Home");
        }
    }

    /// <summary>
    /// PUN callback: when the other player leaves, the remaining player wins, unless the game was
    /// already decided.
    /// </summary>
    private void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        StartCoroutine(uiController.ShowMessage(otherPlayer.name + " has left the room."));
        wonByPlayerDisconnected = true;
        if (!gameOver)
            DecideWinnerOfGame();
    }

    /// <summary>
    /// PUN callback: turns off automatic scene sync and, unless the game is over, shows the
    /// out-of-room message with the menu button.
    /// </summary>
    private void OnLeftRoom()
    {
        PhotonNetwork.automaticallySyncScene = false;
        if (!gameOver)
        {
            roundResult.SetActive(true);
            roundResultText.text = "You are out of the room!";
            backToMainMenuButton.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the control button with the given text and clears its onClick listeners, then logs the
    /// stored round cards.
    /// </summary>
    private void InstantiateControlButton(string buttonText)
    {
        Debug.Log("Instantiating control button...");
        controlButton.SetActive(true);
        controlButtonText.text = buttonText;
        controlButton.GetComponent<Button>().onClick.RemoveAllListeners();
        Debug.Log("Printing Previous Round Card...");
        string cardsString = "Inside Button = ";
        for (int i = 0; i < PreviousRoundCards.Count; i++)
        {
            cardsString += PreviousRoundCards[i] + ",";
        }
        Debug.Log(cardsString);
    }

    /// <summary>
    /// Toggles the panel showing the last finished hand, read from the four slots before
    /// globalIndex in seat order. For example, after three hands globalIndex is 12, so slots 8 to
    /// 11 map to seats 1 to 4. The last-hand button only appears from the second hand on, so a hand
    /// is always stored.
    /// </summary>
    public void ShowLastHand()
    {
        if(showLastHandPanel.GetActive())
        {
            HideLastHand();
            return;
        }
        showLastHandPanel.SetActive(true);
        lastHandStatus.text = CardVariables.playerName[winnerOfLastHand] + " won this hand";
        int cardID = 0;

        cardID = PreviousRoundCards[globalIndex - 4];
        Debug.Log("Down played " + cardID);
        allPlayers[0].lastPlayedCard.sprite = uiController.cardImage[cardID - 1];
        cardID = PreviousRoundCards[globalIndex - 3];
        allPlayers[1].lastPlayedCard.sprite = uiController.cardImage[cardID - 1];
        cardID = PreviousRoundCards[globalIndex - 2];
        allPlayers[2].lastPlayedCard.sprite = uiController.cardImage[cardID - 1];
        cardID = PreviousRoundCards[globalIndex - 1];
        allPlayers[3].lastPlayedCard.sprite = uiController.cardImage[cardID - 1];
    }

    public void HideLastHand()
    {
        showLastHandPanel.SetActive(false);
    }

    /// <summary>
    /// Reads the saved status and baton values; PlayerPrefs.GetInt returns 0 for a missing key, so
    /// a missing save restores zero scores and baton 0.
    /// </summary>
    public void LoadSavedGame()
    {
        upDownTeamStatus = PlayerPrefs.GetInt(NativeStorageManager.UpDownTeamStatus);
        leftRightTeamStatus = PlayerPrefs.GetInt(NativeStorageManager.LeftRightTeamStatus);
        batonHolder = PlayerPrefs.GetInt(NativeStorageManager.BatonHolder);

        uiController.ShowScoreUpDown(upDownTeamStatus);
        uiController.ShowScoreLeftRight(leftRightTeamStatus);
        InstantiateControlButton("New Deal");
    }

    /// <summary>
    /// Refusing the saved game deletes its keys and offers a fresh start.
    /// </summary>
    public void HideLoadSavedGamePanel()
    {
        loadSavedGamePanel.SetActive(false);
        PlayerPrefs.DeleteKey(NativeStorageManager.UpDownTeamStatus);
        PlayerPrefs.DeleteKey(NativeStorageManager.LeftRightTeamStatus);
        PlayerPrefs.DeleteKey(NativeStorageManager.BatonHolder);
        InstantiateControlButton("Start Game");
    }

    /// <summary>
    /// Shows the panel at utilityPanels[whichPanel] with a banner counting down from
    /// secondsToStartRound. The loop runs while the counter is at most that value, so the default 5
    /// takes 6 seconds. Afterwards panel 3 starts the next round with ResetGame on each client, and
    /// any other panel makes the master abort the round.
    /// </summary>
    public IEnumerator StartNewRoundCounter(int whichPanel)
    {
        newRoundStartingCounter = 0;
        utilityPanels[whichPanel].SetActive(true);
        newRoundStartingGO.SetActive(true);
        newRoundStartingGO.GetComponent<Text>().text = "Starting new round in... " + (secondsToStartRound - newRoundStartingCounter).ToString();
        while (newRoundStartingCounter <= secondsToStartRound)
        {
            yield return new WaitForSeconds(1f);
            newRoundStartingCounter++;
            newRoundStartingGO.GetComponent<Text>().text = "Starting new round in... " + (secondsToStartRound - newRoundStartingCounter).ToString();
        }
        utilityPanels[whichPanel].SetActive(false);
        newRoundStartingGO.SetActive(false);
        if (whichPanel != 3)
        {
            if(PhotonNetwork.isMasterClient)
                AbortTheGame();
        }
        else
        {
            clientsAreReady = false;
            StartCoroutine(ResetGame());
        }
    }

    //Count Down Function
    public void HaltForSeconds(int timeInSeconds)
    {
        // A global wait with no seat ring: showCounterOfWhichPlayer -1 keeps Update from touching
        // allPlayers.
        stopCounting = false;
        countDownFlag = true;
        timeLimit = timeInSeconds;
        countDownTime = 0;
        showCounterOfWhichPlayer = -1;
        Debug.Log("Halting the game for all users");
    }

    /// <summary>
    /// Starts a timed wait for one seat and resets its ring to empty; whichPlayer must be 1 to 4,
    /// since it indexes allPlayers directly.
    /// </summary>
    public void HaltForSeconds(int timeInSeconds, int whichPlayer)
    {
        Debug.Log("Starting Count Down for Player " + whichPlayer);
        showCounterOfWhichPlayer = whichPlayer;
        stopCounting = false;
        countDownFlag = true;
        timeLimit = timeInSeconds;
        countDownTime = 0;

        allPlayers[showCounterOfWhichPlayer - 1].timerImageObject.SetActive(true);
        allPlayers[showCounterOfWhichPlayer - 1].timerImage.fillAmount = 0;
    }

    /// <summary>
    /// Leaves the room and shows the inactivity message with the way back to the menu.
    /// </summary>
    public void PleaseKickMeOut()
    {
        PhotonNetwork.LeaveRoom();
        inactivityPanel.SetActive(false);
        roundResult.SetActive(true);
        roundResultText.text = "You were inactive for a long time. You are out of the room.";
        backToMainMenuButton.SetActive(true);
    }

    /// <summary>
    /// Counts elapsed seconds once per second and shows the time left in minutes and seconds; for
    /// example, 1199 seconds left reads "19 m 59 s". It stops once elapsedTimeOfGame exceeds the
    /// limit, which ResetGame then detects.
    /// </summary>
    public IEnumerator DurationCounterOfGame(int gameDurationInMinutes)
    {
        elapsedTimeOfGame = 0;
        int durationInSeconds = gameDurationInMinutes * 60;
        int timeRemaining = 0;
        while (elapsedTimeOfGame <= durationInSeconds)
        {
            timeRemaining = durationInSeconds - elapsedTimeOfGame;
            gameDurationText.text = "Time remaining \n" + timeRemaining / 60 + " m " + (timeRemaining % 60) + " s";
            yield return new WaitForSeconds(1);
            elapsedTimeOfGame++;
        }
    }
}
