/*
 * Runs one table of a four-seat card game in which seats 1 to 4 (Down, Right, Up, Left) form an
 * Up-Down team and a Left-Right team. Each deal moves through dealing, bidding, choosing trump,
 * doubling, an optional single-hand mode, eight hands of play and then scoring. Control moves by
 * callbacks: seat components answer through SendMyCallToNextPlayer and SendMyMoveToNextPlayer, and
 * these restart BiddingMerryGoRound or a play loop. Each pass of a loop either starts one seat's
 * turn or closes a finished hand. Per-seat lists are indexed by seat ID minus one, matching the
 * order of allPlayers. Team status carries across deals and through PlayerPrefs, and a game ends
 * when a team reaches plus or minus six.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Start fetches CardShuffler, CardDistributor, AnimateCards and GameUIController from this same
/// GameObject, and Awake fetches an AudioSource, so all of them must sit beside this component.
/// </summary>
public class GameController : MonoBehaviour {

	public List<GameObject> cardPrefabs;
    /// <summary>
    /// firstPlayedCard is set to the led card just before a hand's winner is decided;
    /// previousPlayedCard is written only by MoveToNextPlayer.
    /// </summary>
    public int firstPlayedCard = 0, previousPlayedCard = 0;
    /// <summary>
    /// highestBid starts every deal at 15, which the bidding code treats as no call yet.
    /// highestBidderID starts at -10, which matches no seat, until a seat makes a call above 15.
    /// </summary>
    public int triumphCardID = 0, highestBid, highestBidderID, theAlphaBidder = 0;
    /// <summary>
    /// batonHolder is the seat that bids first and leads the first hand, and it moves one seat on
    /// each ResetGame. currentBatonHolder is the seat whose bidding turn BiddingMerryGoRound starts
    /// next. The status fields are the game score across deals; the point fields are card points
    /// taken in the current deal.
    /// </summary>
    public int batonHolder = 0, currentBatonHolder = 0, winnerOfLastHand = 0, upDownTeamStatus = 0, leftRightTeamStatus = 0, upDownTeamPoint = 0, leftRightTeamPoint = 0, callCounter = 0, nextBidder;
    /// <summary>
    /// whoSawTriumphFirst is the seat that revealed trump, and DecideWinnerOfHand walks forward
    /// from it. globalMoveCounter counts loop passes within the current hand. globalRoundCounter
    /// counts hands within the deal, and a deal has eight.
    /// </summary>
    public int whoSawTriumphFirst = 0, seventhCardID = 0, humanUserCall, globalMoveCounter = 0, globalRoundCounter = 0;
    /// <summary>
    /// These flags describe only the current deal, and InitialiseGame resets all of them at the
    /// start of each deal.
    /// </summary>
    public bool isSingleHand = false, isDoubleCalled = false, isReDoubleCalled = false, isTriumphCardShown = false, is7thCardTriumph = false, isHumanCalled = false, upDownTeamGotMarriage = false, leftRightTeamGotMarriage = false;
    /// <summary>
    /// trumpRevealedInThisHand marks a reveal made during the hand now in play, so that only cards
    /// played from the revealer onward count as trump; DecideWinnerOfHand clears it.
    /// </summary>
    public bool humanJustSawTriumph = false, triumphJustBeenRevealed = false, trumpRevealedInThisHand = false;
    /// <summary>
    /// whoWantsToPlaySingleHand is the seat playing alone when isSingleHand is set. whoGaveDouble
    /// is the seat whose double image is hidden when the human redoubles.
    /// </summary>
    public int whoWantsToPlaySingleHand = 0, whoGaveDouble = 0;
    public string triumphCardName;
    CardShuffler shuffler;
    CardDistributor distributor;
    AnimateCards cardAnimate;
    GameUIController uiController;

    public PlayerController playerUp;
    public PlayerController playerDown;
    public PlayerController playerLeft;
    public PlayerController playerRight;

    public GameObject controlButton;
    public Text controlButtonText;

    public Transform canvasContainer;
	public GameObject callBoard;
	public Text callStatusText;
	public GameObject triumphSelector;
    public GameObject setDoublePrefab, setReDoublePrefab, singlePlayPrefab;
    public GameObject deckOfCards, roundResult;
    public Text roundResultText;
    public GameObject showGameValidity;
    public Text invalidityText, showWhoWonTheCall, showWhoGaveDouble;
    public Image seventhTriumph, seventhInvalidTriumph;
    public Text seventhTriumphInvalidityMsg;
    public GameObject seventhInvalidityPanel, seventhTriumphPanel;
    public Sprite enabledButtonImage, diabledButtonImage;
    public GameObject showLastHandPanel;
    public Image lastCardDown, lastCardRight, lastCardUp, lastCardLeft;
    public GameObject lastHandButton;
    public GameObject loadSavedGamePanel;
    public Text lastHandStatus;
    public bool gameOver = false;
    public int winnerOfGame = 0;
    public GameObject gameWonPanel, gameLostPanel;
    public Text gameOverText;
    public Image gameOverImage;
    public Sprite winningImage, looserImage;
    public GameObject triumphButton;
    public List<GameObject> triumphDummyCards;
    /// <summary>
    /// Each entry becomes true once that seat has been given a bidding turn, and bidding closes
    /// when all four are true.
    /// </summary>
    public bool[] callStatus = new bool[4];
    /// <summary>
    /// cards29 holds card IDs 1 to 32. PreviousHandCards holds the current hand's four cards by
    /// seat, with 0 for not played yet. PreviousRoundCards collects the deal's played IDs at
    /// globalIndex.
    /// </summary>
    public List<int> cards29 = new List<int>(), UpDownTeamCards = new List<int>(), LeftRightTeamCards = new List<int>()
		, PreviousRoundCards = new List<int>(), PreviousHandCards = new List<int>();
	/// <summary>
	/// Holds 32 flags that InitialiseGame sets to false at the start of every deal.
	/// </summary>
	public List<bool> cardTracker = new List<bool>();
    public List<PlayerController> allPlayers = new List<PlayerController>();
    public List<Coroutine> coRoutines = new List<Coroutine>();

    /// <summary>
    /// This is the seat whose GiveMove the next play-loop pass will start; it moves forward one
    /// seat after each start and wraps from 4 to 1.
    /// </summary>
    private int whichPlayerTurn;
    /// <summary>
    /// This is the next free slot in PreviousRoundCards. After a normal hand, the last four slots
    /// hold the Down, Right, Up and Left cards in that order.
    /// </summary>
    public int globalIndex = 0;
    /// <summary>
    /// Counts the deals started. At 0, InstantiateControlButton wires the button to StartGame;
    /// above 0, it wires it to ResetGame.
    /// </summary>
    private int gameCounter = 0;
    /// <summary>
    /// Holds the point total of the last closed hand, written by CalculatePointOfHand and read by
    /// UpdateHandPoint.
    /// </summary>
    private int pointOfCurrentHand = 0;
    public List<Button> callBoardButtons;
    private AudioSource audioSourceGC;
    public AudioClip cleanBoardSound, showTrumpSound, winningApplause, loseSound, teamMarriageSound, oppoMarriageSound, seventhCardSound;
	/// <summary>
	/// This is the backing value for userCall; writing it directly skips the slider text refresh.
	/// </summary>
	public float _userCall;
	public Slider callSlider;
    /// <summary>
    /// The slider snaps back to this value when it is moved below humanUserCall, and InitialiseGame
    /// sets it to 16 for each deal.
    /// </summary>
    public int validLimitOfCallSlider;
	public Text callButtonText, stayButtonText, callBarText;
	public GameObject callButtonObject, stayButtonObject, raiseButtonObject, confirmButtonObject;
	public Text confirmButtonText;
	public GameObject sliderObject;
    public GameObject particleEffect;
    public Transform effectPosition;
    public GameObject particleEffectWin;
    public Transform winEffectPosition;

    public Transform playedCardsParent;

	/// <summary>
	/// Assigning userCall stores the value and then runs SetSliderUserCall, which updates the
	/// confirm and bar texts or pushes the slider back to its limit.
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

    //-------------------------------------------------------------------
    void Awake()
    {
        // Fetched in Awake so that every sound played from later calls has a source.
        audioSourceGC = GetComponent<AudioSource>();
    }

    //-------------------------------------------------------------------
    void Start()
    {
        //Find All the Players In The Game
        playerUp = GameObject.FindGameObjectWithTag("PlayerUP").GetComponent<PlayerController>();
        // Each seat is found by its scene tag, so each of the four tags must exist exactly once
        // with a PlayerController attached.
        playerDown = GameObject.FindGameObjectWithTag("PlayerDOWN").GetComponent<PlayerController>();
        playerLeft = GameObject.FindGameObjectWithTag("PlayerLEFT").GetComponent<PlayerController>();
        playerRight = GameObject.FindGameObjectWithTag("PlayerRIGHT").GetComponent<PlayerController>();

        //Add All The Player To A List
        allPlayers.Add(playerDown);
        // The list order Down, Right, Up, Left matches the seat IDs 1 to 4 assigned just below, so
        // allPlayers[id - 1] is the seat with that ID throughout this class.
        allPlayers.Add(playerRight);
        allPlayers.Add(playerUp);
        allPlayers.Add(playerLeft);

        //Assign The PlayerID To Player Name
        CardVariables.playerDOWN = 1;
        // Seat IDs run clockwise from the human, so "next seat" is always id + 1 with a wrap from
        // 4 to 1.
        CardVariables.playerRIGHT = 2;
        CardVariables.playerUP = 3;
        CardVariables.playerLEFT = 4;
        // playerName is indexed directly by seat ID, so slots 1 to 4 are filled and slot 0 is not
        // used.
        CardVariables.playerName[1] = "YOU";
        CardVariables.playerName[2] = "RIGHT";
        CardVariables.playerName[3] = "UP";
        CardVariables.playerName[4] = "LEFT";

        //Initialize All The Variables
        gameCounter = 0;
        upDownTeamStatus = 0;
        leftRightTeamStatus = 0;

        //Initialise overall 29 Cards
        for (int i = 1; i <= 32; i++)
        {
            // This fills card IDs 1 to 32 despite the list's name. IDs start at 1, which is why
            // every sprite lookup uses cardImage[id - 1].
            cards29.Add(i);
        }

        //Initialise PreviousHand cardID[]
        for (int i = 0; i < 4; i++)
        {
            // One slot per seat, with 0 standing for "no card played yet".
            PreviousHandCards.Add(0);
        }

        //Initialise All The Cards Of The Round
        for (int i = 0; i < 32; i++)
        {
            // Pre-sizing to 32 lets the play loops write by index with globalIndex instead of
            // appending.
            PreviousRoundCards.Add(0);
        }

        //Initialise CardTracker Array
        for (int i = 0; i < 32; i++)
        {
            cardTracker.Add(false);
        }

        //Initialize the Scripts
        shuffler = GetComponent<CardShuffler>();
        // These sibling components hold the shuffling, dealing, animation and UI logic that the
        // deal flow calls into.
        distributor = GetComponent<CardDistributor>();
        cardAnimate = GetComponent<AnimateCards>();
        uiController = GetComponent<GameUIController>();

        //Treat Player1 As First Baton Holder
        batonHolder = CardVariables.playerDOWN;

        // This class always runs with the UI controller in offline mode.
        uiController.isOfflineMode = true;

        // The saved status key decides between resuming and a fresh start. LoadSavedGame then
        // shows New Deal, which still runs StartGame because gameCounter is still 0.
        if (PlayerPrefs.HasKey(NativeStorageManager.UpDownTeamStatus))
        {
            StartCoroutine(uiController.ShowMessage("Welcome Back! Press New Deal To Resume Game!"));
            LoadSavedGame();
        }
        else
        {
            //Instantiate Control Button As Start Button
            InstantiateControlButton("Start Game");
            StartCoroutine(uiController.ShowMessage("Welcome! Press Start To Play The Game!"));
        }


    }

    //-------------------------------------------------------------------
    public void InitialiseGame()
    {
        // Resets per-deal flags, counters, bids, team points and UI controls. It leaves team
        // status, batonHolder and gameCounter untouched, so scores carry across deals.
        Debug.Log("Initialising Game");
        deckOfCards.SetActive(true);
        triumphButton.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            triumphDummyCards[i].SetActive(false);
        }
        for (int i = 0; i < callBoardButtons.Count; i++)
        {
            callBoardButtons[i].GetComponent<Button>().enabled = true;
            callBoardButtons[i].GetComponent<Image>().sprite = enabledButtonImage;
        }
        sliderObject.SetActive(true);
        callButtonObject.SetActive(true);
        confirmButtonObject.SetActive(true);
        stayButtonObject.SetActive(false);
        raiseButtonObject.SetActive(false);
        // 16 is the lowest real call, so the call button, stay button and slider all start there.
        callButtonText.text = "16";
        stayButtonText.text = "16";
        callSlider.GetComponent<Slider>().value = 16;
        isSingleHand = false;
        isDoubleCalled = false;
        isReDoubleCalled = false;
        isTriumphCardShown = false;
        is7thCardTriumph = false;
        isHumanCalled = false;
        upDownTeamGotMarriage = false;
        leftRightTeamGotMarriage = false;
        humanJustSawTriumph = false;
        triumphJustBeenRevealed = false;
        trumpRevealedInThisHand = false;
        globalRoundCounter = 0;
        globalIndex = 0;
        callCounter = 0;
        // A highest bid of 15 means nobody has called yet; BiddingMerryGoRound aborts the deal if
        // it is still 15 after all four seats have had a turn.
        highestBid = 15;
        highestBidderID = -10;
        validLimitOfCallSlider = 16;
        lastHandButton.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            callStatus[i] = false;
        }
        upDownTeamPoint = 0;
        leftRightTeamPoint = 0;
        UpDownTeamCards.Clear();
        LeftRightTeamCards.Clear();

        // The four slots are zeroed in place rather than cleared, so writing by seat index stays
        // valid.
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

    //-------------------------------------------------------------------
    private void StartGame()
    {
        // This handles the first deal of a session, triggered by the control button while
        // gameCounter is 0.
        controlButton.SetActive(false);
        // Raising gameCounter to 1 makes every later control button call ResetGame instead of
        // StartGame.
        gameCounter++;
        InitialiseGame();

        // The baton holder bids first, and nextBidder is the seat after it; for example, a baton
        // holder of 4 gives a nextBidder of 1.
        currentBatonHolder = batonHolder;
        theAlphaBidder = batonHolder;
        nextBidder = (batonHolder != 4) ? (batonHolder + 1) : 1;

        uiController.SetBiddingText(0, 0);
        uiController.SetPointTextOfUpDown(0);
        uiController.SetPointTextOfLeftRight(0);

        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].InitialiseRemainingCards();
        }

        // The first hand is shuffled and distributed from the baton holder before
        // AssignCardsToPlayers lets each seat pick up its cards.
        cards29 = shuffler.ShuffleCardFirstRound(cards29);
        distributor.DistributeFirstHand(batonHolder);

        AssignCardsToPlayers();

        Debug.Log("Starting Player Bidding");

        Debug.Log("This is round = " + gameCounter);
        // DealCard is passed false for the first hand; the second-hand deal later passes true.
        StartCoroutine(cardAnimate.DealCard(batonHolder, false));
    }

    //-------------------------------------------------------------------
    private void ResetGame()
    {
        // This starts each later deal. It differs from StartGame by rotating the baton holder one
        // seat before dealing.
        gameCounter++;

        //Disable The Control Button
        controlButton.SetActive(false);

        //Initialize All The Variables
        Debug.Log("This is round = " + gameCounter);
        uiController.SetBiddingText(0, 0);
        uiController.SetPointTextOfUpDown(0);
        uiController.SetPointTextOfLeftRight(0);

        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].InitialiseRemainingCards();
        }

        // Here the shuffle runs before InitialiseGame, the reverse of the order in StartGame.
        cards29 = shuffler.ShuffleCardFirstRound(cards29);
        InitialiseGame();

        // The baton moves one seat per deal, so 2 becomes 3 and 4 wraps to 1.
        batonHolder = (batonHolder != 4) ? (batonHolder + 1) : 1;
        currentBatonHolder = batonHolder;
        theAlphaBidder = batonHolder;
        nextBidder = (batonHolder != 4) ? (batonHolder + 1) : 1;

        //Distribute First Hand From Our 29 Sorted Cards
        distributor.DistributeFirstHand(batonHolder);

        AssignCardsToPlayers();

        StartCoroutine(cardAnimate.DealCard(batonHolder, false));
        Debug.Log("Starting Player Bidding");
    }

    //-------------------------------------------------------------------
    //Let The Player In The Game
    private void AssignCardsToPlayers()
    {
        // Must run after each distribution so that every seat refreshes its cards from the
        // distributor.
        playerDown.InitialisePlayer();
        playerRight.InitialisePlayer();
        playerUp.InitialisePlayer();
        playerLeft.InitialisePlayer();
    }

    //-------------------------------------------------------------------
    public bool IsTheFirstHandValid()
    {
        // First, the baton holder's first four cards are summed; a total of zero points shows the
        // abort message and returns false.
        int cardPoint = 0;
        for (int i = 0; i < 4; i++)
        {
            cardPoint += CardVariables.CardPoint[allPlayers[batonHolder - 1].myCards[i]];
        }

        if (cardPoint > 0)
        {
            // When the baton holder has points, the human's first four cards are summed as well,
            // and a total of exactly 12 is reported as four jacks.
            cardPoint = 0;
            //If Player 1 (You) Have 4 Jacks In His First Hand. That's Crazy. Abort The Game.
            for (int i = 0; i < 4; i++)
            {
                cardPoint += CardVariables.CardPoint[playerDown.myCards[i]];
            }

            if (cardPoint == 12)
            {
                string message = string.Empty;
                message += "Congratulation! You have 4 Jacks. But other Players are jealous. Please abort the round.";
                ShowInvalidityMessage(message);
                return false;
            }
            Debug.Log("First Hand is valid. Game Can be continued.");
            return true;
        }
        else
        {
            Debug.Log("No point in first hand. Game Abort, i repeat : Game abort");
            string message = string.Empty;
            if (batonHolder == CardVariables.playerDOWN)
            {
                message += "You";
            }
            else
            {
                message += CardVariables.playerName[batonHolder];
            }

            message += " do not have any points in first hand. The round should be aborted!!";
            ShowInvalidityMessage(message);
            return false;
        }
    }

    //-------------------------------------------------------------------
    public bool IsTheGameValid()
    {
        // Each seat's eight cards are summed, and the scan stops at the first seat with zero
        // points and records that seat's ID.
        int cardPoint = 0, playerID = 0;
        for (int i = 0; i < 4; i++)
        {
            cardPoint = 0;
            for (int j = 0; j < 8; j++)
            {
                cardPoint += CardVariables.CardPoint[allPlayers[i].myCards[j]];
            }
            if (cardPoint == 0)
            {
                playerID = (i + 1);
                break;
            }
        }


        // If the scan broke, cardPoint is 0 here; if it did not, cardPoint holds the last seat's
        // nonzero total, so this test matches only a zero-point seat.
        if (cardPoint == 0)
        {
            string message = string.Empty;

            if (playerID == playerDown.playerID)
            {
                message += "You have";
            }
            else
            {
                message += (CardVariables.playerName[playerID] + " has");
            }

            message += " no points in full hand. The round should be aborted!!";

            ShowInvalidityMessage(message);

            return false;
        }
        else
        {
            int cardCounter = 0;
            for (int i = 0; i < 4; i++)
            {
                cardCounter = 0;
                for (int j = 0; j < 8; j++)
                {
                    int c = allPlayers[i].myCards[j];
                    // The code counts card IDs divisible by 8 (8, 16, 24, 32) as jacks, and four
                    // of them in one hand fails the deal.
                    if (c % 8 == 0)
                        cardCounter++;
                }

                if (cardCounter == 4)
                {
                    string message = string.Empty;

                    playerID = (i + 1);

                    if (playerID == playerDown.playerID)
                    {
                        message += "You have";
                    }
                    else
                    {
                        message += (CardVariables.playerName[playerID] + " has");
                    }

                    message += " 4 Jacks in Hand. The round should be aborted!!";

                    ShowInvalidityMessage(message);

                    return false;
                }
            }
        }


        return true;
    }

    //-------------------------------------------------------------------
    public bool IsSeventhTriumphValid()
    {
        // Sums the points of the bidder's remaining cards whose name starts with the same
        // character as triumphCardName. The seventh card was removed by RemoveAt(6), so it counts
        // only after InsertSeventhCard has put it back.
        int cardPoint = 0;
        int remainingCardCount = allPlayers[highestBidderID-1].myRemainingCards.Count;

        for (int i = 0; i < remainingCardCount; i++)
        {
            int cardID = allPlayers[highestBidderID - 1].myRemainingCards[i];
            string cardName = CardVariables.CardMapReverse[cardID];
            if (cardName[0] == triumphCardName[0])
            {
                cardPoint += CardVariables.CardPoint[cardID];
            }
        }

        if (cardPoint > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //-------------------------------------------------------------------
    //Abort The Game
    //Output Should Be New Deal
    public void AbortTheGame()
    {
        // Tears down the current deal and offers New Deal. It can be reached when no one bids,
        // when a deal fails validity, or from the seventh-card invalidity panel.
        Debug.Log("Clear Everything, Then you have my permission to abort the game.");

        showGameValidity.SetActive(false);

        for (int i = 0; i < 4; i++)
        {
            // Each seat clears its own cards, and bot seats also hide their status labels.
            allPlayers[i].ClearCards();
            if (allPlayers[i].isBot)
            {
                allPlayers[i].myStatus.SetActive(false);
            }
        }

        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].myRemainingCards.Clear();
        }

        // The human's card objects are found by a tag equal to the card name and destroyed;
        // TryGetValue skips any ID that has no name in the map.
        for (int i = 0; i < playerDown.myCards.Count; i++)
        {
            string cardName = string.Empty;
            if (CardVariables.CardMapReverse.TryGetValue(playerDown.myCards[i], out cardName))
            {
                GameObject cardObj = GameObject.FindGameObjectWithTag(cardName);
                if (cardObj != null)
                {
                    Destroy(cardObj);
                }
            }
        }

        // Cards already on the table from the current hand are removed in the same way.
        for (int i = 0; i < 4; i++)
        {
            string cardName = string.Empty;
            if (CardVariables.CardMapReverse.TryGetValue(PreviousHandCards[i], out cardName))
            {
                GameObject cardObj = GameObject.FindGameObjectWithTag(cardName);
                if (cardObj != null)
                {
                    Destroy(cardObj);
                }
            }
        }

        cardAnimate.sortedCardObject.Clear();

        // After this assignment both fields refer to the same list object until one of them is
        // reassigned, so writes through PreviousRoundCards also change cards29.
        PreviousRoundCards = cards29;

        // Once a deal has started, gameCounter is above 0, so this button leads to ResetGame and a
        // rotated baton holder.
        InstantiateControlButton("New Deal");
    }

    //-------------------------------------------------------------------
    public void ShowInvalidityMessage(string message)
    {
        // The deck is hidden and the invalidity panel shows the message; this method does not
        // abort anything by itself.
        deckOfCards.SetActive(false);
        showGameValidity.SetActive(true);
        invalidityText.text = message;
    }

    //-------------------------------------------------------------------
    public IEnumerator BiddingMerryGoRound()
    {
        // Each pass either closes bidding or starts one seat's GiveCall. The seat answers through
        // SendMyCallToNextPlayer, which starts a new pass or passes the turn directly.
        callCounter++;
        Debug.Log("Call Counter = " + callCounter);

        // Bidding closes once all four seats have been marked as having had a turn.
        if (allPlayerCalled())
        {
            // A highest bid still at 15 means every seat passed, so the deal is aborted.
            if (highestBid == 15)
            {
                Debug.Log("No Player took the call");
                AbortTheGame();
                yield break;
            }
            else
            {
                uiController.SetBiddingText(highestBidderID, highestBid);
                // The three bot status labels are hidden, and the winning bidder's seat then
                // chooses trump.
                playerUp.myStatus.SetActive(false);
                playerLeft.myStatus.SetActive(false);
                playerRight.myStatus.SetActive(false);

                allPlayers[highestBidderID - 1].SelectTriumph();
                Debug.Log("Highest Bid = " + highestBid + ", Highest Bidder = " + highestBidderID);

                yield break;
            }

        }
        else
        {
            // The seat whose turn it is gets its callStatus flag set before its GiveCall starts,
            // so allPlayerCalled sees it on the next pass.
            if (currentBatonHolder == playerDown.playerID)
            {
                callStatus[0] = true;
                StartCoroutine(playerDown.GiveCall());
                Debug.Log("Player Down : " + playerDown.playerID);
            }
            else if (currentBatonHolder == playerRight.playerID)
            {
                callStatus[1] = true;
                StartCoroutine(playerRight.GiveCall());
            }
            else if (currentBatonHolder == playerUp.playerID)
            {
                callStatus[2] = true;
                StartCoroutine(playerUp.GiveCall());
            }
            else
            {
                callStatus[3] = true;
                StartCoroutine(playerLeft.GiveCall());
            }

            // The coroutine only waits here and then ends; the next step comes from the seat's
            // callback.
            yield return new WaitForSeconds(5);
        }
    }


    //-------------------------------------------------------------------
    //Function To Check Whether All The Players Have Taken Call Chance
    private bool allPlayerCalled()
    {
        // Returns false at the first seat not yet marked, so it returns true only when all four
        // flags are set.
        for (int i = 0; i < 4; i++)
        {
            if (!callStatus[i])
            {
                return false;
            }
        }

        return true;
    }

    //-------------------------------------------------------------------
    //Send Current Call To Next Player<Provided that Next Player Have not called yet>
    public void SendMyCallToNextPlayer(int currentBid, int currentBidder)
    {
        // Clears the human-called flag before moving the bidding on to the next seat.
        isHumanCalled = false;

        // A value above 15 is a real call. The caller takes the nextBidder slot, and the seat held
        // there must answer, so two seats trade calls until one passes. For example, Down calls 16
        // while nextBidder is 2: Right gets the turn and nextBidder becomes 1, so a Right call of
        // 17 sends the turn back to Down.
        if (currentBid > 15)
        {
            Debug.Log("Player " + currentBidder + " Called " + currentBid);

            int next = nextBidder;

            nextBidder = currentBidder;

            callStatus[next - 1] = true;
            StartCoroutine(allPlayers[next - 1].GiveCall());
        }
        else
        {
            // A pass moves the turn to the seat after the passer, skipping seats that are already
            // in the exchange or have already passed.
            Debug.Log("Player " + currentBidder + " passed the call");
            currentBidder = (currentBidder == 4) ? 1 : (currentBidder + 1);
            theAlphaBidder = nextBidder;

            // When the seat after the passer is the held nextBidder, it is skipped if its myCall
            // is nonzero. Otherwise it becomes the current bidder, and nextBidder moves to the
            // seat after it.
            if (currentBidder == nextBidder)
            {
                if (allPlayers[nextBidder - 1].myCall != 0)
                {
                    currentBidder = (currentBidder == 4) ? 1 : (currentBidder + 1);
                }
                else
                {
                    nextBidder = (currentBidder == 4) ? 1 : (currentBidder + 1);
                }
            }
            else if (allPlayers[currentBidder - 1].myCall == 15)
            {
                currentBidder = (currentBidder == 4) ? 1 : (currentBidder + 1);

                if (allPlayers[currentBidder - 1].myCall >= 15) //If Next Bidder Also Passed The Call, Then Current Bidder Should Be Down Again
                    currentBidder = (currentBidder == 4) ? 1 : (currentBidder + 1);
            }

            // The chosen seat becomes the baton for a new pass, and that pass closes bidding
            // instead if all four flags are already set.
            currentBatonHolder = currentBidder;

            Debug.Log("Current Bidder " + currentBatonHolder);
            StartCoroutine(BiddingMerryGoRound());
        }

    }

    //-------------------------------------------------------------------
    public void StartRound()
    {
		// Initialize Our globalMoveCounter to Zero
		globalMoveCounter = 0;

        // This runs once per hand. globalMoveCounter restarts at 0 because each play-loop pass
        // increments it before it checks.
        if (isSingleHand)
        {
            Debug.Log(CardVariables.playerName[whoWantsToPlaySingleHand] + " will play single hand");

            // The partner sits two seats away, so 1 pairs with 3 and 2 with 4; for example, a lone
            // seat of 2 gives a partner of 4.
            int notPlayingPlayerID = (whoWantsToPlaySingleHand <= 2) ? (whoWantsToPlaySingleHand + 2) : (whoWantsToPlaySingleHand - 2);
            allPlayers[notPlayingPlayerID - 1].isActivated = false;
            // The partner's card objects under its transform are destroyed, and isActivated being
            // false makes the single-play loop skip that seat.
            foreach (Transform i in allPlayers[notPlayingPlayerID - 1].transform)
            {
                Destroy(i.gameObject);
            }

            if(is7thCardTriumph)
            {
                allPlayers[highestBidderID - 1].InsertSeventhCard();
            }
            // The lone player leads every hand, because StartSinglePlayRound starts each hand from
            // winnerOfLastHand and the loop continues only while the lone player wins.
            winnerOfLastHand = whoWantsToPlaySingleHand;
            if (notPlayingPlayerID == playerDown.playerID)
                cardAnimate.sortedCardObject.Clear();

            StartSinglePlayRound();
        }
        else
        {
            Debug.Log("No Player Will Play Single Hand");
            // globalRoundCounter counts hands, so the ninth call of this method means all eight
            // hands have been played.
            globalRoundCounter++;
            triumphButton.SetActive(true);
            {
                // The last-hand button appears once at least one hand has finished.
                if (globalRoundCounter > 1)
                    lastHandButton.SetActive(true);
            }
            if (globalRoundCounter > 8)
            {
                //Decide The Winner Of Round
                lastHandButton.SetActive(false);
                DecideWinnerOfRound();
            }
            else
            {
                Debug.Log("The Turn is for Player : " + whichPlayerTurn);

                // The winner of the previous hand leads the next one; for the first hand,
                // AfterSettingTriumph has set winnerOfLastHand to the baton holder.
                whichPlayerTurn = winnerOfLastHand;
                StartCoroutine(StartGameLoop());
            }
        }


    }

    //-------------------------------------------------------------------
    public void StartSinglePlayRound()
    {
        // Counts hands in single-hand mode; trump is not used here, so the reveal button is
        // hidden.
        globalRoundCounter++;
        globalMoveCounter = 0;
        triumphButton.SetActive(false);

        // Passing 8 means the lone player won every hand. That team gains 3, and reaching 6 ends
        // the game with the lone player's seat as winner.
        if (globalRoundCounter > 8)
        {
            highestBidderID = whoWantsToPlaySingleHand;

            if (highestBidderID == playerUp.playerID || highestBidderID == playerDown.playerID)
            {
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
            // Any cards still held are appended to PreviousRoundCards and the hands are emptied.
            for (int i = 0; i < 4; i++)
            {
                int n = allPlayers[i].myRemainingCards.Count;
                for (int j = 0; j < n; j++)
                {
                    PreviousRoundCards[globalIndex++] = allPlayers[i].myRemainingCards[j];
                }
                allPlayers[i].myRemainingCards.Clear();
            }
            ShowRoundResult(true);
        }
        else
        {
            Debug.Log("The Turn is for Player : " + whichPlayerTurn);

            whichPlayerTurn = winnerOfLastHand;
            // The next hand starts from winnerOfLastHand, which is always the lone player at this
            // point.
            StartCoroutine(StartSinglePlayLoop());
        }
    }

    //-------------------------------------------------------------------
    private IEnumerator StartGameLoop()
    {
        // The counter rises on every pass, so passes 1 to 4 start the four seats' moves and pass 5
        // closes the hand.
        globalMoveCounter++;

        if (globalMoveCounter > 4)
        {
            // winnerOfLastHand still holds this hand's leader here, so this reads the led card
            // before DecideWinnerOfHand overwrites it.
            firstPlayedCard = PreviousHandCards[winnerOfLastHand - 1];

            //Winner Of The Game Should Select The Next Baton Holder Card
            DecideWinnerOfHand();

            yield return new WaitForSeconds(2f);
            float moveX = 0f, moveZ = 0f;
            // The played cards are swept toward the winner's side: Down (0, -20), Right (30, 0),
            // Up (0, 30) and Left (-30, 0) in local x and z.
            if (winnerOfLastHand == CardVariables.playerDOWN)
            {
                moveX = 0;
                moveZ = -20f;
            }
            else if (winnerOfLastHand == CardVariables.playerRIGHT)
            {
                moveX = 30f;
                moveZ = 0;
            }
            else if (winnerOfLastHand == CardVariables.playerUP)
            {
                moveX = 0;
                moveZ = 30f;
            }
            else
            {
                moveX = -30f;
                moveZ = 0;
            }
            CleanTheBoard(moveX, moveZ);
            // The hand's points are totalled first and then credited to the winner's team.
            CalculatePointOfHand();

            UpdateHandPoint();
            //Send Our 4 Cards To PreviousRoundCards Array
            for (int i = 0; i < 4; i++)
            {
                // The cards go in seat order, not play order, which ShowLastHand relies on when it
                // reads the last four slots.
                PreviousRoundCards[globalIndex++] = PreviousHandCards[i];
            }
            Debug.Log("Hand Finished : ");
            for (int i = 0; i < 4; i++)
            {
                Debug.Log(CardVariables.CardMapReverse[PreviousHandCards[i]]);
            }

            //Clear PreviousHand Array For Next Hand
            ArrayInit(ref PreviousHandCards);

            // StartRound starts a fresh StartGameLoop for the next hand, or scores the deal after
            // the eighth.
            StartRound();
        }
        else
        {
            Debug.Log("Global Move Counter = " + globalMoveCounter);
            // The current seat's move starts and the turn advances. The seat calls
            // SendMyMoveToNextPlayer, which starts the next pass; for example, leader 3 gives the
            // order 3, 4, 1, 2.
            StartCoroutine(allPlayers[whichPlayerTurn - 1].GiveMove());
            whichPlayerTurn = (whichPlayerTurn != 4) ? (whichPlayerTurn + 1) : 1;
        }
    }

    //-------------------------------------------------------------------
    private IEnumerator StartSinglePlayLoop()
    {
        // Only three seats play in single-hand mode, so the fourth pass closes the hand.
        globalMoveCounter++;

        if (globalMoveCounter > 3)
        {
            // The lone player's card is taken as the led card, and the lone player is the
            // provisional winner.
            firstPlayedCard = PreviousHandCards[whoWantsToPlaySingleHand - 1];
            string firstPlayedCardName = CardVariables.CardMapReverse[firstPlayedCard];

            winnerOfLastHand = whoWantsToPlaySingleHand;

            for (int i = 0; i < PreviousHandCards.Count; i++)
            {
                // An active opponent wins only by following the led suit with a higher card ID
                // than the current winner's card; trump is not consulted in this mode.
                if (whoWantsToPlaySingleHand != i + 1 && allPlayers[i].isActivated)
                {
                    string iPlayerCardName = CardVariables.CardMapReverse[PreviousHandCards[i]];
                    if (firstPlayedCardName[0] == iPlayerCardName[0] && PreviousHandCards[i] > PreviousHandCards[winnerOfLastHand - 1])
                    {
                        winnerOfLastHand = i + 1;
                    }
                }
            }

            yield return new WaitForSeconds(2f);
            float moveX = 0f, moveZ = 0f;
            if (winnerOfLastHand == CardVariables.playerDOWN)
            {
                moveX = 0;
                moveZ = -20f;
            }
            else if (winnerOfLastHand == CardVariables.playerRIGHT)
            {
                moveX = 30f;
                moveZ = 0;
            }
            else if (winnerOfLastHand == CardVariables.playerUP)
            {
                moveX = 0;
                moveZ = 30f;
            }
            else
            {
                moveX = -30f;
                moveZ = 0;
            }
            CleanTheBoard(moveX, moveZ);

            //Send Our Cards To PreviousRoundCards Array
            for (int i = 0; i < 4; i++)
            {
                // Only active seats' cards are appended, so each single-hand trick adds three
                // entries to PreviousRoundCards.
                if (allPlayers[i].isActivated)
                {
                    PreviousRoundCards[globalIndex++] = PreviousHandCards[i];
                }
            }

            //Clear PreviousHand Array For Next Hand
            ArrayInit(ref PreviousHandCards);

            // If the lone player won, the next hand starts. Otherwise the deal ends at once as a
            // loss, and every card left in hand is moved into PreviousRoundCards.
            if (winnerOfLastHand == whoWantsToPlaySingleHand)
            {
                StartSinglePlayRound();
            }
            else
            {
                //Send Our Remaining Cards To PreviousRoundCards Array
                for (int i = 0; i < 4; i++)
                {
                    int n = allPlayers[i].myRemainingCards.Count;
                    for (int j = 0; j < n; j++)
                    {
                        PreviousRoundCards[globalIndex++] = allPlayers[i].myRemainingCards[j];
                    }
                    allPlayers[i].myRemainingCards.Clear();
                }
                // The human's sorted card list is emptied, and then every card object left under
                // the four seats is destroyed.
                cardAnimate.sortedCardObject.Clear();
                for (int i = 0; i < 4; i++)
                {
                    foreach (Transform j in allPlayers[i].transform)
                    {
                        Destroy(j.gameObject);
                    }
                }
                // The lone player's team loses 3. Reaching -6 ends the game, and the winner is
                // recorded as a seat of the other team: Right for Up-Down, Down for Left-Right.
                if (whoWantsToPlaySingleHand == CardVariables.playerUP || whoWantsToPlaySingleHand == CardVariables.playerDOWN)
                {
                    upDownTeamStatus -= 3;

                    uiController.ShowScoreUpDown(upDownTeamStatus);

                    if (upDownTeamStatus <= -6)
                    {
                        gameOver = true;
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

                // This is set so that ShowRoundResult names the lone player as the one who lost.
                highestBidderID = whoWantsToPlaySingleHand;

                ShowRoundResult(false);
            }
            
        }
        else
        {
            // After the turn advances, it skips the deactivated partner once; only one seat is
            // deactivated, so a single skip is enough.
            StartCoroutine(allPlayers[whichPlayerTurn - 1].GiveMove());
            whichPlayerTurn = (whichPlayerTurn != 4) ? (whichPlayerTurn + 1) : 1;

            if(!allPlayers[whichPlayerTurn - 1].isActivated)
            {
                whichPlayerTurn = (whichPlayerTurn != 4) ? (whichPlayerTurn + 1) : 1;
            }
        }
    }

    //-------------------------------------------------------------------
    //Send Our Move To Next Player
    //currentPlayer = 1,2,3,4;
    //currentPlayer Sending His Move
    public void SendMyMoveToNextPlayer(int currentPlayer, int givenCardId)
    {
        //Send Our Card To PreviousHand Array
        PreviousHandCards[currentPlayer - 1] = givenCardId;

        // The card is already stored in the mover's seat slot. Each move starts a new loop pass
        // instead of resuming an old one, so both the counting and the turn order live in the
        // shared fields.
        if (!isSingleHand)
        {
            StartCoroutine(StartGameLoop());
        }
        else
        {
            StartCoroutine(StartSinglePlayLoop());
        }
    }

    //-------------------------------------------------------------------
    public void AfterSettingTriumph()
    {
        //Check For Double
        CheckForDouble();
        //Check For Re-Double
        if (!allPlayers[highestBidderID - 1].isBot && !is7thCardTriumph)
        {
            // The redouble check runs here only when the bidder is human and trump is a named
            // suit; the seventh-card path runs it from Hide7thTriumphPanel or
            // SetSeventhTriumphForBot.
            CheckForReDouble();
        }
        // The second hand is distributed and picked up, and the seat that bid first is set to lead
        // the first hand.
        distributor.DistributeSecondHand(batonHolder);
        AssignCardsToPlayers();
        winnerOfLastHand = batonHolder;

        // The second-hand animation starts here only for a Down bidder using the seventh card or
        // for an Up bidder; HideReDoublePanel and SetUserReDouble also start it when trump is not
        // the seventh card.
        if (highestBidderID == CardVariables.playerDOWN)
        {
            if (is7thCardTriumph) //Deal Last Card
            {
                StartCoroutine(cardAnimate.DealCard(batonHolder, true));
            }
        }
        else if (highestBidderID == CardVariables.playerUP)
        {
            StartCoroutine(cardAnimate.DealCard(batonHolder, true));
        }
    }

    //-------------------------------------------------------------------
    public void SetSliderUserCall(float callPoint)
    {
		// The slider's float value is cut to an int before it is compared.
		int callPointInt = (int)callPoint;

		// Values at or above humanUserCall are shown as they are. Lower values push the slider
		// back to validLimitOfCallSlider; for example, with humanUserCall at 17, moving to 16
		// resets the slider to its limit.
		if(callPointInt >= humanUserCall)
		{
			confirmButtonText.text = callPointInt.ToString();
			callBarText.text = callPointInt.ToString();
		}
		else
		{
			callSlider.GetComponent<Slider> ().value = validLimitOfCallSlider;
			confirmButtonText.text = validLimitOfCallSlider.ToString();
            callBarText.text = validLimitOfCallSlider.ToString();
		}
    }

	public void PressCallButton()
	{
		// The call button's text is parsed as the call, so it must hold digits or Convert.ToInt32
		// throws.
		humanUserCall = Convert.ToInt32(callButtonText.text);
		SetUserCallFromSlider(humanUserCall);
	}

	public void PressConfirmButton()
	{
		// The slider's current value is cut to an int and sent as the human's call.
		humanUserCall = (int)callSlider.GetComponent<Slider>().value;
		SetUserCallFromSlider(humanUserCall);
	} 

	public void PressRaiseButton()
	{
		// Raise shows the slider and confirm button, preset to one above the call button's value;
		// for example, 18 becomes 19.
		raiseButtonObject.SetActive (false);
		confirmButtonObject.SetActive (true);
		sliderObject.SetActive (true);

		int callBoxText = Convert.ToInt32(callButtonText.text);
		callBoxText++;
		confirmButtonText.text = callBoxText.ToString();
		callSlider.GetComponent<Slider>().value = (float)callBoxText;
	}

	public void PressPassButton()
	{
		// 15 is the pass value that every bidding check here tests for.
		humanUserCall = 15;
		SetUserCallFromSlider(15);
	}

	public void SetUserCallFromSlider(int huc)
	{
		// This is the shared end of all human bidding inputs. It hides the board, stores the call
		// on the human seat and hands the turn on.
		humanUserCall = huc;
		isHumanCalled = true;
		callBoard.SetActive(false);
		playerDown.myCall = humanUserCall;

		// A non-pass call becomes the highest bid directly, with no comparison to the previous
		// highest.
		if (playerDown.myCall != 15)
		{
			highestBid = playerDown.myCall;
			highestBidderID = playerDown.playerID;
		}

		SendMyCallToNextPlayer(humanUserCall, playerDown.playerID);
	}

	public void SetUserCall(Button button)
    {
		// The clicked button's name is parsed as the call value, so call-board buttons must be
		// named with numbers.
		string clickedBtnName = button.name;
        humanUserCall = Convert.ToInt32(clickedBtnName);
        Debug.Log("Call = " + humanUserCall);

        isHumanCalled = true;
        callBoard.SetActive(false);

        playerDown.myCall = humanUserCall;

        if (playerDown.myCall != 15)
        {
            highestBid = playerDown.myCall;
            highestBidderID = playerDown.playerID;
        }
        
        SendMyCallToNextPlayer(humanUserCall, playerDown.playerID);
    }

    //-------------------------------------------------------------------
    public void SetTriumph(Button button)
    {
        // The button's name becomes the trump name; elsewhere only its first character is compared
        // with the first character of card names to test for trump.
        triumphCardName = button.name;
        triumphSelector.SetActive(false);
        AfterSettingTriumph();
    }

    //-------------------------------------------------------------------
    public void SetSeventhCardTriumph()
    {
        // With the seventh card as trump, triumphCardName comes from ShowSeventhCardToUser or
        // SetSeventhTriumphForBot, not from a button.
        triumphSelector.SetActive(false);
        is7thCardTriumph = true;
        AfterSettingTriumph();
    }

    //-------------------------------------------------------------------
    public void ShowTriumphCard()
    {
        // The human may reveal trump only once per deal, only on their own turn, and only when
        // they are not the first to play in the hand (globalMoveCounter above 1).
        if (!isTriumphCardShown && globalMoveCounter > 1 && playerDown.isMyTurn)
        {
            int playedCard = PreviousHandCards[winnerOfLastHand - 1];
            string playedCardName = CardVariables.CardMapReverse[playedCard];

            // The reveal is refused while the human holds any card of the led suit, so it is
            // allowed only when they cannot follow suit.
            for (int i = 0; i < playerDown.myRemainingCards.Count; i++)
            {
                string remainedCardName = CardVariables.CardMapReverse[playerDown.myRemainingCards[i]];
                if (remainedCardName[0] == playedCardName[0])
                    return;
            }

            if (UserInfo.hasSound == 1)
            {
                audioSourceGC.PlayOneShot(showTrumpSound, 1);
            }

            GameObject effect = Instantiate(particleEffect, effectPosition.position, effectPosition.rotation);
            StartCoroutine(DestroyEffectPrefab(effect));

            // The dummy card is picked from the trump name's first character code, taken mod 10
            // and then mod 7; for example, a code of 72 gives 2 and then 2. The result must fall
            // from 0 to 3 to index the four dummy cards.
            int triumphCardSuit = triumphCardName[0];
            triumphCardSuit = triumphCardSuit % 10;
            triumphCardSuit = triumphCardSuit % 7;
            triumphDummyCards[triumphCardSuit].SetActive(true);

            // With the seventh card as trump, it is shown and returned to the bidder's hand at the
            // moment of reveal.
            if (is7thCardTriumph)
            {
                seventhTriumphPanel.SetActive(true);
                allPlayers[highestBidderID - 1].InsertSeventhCard();
            }
            isTriumphCardShown = true;
            humanJustSawTriumph = true;
            triumphJustBeenRevealed = true;
            trumpRevealedInThisHand = true;
            // Recording the revealer lets DecideWinnerOfHand count only the cards played from this
            // seat onward as trump in the current hand.
            whoSawTriumphFirst = playerDown.playerID;
            CheckForMarriage();

            // If the opposing team holds no trump, IsOpponentGotAnyTriumph has already shown the
            // abort message, and the human's turn is cleared.
            if (!is7thCardTriumph && !IsOpponentGotAnyTriumph())
            {
                playerDown.isMyTurn = false;
            }
        }
    }

    //-------------------------------------------------------------------
    public void ShowTriumphCardForBot(int whoWantsToSee)
    {
        // This is the bot version of the reveal. It skips the turn and suit checks, does not set
        // humanJustSawTriumph, and records the given seat as the revealer.
        if (UserInfo.hasSound == 1)
        {
            audioSourceGC.PlayOneShot(showTrumpSound, 1);
        }

        GameObject effect = Instantiate(particleEffect, effectPosition.position, effectPosition.rotation);
        StartCoroutine(DestroyEffectPrefab(effect));

        int triumphCardSuit = triumphCardName[0];
        triumphCardSuit = triumphCardSuit % 10;
        triumphCardSuit = triumphCardSuit % 7;

        if (is7thCardTriumph)
        {
            seventhTriumphPanel.SetActive(true);
            allPlayers[highestBidderID - 1].InsertSeventhCard();
        }
        triumphDummyCards[triumphCardSuit].SetActive(true);
        isTriumphCardShown = true;
        triumphJustBeenRevealed = true;
        trumpRevealedInThisHand = true;
        whoSawTriumphFirst = whoWantsToSee;
        CheckForMarriage();
    }

    //-------------------------------------------------------------------
    private IEnumerator DestroyEffectPrefab(GameObject go)
    {
        // The effect object is destroyed three seconds after it was spawned.
        yield return new WaitForSeconds(3.0f);
        Destroy(go);
    }

    //-------------------------------------------------------------------
    public bool IsOpponentGotAnyTriumph()
    {
        // If the bidder is on Up-Down, Right and then Left are searched for trump; otherwise Down
        // and then Up. The search covers myCards, the full dealt hand, not just the cards
        // remaining.
        bool howMuch = false;

        if (highestBidderID == CardVariables.playerDOWN || highestBidderID == CardVariables.playerUP)
        {
            for (int i = 0; i < playerRight.myCards.Count; i++)
            {
                string cardName = CardVariables.CardMapReverse[playerRight.myCards[i]];
                if (cardName[0] == triumphCardName[0])
                {
                    howMuch = true;
                    break;
                }
            }
            if (howMuch == false)
            {
                for (int i = 0; i < playerLeft.myCards.Count; i++)
                {
                    string cardName = CardVariables.CardMapReverse[playerLeft.myCards[i]];
                    if (cardName[0] == triumphCardName[0])
                    {
                        howMuch = true;
                        break;
                    }
                }
            }
            if (howMuch == false)
            {
                string message = "Opponent team has no trump in their cards. The round should be aborted.";
                ShowInvalidityMessage(message);
                return false;
            }
            else
            {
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
                    howMuch = true;
                    break;
                }
            }
            if (howMuch == false)
            {
                for (int i = 0; i < playerUp.myCards.Count; i++)
                {
                    string cardName = CardVariables.CardMapReverse[playerUp.myCards[i]];
                    if (cardName[0] == triumphCardName[0])
                    {
                        howMuch = true;
                        break;
                    }
                }
            }
            if (howMuch == false)
            {
                string message = "Your team has no trump in all cards. The round should be aborted.";
                ShowInvalidityMessage(message);
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    //-------------------------------------------------------------------
    private void CheckForMarriage()
    {
        // Looks in seat order for the first seat holding both the trump King and Queen among its
        // remaining cards, then changes the bid and stops.
        bool flag = false;

        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < allPlayers[i].myRemainingCards.Count; j++)
            {
                string cardName = CardVariables.CardMapReverse[allPlayers[i].myRemainingCards[j]];
                if (cardName[0] == triumphCardName[0] && cardName.EndsWith("K"))
                {
                    // flag is reset at each trump King, and it becomes true only if the same seat
                    // also holds the trump Queen.
                    flag = false;
                    for (int k = 0; k < allPlayers[i].myRemainingCards.Count; k++)
                    {
                        string qcardName = CardVariables.CardMapReverse[allPlayers[i].myRemainingCards[k]];
                        if (qcardName[0] == triumphCardName[0] && qcardName.EndsWith("Q"))
                        {
                            flag = true;
                            break;
                        }
                    }
                }

                if (flag)
                    break;
            }

            if (flag)
            {
                int playerID = i + 1;
                // Seats 1 and 3 are the Up-Down team and play the team sound; seats 2 and 4 play
                // the opponent sound.
                if (playerID == CardVariables.playerDOWN || playerID == CardVariables.playerUP)
                {
                    if (UserInfo.hasSound == 1)
                    {
                        audioSourceGC.PlayOneShot(teamMarriageSound, 1);
                    }

                    // A marriage on the bidder's team lowers the bid by 4, never below 16; on the
                    // other team it raises the bid by 4. For example, a bid of 18 becomes 16 (14
                    // is clamped up), and a bid of 20 becomes 24.
                    if (highestBidderID == CardVariables.playerDOWN || highestBidderID == CardVariables.playerUP)
                    {
                        upDownTeamGotMarriage = true;
                        Debug.Log("UP-DOWN team has marriage and their Call decreased by 4");
                        highestBid -= 4;

                        if (highestBid < 16)
                        {
                            highestBid = 16;
                        }

                        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[playerID] + " got marriage and call decreased to " + highestBid));
                    }
                    else
                    {
                        upDownTeamGotMarriage = true;
                        Debug.Log("UP-DOWN team has marriage and Opponent's Call increased by 4");
                        highestBid += 4;
                        
                        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[playerID] + " got marriage and call increased to " + highestBid));
                    }
                }
                else
                {
                    if (UserInfo.hasSound == 1)
                    {
                        audioSourceGC.PlayOneShot(oppoMarriageSound, 1);
                    }

                    if (highestBidderID == CardVariables.playerLEFT || highestBidderID == CardVariables.playerRIGHT)
                    {
                        leftRightTeamGotMarriage = true;
                        Debug.Log("LEFT-RIGHT team has marriage and their Call decreased by 4");
                        highestBid -= 4;

                        if (highestBid < 16)
                        {
                            highestBid = 16;
                        }

                        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[playerID] + " got marriage and call decreased to " + highestBid));
                    }
                    else
                    {
                        leftRightTeamGotMarriage = true;
                        Debug.Log("LEFT-RIGHT team has marriage and Opponent's Call increased by 4");
                        highestBid += 4;
                        
                        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[playerID] + " got marriage and call increased to " + highestBid));
                    }
                }

                // The new target is shown, and the loop ends so that only the first seat found
                // changes the bid.
                uiController.SetBiddingText(highestBidderID, highestBid);

                break;
            }
        }
    }

    //-------------------------------------------------------------------
    public void SetUserDouble()
    {
        // The human's double is recorded and shown, and then the bidder gets the chance to
        // redouble.
        isDoubleCalled = true;

        setDoublePrefab.SetActive(false);
        playerDown.doubleImage.SetActive(true);

        CheckForReDouble();
    }

    //-------------------------------------------------------------------
    public void SetUserReDouble()
    {
        // The redouble replaces the doubler's double image with the human's redouble image.
        isReDoubleCalled = true;

        setReDoublePrefab.SetActive(false);

        //Disable The Double Image
        allPlayers[whoGaveDouble - 1].doubleImage.SetActive(false);
        playerDown.reDoubleImage.SetActive(true);

        // Without the seventh card, the second-hand deal animation starts. With it, the
        // seventh-card flow continues and then moves on to the single-hand check.
        if (!is7thCardTriumph)
            StartCoroutine(cardAnimate.DealCard(batonHolder, true));
        else
        {
            cardAnimate.AfterShowingSeventhCard();
            CheckForSingleHand();
        }
        
    }

    //-------------------------------------------------------------------
    public void SetUserSinglePlay()
    {
        // This only sets the single-hand flag and hides the panel; it does not set
        // whoWantsToPlaySingleHand.
        isSingleHand = true;
        singlePlayPrefab.SetActive(false);
    }

    //-------------------------------------------------------------------
    public void HideDoublePanel()
    {
        // Declining to double still moves on to the bidder's redouble check.
        setDoublePrefab.SetActive(false);
        CheckForReDouble();
    }

    //-------------------------------------------------------------------
    public void HideReDoublePanel()
    {
        // Declining to redouble continues exactly as SetUserReDouble does, without changing any
        // flags.
        setReDoublePrefab.SetActive(false);

        if (!is7thCardTriumph)
            StartCoroutine(cardAnimate.DealCard(batonHolder, true));
        else
        {
            cardAnimate.AfterShowingSeventhCard();
            CheckForSingleHand();
        }
    }

    //-------------------------------------------------------------------
    public void SinglePlayConfirmation(Button clickedBtn)
    {
        // The button named "Yes" makes the human the lone player; any other button clears
        // single-hand mode, and then play starts.
        singlePlayPrefab.SetActive(false);

        if (clickedBtn.name == "Yes")
        {
            isSingleHand = true;
            whoWantsToPlaySingleHand = playerDown.playerID;
        }
        else
        {
            isSingleHand = false;
        }

        StartRound();
    }

    //-------------------------------------------------------------------
    public void Hide7thTriumphPanel()
    {
        seventhTriumphPanel.SetActive(false);

        // globalRoundCounter is 0 only before play begins, so this branch is the trump-setting
        // stage. The other branch is a reveal during play.
        if (globalRoundCounter == 0)
        {
            CheckForReDouble();
            if (isDoubleCalled == false)
            {
                // If no double was called, the seventh-card flow continues here; otherwise the
                // double and redouble handlers continue it.
                cardAnimate.AfterShowingSeventhCard();
            }
        }
        else
        {
            // During play, closing the panel repeats the check that the opposing team holds trump,
            // and the human's turn is cleared when they hold none.
            if (!IsOpponentGotAnyTriumph())
            {
                playerDown.isMyTurn = false;
            }
        }
    }

    //-------------------------------------------------------------------
    public void Hide7thTriumphInvalidityPanel()
    {
        // The seventh trump had no point cards behind it, so closing this panel aborts the deal.
        seventhInvalidityPanel.SetActive(false);
        AbortTheGame();
    }

    //-------------------------------------------------------------------
    //7th card is seen by player
    public void ShowSeventhCardToUser()
    {
        if (UserInfo.hasSound == 1)
        {
            audioSourceGC.PlayOneShot(seventhCardSound, 1);
        }

        // Index 6 is the seventh card. It is taken out of the remaining cards and stays out until
        // InsertSeventhCard returns it at reveal.
        seventhCardID = playerDown.myRemainingCards[6];
        playerDown.myRemainingCards.RemoveAt(6);
        triumphCardName = CardVariables.CardMapReverse[seventhCardID];

        seventhTriumphPanel.SetActive(true);

        // Sprites are zero-based while card IDs start at 1, hence the minus one.
        seventhTriumph.sprite = uiController.cardImage[seventhCardID - 1];
    }

    //-------------------------------------------------------------------
    public void SetSeventhTriumphForBot()
    {
        // The bot bidder's seventh card is taken in the same way, and then the bidder's redouble
        // check runs directly.
        seventhCardID = allPlayers[highestBidderID - 1].myRemainingCards[6];
        allPlayers[highestBidderID - 1].myRemainingCards.RemoveAt(6);
        triumphCardName = CardVariables.CardMapReverse[seventhCardID];

        seventhTriumph.sprite = uiController.cardImage[seventhCardID - 1];

        StartCoroutine(uiController.ShowMessage(CardVariables.playerName[highestBidderID] + " is setting 7th card as trump"));

        CheckForReDouble();
    }

    //-------------------------------------------------------------------
    public void CheckForDouble()
    {
        // Every seat is given its double decision, including the bidder's own seat.
        Debug.Log("Checking For Double");
        for (int i = 0; i < 4; i++)
        {
            allPlayers[i].SetDouble();
        }
    }

    //-------------------------------------------------------------------
    public void CheckForReDouble()
    {
        // Only the highest bidder's seat is offered the redouble.
        Debug.Log("Checking for Re-Double");
        allPlayers[highestBidderID - 1].SetReDouble();
    }

    //-------------------------------------------------------------------
    public void CheckForSingleHand()
    {
        // A seventh-card trump with no point cards of that suit in the bidder's remaining hand
        // shows the invalidity panel, and closing that panel aborts the deal.
        if (is7thCardTriumph && !IsSeventhTriumphValid())
        {
            seventhInvalidityPanel.SetActive(true);
            seventhInvalidTriumph.sprite = uiController.cardImage[seventhCardID - 1];
            string message = "This was ";
            if (highestBidderID == CardVariables.playerDOWN)
            {
                message += "YOUR seventh card. You have no cards of seventh trump with point in Hand. Please abort the round.";
            }
            else
            {
                message += CardVariables.playerName[highestBidderID] + "'s seventh card. " + CardVariables.playerName[highestBidderID] + " has no cards of seventh trump with point in Hand. Please abort the round.";
            }

            seventhTriumphInvalidityMsg.text = message;
        }
        else
        {
            // Once the full hands pass the validity checks, each seat is asked whether it will
            // play a single hand.
            if (IsTheGameValid())
            {
                for (int i = 0; i < 4; i++)
                {
                    allPlayers[i].WillPlaySingleHand();
                }
            }
        }
    }

    //-------------------------------------------------------------------
    //Select Next Baton Holder Node For Next Hand
    public void MoveToNextPlayer(int currentBatonHolder, int playedCard)
    {
        // Stores the card in the slot of the field batonHolder and moves batonHolder one seat on,
        // wrapping from 4 to 1.
        previousPlayedCard = playedCard;
        PreviousHandCards[batonHolder - 1] = playedCard;
        batonHolder = (batonHolder == 4) ? 1 : (batonHolder + 1);
    }

    //-------------------------------------------------------------------
    //Decide Winner Of Hand
    public void DecideWinnerOfHand()
    {
        //Decide Winner
        string firstPlayedCardName = CardVariables.CardMapReverse[firstPlayedCard];
        // The leader's seat index is the provisional winner, and a trump win or a higher card of
        // the led suit replaces it.
        int winnerPos = PreviousHandCards.IndexOf(firstPlayedCard);
        bool flag = false;
        int highestTriumph = -1;
        Debug.Log("First Card = " + firstPlayedCardName + ", First Card Holder = " + winnerPos);

        if (isTriumphCardShown)
        {
            //Check For First Card Triumph
            if (firstPlayedCardName[0] == triumphCardName[0])
            {
                // When the led card is trump, every trump in the hand counts, so the
                // reveal-in-this-hand limit is dropped.
                trumpRevealedInThisHand = false;
            }

            // Without a reveal during this hand, the highest trump card ID among all four cards
            // wins.
            if (!trumpRevealedInThisHand)
            {
                //Check For High Triumph Card
                for (int i = 0; i < PreviousHandCards.Count; i++)
                {
                    string cardName = CardVariables.CardMapReverse[PreviousHandCards[i]];
                    if (cardName[0] == triumphCardName[0])
                    {
                        if (PreviousHandCards[i] > highestTriumph)
                        {
                            highestTriumph = PreviousHandCards[i];
                            winnerPos = i;
                            flag = true;
                            Debug.Log("highestTriumphID = " + highestTriumph);
                        }
                    }
                }
            }
            else
            {
                // With a reveal during this hand, seats are walked from the revealer up to, but
                // not including, the leader. For example, with leader 3 and revealer 1, seats 1
                // and 2 are checked. The walk changes whoSawTriumphFirst itself.
                while (whoSawTriumphFirst != winnerOfLastHand)
                {
                    string cardName = CardVariables.CardMapReverse[PreviousHandCards[whoSawTriumphFirst - 1]];
                    if (cardName[0] == triumphCardName[0] && PreviousHandCards[whoSawTriumphFirst - 1] > highestTriumph)
                    {
                        highestTriumph = PreviousHandCards[whoSawTriumphFirst - 1];
                        winnerPos = whoSawTriumphFirst - 1;
                        flag = true;
                    }
                    whoSawTriumphFirst = (whoSawTriumphFirst != 4) ? whoSawTriumphFirst + 1 : 1;
                }
                trumpRevealedInThisHand = false;
            }
        }

        // If no trump won, the highest card ID of the led suit wins; off-suit cards cannot win.
        if (!flag)
        {
            //Find Highest Among Suit
            for (int i = 0; i < PreviousHandCards.Count; i++)
            {
                if (PreviousHandCards[i] != firstPlayedCard)
                {
                    string cardName = CardVariables.CardMapReverse[PreviousHandCards[i]];
                    if (cardName[0] == firstPlayedCardName[0])
                    {
                        if (PreviousHandCards[i] > PreviousHandCards[winnerPos])
                        {
                            winnerPos = i;
                        }
                    }
                }
            }
        }

        Debug.Log("Winner is Player : " + (winnerPos + 1));

        // The winner's seat ID (winnerPos + 1) is stored here, and it becomes the leader of the
        // next hand.
        winnerOfLastHand = (winnerPos + 1);
    }

    //-------------------------------------------------------------------
    //After The Round Is Over We Calculate Up-Down Point As per Our Formulae
    public void DecideWinnerOfRound()
    {
        // A deal in which trump was never revealed is shown as invalid and not scored.
        if (!isTriumphCardShown)
        {
            // This aliases the card lists, so the next shuffle starts from this deal's cards in
            // the order they were played.
            cards29 = PreviousRoundCards;
            ShowInvalidityMessage("No One Revealed The Trump. Won Or Lost, Please Abort The Round.");
        }
        else
        {
            Debug.Log("Deciding Winner OF Round");
            if (highestBidderID == CardVariables.playerUP || highestBidderID == CardVariables.playerDOWN)
            {
                // The bidder's team must reach the bid in points. A win adds 1, 2 when doubled or
                // 4 when redoubled; a loss subtracts the same. For example, 17 points on a doubled
                // bid of 18 gives -2.
                if (upDownTeamPoint >= highestBid)
                {
                    Debug.Log("Up-Down Team Wins the round #" + gameCounter);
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
                        upDownTeamStatus += 1;
                    }

                    // Taking exactly 28 points adds one more to a win.
                    if (upDownTeamPoint == 28)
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
                        upDownTeamStatus -= 1;
                    }

                    Debug.Log("Up-Down Team Current Status = " + upDownTeamStatus);

                    if (upDownTeamStatus <= -6)
                    {
                        gameOver = true;
                        // On a loss to -6, the winner is recorded as the seat before the bidder,
                        // which is always on the other team; for example, bidder 1 gives 4 and
                        // bidder 3 gives 2.
                        winnerOfGame = (highestBidderID != 1) ? (highestBidderID - 1) : 4;                       
                    }

                    ShowRoundResult(false);
                }

                uiController.ShowScoreUpDown(upDownTeamStatus);
            }
            else
            {
                // The Left-Right team is scored with the same rules as Up-Down.
                if (leftRightTeamPoint >= highestBid)
                {
                    Debug.Log("Left-Right Team Wins the round #" + gameCounter);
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
                        leftRightTeamStatus += 1;
                    }

                    if (leftRightTeamPoint == 28)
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
                        leftRightTeamStatus -= 1;
                    }

                    Debug.Log("Left-Right Team Current Status = " + leftRightTeamStatus);

                    if (leftRightTeamStatus <= -6)
                    {
                        gameOver = true;
                        // The seat before the bidder is recorded as winner, as in the Up-Down
                        // branch; for example, bidder 2 gives 1.
                        winnerOfGame = (highestBidderID != 1) ? (highestBidderID - 1) : 4;
                    }

                    ShowRoundResult(false);
                }

                uiController.ShowScoreLeftRight(leftRightTeamStatus);
            }
        }



    }

    //-------------------------------------------------------------------
    //Calculate Point Of One Hand
    public void CalculatePointOfHand()
    {
        // The hand's total comes from CardVariables.CardPoint over the four cards in
        // PreviousHandCards, so every slot must hold a real card ID before this runs.
        pointOfCurrentHand = 0;
        for (int i = 0; i < 4; i++)
        {
            int cardID = PreviousHandCards[i];
            pointOfCurrentHand += CardVariables.CardPoint[cardID];
        }

    }

    //-------------------------------------------------------------------
    //Update Up-Down|Left-Right Hand Point
    private void UpdateHandPoint()
    {
        // Seats 1 and 3 credit Up-Down, and any other winner credits Left-Right.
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

    //-------------------------------------------------------------------
    private void CleanTheBoard(float moveToX, float moveToZ)
    {
        // Each played card slides to the winner's side over 1.5 seconds and is destroyed after the
        // same 1.5 seconds. The sound plays once per card.
        foreach (Transform t in playedCardsParent)
        {
            iTween.MoveTo(t.gameObject, iTween.Hash("x", moveToX, "z", moveToZ, "islocal", true, "time", 1.5f));
            if (UserInfo.hasSound == 1)
            {
                audioSourceGC.PlayOneShot(cleanBoardSound, 1);
            }
            StartCoroutine(DestroyCards(t.gameObject));
        }
    }

    //-------------------------------------------------------------------
    public IEnumerator DestroyCards(GameObject go)
    {
        // The 1.5-second delay matches the sweep time used in CleanTheBoard.
        yield return new WaitForSeconds(1.5f);
        Destroy(go);
    }

    //-------------------------------------------------------------------
    private void ArrayInit(ref List<int> lst)
    {
        // Sets every element to 0 but keeps the count, so lists indexed by seat keep their slots.
        for (int i = 0; i < lst.Count; i++)
        {
            lst[i] = 0;
        }
    }

    //-------------------------------------------------------------------
    private void ShowRoundResult(bool highestBidderWon)
    {
        // The trump button and dummy cards are hidden so the next deal starts with them cleared.
        triumphButton.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            triumphDummyCards[i].SetActive(false);
        }

        roundResult.SetActive(true);
        string highestBidder = string.Empty;
        // The result names the highest bidder, with "You" for the human seat.
        if (highestBidderID == CardVariables.playerDOWN)
        {
            highestBidder = "You";
        }
        else
        {
            highestBidder = CardVariables.playerName[highestBidderID];
        }

        if (highestBidderWon)
        {
            if (UserInfo.hasSound == 1)
            {
                audioSourceGC.PlayOneShot(winningApplause, 1);
            }
            roundResultText.text = (highestBidder + " won the round");
        }
        else
        {
            if (UserInfo.hasSound == 1)
            {
                audioSourceGC.PlayOneShot(loseSound, 1);
            }
            roundResultText.text = (highestBidder + " lost the round");
        }
    }

    //-------------------------------------------------------------------
    public void DestroyRoundResult()
    {
        roundResult.SetActive(false);
        // An interstitial is requested each time a round result is dismissed.
        AdMediator.showInterstitial();
        if (!gameOver)
        {
            InstantiateControlButton("New Deal");
        }
        else
        {
            // When the game ends, the saved match keys are removed, so the next launch offers a
            // fresh start.
            PlayerPrefs.DeleteKey(NativeStorageManager.UpDownTeamStatus);
            PlayerPrefs.DeleteKey(NativeStorageManager.LeftRightTeamStatus);
            PlayerPrefs.DeleteKey(NativeStorageManager.BatonHolder);

            // The won panel is shown when the recorded winner is Down or Up, the human's team.
            if (winnerOfGame == CardVariables.playerDOWN || winnerOfGame == CardVariables.playerUP)
            {
                gameWonPanel.SetActive(true);
                GameObject effect = Instantiate(particleEffectWin, winEffectPosition.position, winEffectPosition.rotation);
                StartCoroutine(DestroyEffectPrefab(effect));
            }
            else
            {
                gameLostPanel.SetActive(true);
            }
        }
    }

    //-------------------------------------------------------------------
    public void GoToMainMenu()
    {
        gameWonPanel.SetActive(false);
        gameLostPanel.SetActive(false);
        // Leaves the game scene for the named home scene.
        SceneManager.LoadScene("User Home");
    }

    //-------------------------------------------------------------------
    //Create Control Button Script Here
    private void InstantiateControlButton(string buttonText)
    {
        Debug.Log("Instantiating control button...");

        controlButton.SetActive(true);
        controlButtonText.text = buttonText;
        // Old listeners are removed first, because the same button is reused for every deal and
        // would otherwise run several handlers.
        controlButton.GetComponent<Button>().onClick.RemoveAllListeners();

        Debug.Log("Printing Previous Round Card...");
        string lst = "Inside Button = ";
		for(int i=0; i<PreviousRoundCards.Count;i++)
		{
			lst += (PreviousRoundCards[i] + ",");
		}

        Debug.Log(lst);

        // While gameCounter is 0 the button starts the first deal; after that, every press runs
        // ResetGame.
        if (gameCounter == 0)
        {
            controlButton.GetComponent<Button>().onClick.AddListener(StartGame);
        }
        else if (gameCounter > 0)
        {
            controlButton.GetComponent<Button>().onClick.AddListener(ResetGame);
        }
    }

    //-------------------------------------------------------------------
    public void ShowLastHand()
    {
        // The same button toggles the last-hand panel.
        if (showLastHandPanel.GetActive())
        {
            HideLastHand();
        }
        else
        {
            showLastHandPanel.SetActive(true);

            lastHandStatus.text = CardVariables.playerName[winnerOfLastHand] + " won this hand";

            // This reads the seat-ordered slots written by StartGameLoop: globalIndex - 4 is Down,
            // - 3 Right, - 2 Up and - 1 Left.
            int cardID = PreviousRoundCards[globalIndex - 4];
            Debug.Log("Down played " + cardID);
            lastCardDown.sprite = uiController.cardImage[cardID - 1]; //DOWN
            cardID = PreviousRoundCards[globalIndex - 2];
            lastCardUp.sprite = uiController.cardImage[cardID - 1]; //UP
            cardID = PreviousRoundCards[globalIndex - 3];
            lastCardRight.sprite = uiController.cardImage[cardID - 1]; //RIGHT
            cardID = PreviousRoundCards[globalIndex - 1];
            lastCardLeft.sprite = uiController.cardImage[cardID - 1]; //LEFT
        }
    }

    //-------------------------------------------------------------------
    public void HideLastHand()
    {
        showLastHandPanel.SetActive(false);
    }

    //-------------------------------------------------------------------
    public void LoadSavedGame()
    {
        // Restores the team scores and the baton holder from PlayerPrefs. The baton holder is used
        // directly by StartGame because gameCounter is still 0.
        upDownTeamStatus = PlayerPrefs.GetInt(NativeStorageManager.UpDownTeamStatus);
        leftRightTeamStatus = PlayerPrefs.GetInt(NativeStorageManager.LeftRightTeamStatus);
        batonHolder = PlayerPrefs.GetInt(NativeStorageManager.BatonHolder);

        uiController.ShowScoreUpDown(upDownTeamStatus);
        uiController.ShowScoreLeftRight(leftRightTeamStatus);
        InstantiateControlButton("New Deal");
    }

    //-------------------------------------------------------------------
    public void HideLoadSavedGamePanel()
    {
        // Declining the saved match removes its keys and offers a fresh start.
        loadSavedGamePanel.SetActive(false);
        PlayerPrefs.DeleteKey(NativeStorageManager.UpDownTeamStatus);
        PlayerPrefs.DeleteKey(NativeStorageManager.LeftRightTeamStatus);
        PlayerPrefs.DeleteKey(NativeStorageManager.BatonHolder);
        InstantiateControlButton("Start Game");
    }
}
