/*
 * Runs one seat at a four-seat card table. It holds the seat's dealt hand and the cards still in
 * hand. On each bid or play it either opens the UI for the local human, waits out a countdown for
 * a remote seat, or lets a local bot decide. A bot uses AnalyzeCardAndSetCall while bidding,
 * AnalyzeCardAndSetTriumph if it wins the call, the double and redouble coroutines, and
 * AnalyzeCardAndGiveMove or GiveMoveForSinglePlay for each card. These read and write shared state
 * on MultiplayerGameController (trick cards, the cardTracker of played ids, trump name, bids) and
 * report through its sending methods. Card ids run 1 to 32 in four suit blocks of eight, and
 * InitialisePlayer must run after the distributor fills playerState and before any bot analysis.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerPlayerController : MonoBehaviour {

	/// <summary>
	/// Dealt hand. Start pads it to eight zero slots so InitialisePlayer can write by index, and
	/// the seventh-card bidder logic reads slot 6 directly.
	/// </summary>
	public List<int> myCards = new List<int>();
	[SerializeField] MultiplayerCardDistributor distributor;
	[SerializeField] MultiplayerGameController MGC;
	[SerializeField] GameUIController GUIC;
	[SerializeField] UIAnimationController UIAC;
	/// <summary>
	/// Cards not yet played. The bot pickers return indexes into this list, not card ids, and every
	/// RemoveAt shifts the indexes after it.
	/// </summary>
	public List<int> myRemainingCards = new List<int>();

	/// <summary>
	/// Seat number from 1 to 4. It is used minus one to index distributor.playerState and
	/// MGC.PreviousHandCards, and partners differ by exactly 2.
	/// </summary>
	public int playerID;
	/// <summary>
	/// A seat with isBot and isNetworkPlayer is a remote player. isBot alone is a local AI, and
	/// neither flag is the local human.
	/// </summary>
	public bool isBot;
	public bool isMyTurn;
	public bool isActivated;
	public bool isNetworkPlayer;
	public bool hasPassedCall;

	public int photonNetworkID;

	public GameObject myStatus;
	public Text myStatusText;
	public GameObject activeHandLight;
	public MultiplayerAnimateCards animator;
	public Image lastPlayedCard;
	public Text myName;
	public Image myImage;

	public GameObject timerImageObject;
	public Image timerImage;
	public GameObject doubleImage;
	public GameObject reDoubleImage;
	/// <summary>
	/// Last call made by this seat; 15 is treated as a pass throughout the bidding code.
	/// </summary>
	public int myCall;
	/// <summary>
	/// Bidding ceiling for a bot. SetMyHighestCall fills it once per deal and AnalyzeCardAndSetCall
	/// then adjusts it from the team status.
	/// </summary>
	int myHighestCallCanBe;

	/// <summary>
	/// Lets SetMyHighestCall run only on this seat's first bot call after InitialisePlayer resets
	/// it.
	/// </summary>
	bool isFirstTime;
	int NumOfJacksIhave;
	bool iShouldGiveDouble;
	bool iShouldGiveReDouble;
	bool iShouldSet7thTriumph;
	bool iShouldPlaySingleHand;
	/// <summary>
	/// Either a card name from CardMapReverse or a suit word. Only its first character matters,
	/// because trump checks compare triumphCardName[0] with card names.
	/// </summary>
	string triumphShouldBe;
	bool iHaveMarriage;

	private AudioSource audioSourcePlayer;
	public AudioClip turnAlertSound;

	//Bot AI variables
	int pass = 15;
	/// <summary>
	/// StartInactivityCountDown keeps ticking only while this is false. Setting it true ends the
	/// countdown without a kick.
	/// </summary>
	public bool iAmActive = true;

	void Awake () {
		// Only the bottom seat gets an AudioSource. The human branch of GiveMove plays the turn
		// alert through it.
		if(this.gameObject.name == "PlayerDOWN"){
			audioSourcePlayer = GetComponent<AudioSource>();
		}
	}

	// Use this for initialization
	void Start () {
		// Zero slots let InitialisePlayer assign myCards[i] by index rather than appending.
		for (int i = 0; i < 8; i++)
		{
			myCards.Add(0);
		}
		// Finds the shared animator by object name at start, replacing any value set in the
		// inspector.
		animator = GameObject.Find("OnlineGameController").GetComponent<MultiplayerAnimateCards>();


	}

	/// <summary>
	/// Each call appends eight more zeros. InitialisePlayer overwrites only the first myCards.Count
	/// slots.
	/// </summary>
	public void InitialiseRemainingCards ()
	{
		for (int i = 0; i < 8; i++)
		{
			myRemainingCards.Add(0);
		}
	}

	/// <summary>
	/// Resets the per-deal bot flags and copies this seat's hand from distributor.playerState into
	/// myCards and then into myRemainingCards. It also clears isMyTurn, so call it before the first
	/// GiveCall or GiveMove of a deal.
	/// </summary>
	public void InitialisePlayer()
	{

		myCall = 0;

		isFirstTime = true;
		isActivated = true;
		iShouldGiveDouble = false;
		iShouldGiveReDouble = false;
		iShouldSet7thTriumph = false;
		iShouldPlaySingleHand = false;
		iHaveMarriage = false;
		hasPassedCall = false;
		iAmActive = true; //Whether Active or in-active
		// Covers a call that arrives before Start has padded the list.
		if (myCards.Count == 0)
		{
			for (int i = 0; i < 8; i++)
			{
				myCards.Add(0);
			}
		}

		// Only the slots the distributor holds for this seat are overwritten; any later slots keep
		// their earlier values.
		for (int i = 0; i < distributor.playerState[this.playerID - 1].Count; i++)
		{
			myCards[i] = distributor.playerState[this.playerID - 1][i];
		}

		Debug.Log("Before Assigning to myRemainingCards, size is = " + myCards.Count + " " + myRemainingCards.Count);

		// If myRemainingCards is shorter than myCards, the plain copy throws partway. The catch
		// then redoes the whole copy, appending wherever a slot is missing.
		try {
			for (int i = 0; i < myCards.Count; i++)
			{
				myRemainingCards[i] = myCards[i];
			}
		}
		catch(System.ArgumentOutOfRangeException oe)
		{
			Debug.Log("Argument Out Of Range Exception " + oe);
			for (int i = 0; i < myCards.Count; i++)
			{
				if (i >= myRemainingCards.Count)
					myRemainingCards.Add (myCards [i]);
				else
					myRemainingCards[i] = myCards[i];
			}
			
		}
		Debug.Log("Size of myCards is = " + myCards.Count);

		isMyTurn = false;

	}

	/// <summary>
	/// Marks the turn and branches on seat type. A human gets the status marker, vibration and
	/// sound per UserInfo settings, and the inactivity countdown. A remote seat gets only the
	/// countdown. A local bot waits one second and then plays by itself, using the single-hand
	/// picker when MGC.isSingleHand is set.
	/// </summary>
	public IEnumerator GiveMove()
	{
		isMyTurn = true;
		Debug.Log("Now playing : " + playerID);
		if (!isBot)
		{
			myStatus.SetActive(true);
			iAmActive = false;
			StartCoroutine(StartInactivityCountDown());
			if (UserInfo.vibrateOnTurn == 1)
			{
				Handheld.Vibrate();
			}
			if (UserInfo.soundOnTurn == 1)
			{
				audioSourcePlayer.PlayOneShot(turnAlertSound, 1f);
			}
		}
		else if (isNetworkPlayer)
		{
			iAmActive = false;
			StartCoroutine(StartInactivityCountDown());
		}
		else
		{
			yield return new WaitForSeconds(1f);
			if (!MGC.isSingleHand)
			{
				AnalyzeCardAndGiveMove();
			}
			else
			{
				GiveMoveForSinglePlay();
			}
		}
	}

	/// <summary>
	/// Counts down from 45 in one-second ticks while iAmActive is false. Game over or a win by
	/// disconnect ends it early by setting iAmActive.
	/// </summary>
	IEnumerator StartInactivityCountDown()
	{
		int timeCounter = 45;
		if(!isBot)
			MGC.inactiveText.text = "Hurry up and Play a Card. Otherwise, opponent will win.";
		else
			MGC.inactiveText.text = "You will win, if Opponent doesn't play a Card within time.";

		// The panel first appears after 30 ticks, when timeCounter reaches 15, and then shows the
		// remaining seconds each tick.
		while (timeCounter > 0 && !iAmActive)
		{
			yield return new WaitForSeconds(1f);
			timeCounter--;
			Debug.Log("Give move within " + timeCounter + " seconds");
			if (timeCounter <= 15)
			{
				MGC.inactivityPanel.SetActive(true);
				MGC.inactivityTime.text = "" + timeCounter;
			}
			if (MGC.gameOver || MGC.wonByPlayerDisconnected)
				iAmActive = true;
		}
		// Only the human seat is kicked on timeout. A remote seat that runs out, or any seat that
		// played in time, just hides the panel.
		if (!iAmActive && !isBot)
		{
			MGC.PleaseKickMeOut();
		}
		else
		{
			MGC.inactivityPanel.SetActive(false);
		}
	}

	/// <summary>
	/// A human sees the call board. A remote seat shows "Thinking..." and waits for its call from
	/// the network. A local bot waits a random 1 to 2 seconds, computes its call, and sends it.
	/// </summary>
	public IEnumerator GiveCall()
	{
		Debug.Log("Now Calling Player: " + playerID);
		if (!isBot) {
			if (UserInfo.vibrateOnTurn == 1) {
				Handheld.Vibrate ();
			}
			Debug.Log ("showing call board");
			InstantiateCallBoard ();
		}
		else if (isNetworkPlayer)
		{
			myStatus.SetActive(true);
			myStatusText.text = "Thinking...";
		}
		else
		{
			myStatus.SetActive(true);
			myStatusText.text = "Thinking...";
			yield return new WaitForSeconds(Random.Range(1f, 2f));
			myCall = AnalyzeCardAndSetCall();
			// AnalyzeCardAndSetCall returns either 15 or a value of at least 16, so only a real
			// bid updates highestBid and highestBidderID.
			if (myCall != pass)
			{
				MGC.highestBid = myCall; MGC.highestBidderID = playerID;
				myStatusText.text = "" + myCall;
			}
			else
				myStatusText.text = "Pass";
			Debug.Log("Player : " + playerID + " Called " + myCall);
			// stopCounting is set before the call is passed to both controller methods with the
			// same value and seat.
			MGC.stopCounting = true;
			MGC.CallSendingMethod(myCall, playerID);
			MGC.SendMyCallToNextPlayer(myCall, playerID);

			yield break;
		}

	}

	/// <summary>
	/// A human opens the trump selector. A local bot copies triumphShouldBe into the controller,
	/// announces either the trump or the seventh-card choice, and starts CheckForDouble. A remote
	/// seat does nothing here.
	/// </summary>
	public void SelectTriumph()
	{
		Debug.Log("Player " + CardVariables.playerName[playerID] + " is setting triumph");
		if (!isBot)
		{
			InstantiateTriumphSelector();
		}
		else if (!isNetworkPlayer)
		{
			AnalyzeCardAndSetTriumph();
			MGC.stopCounting = true;
			if (!MGC.is7thCardTriumph)
				MGC.TrumpNameSendingMethod();
			else
			{
				StartCoroutine(GUIC.ShowMessage(CardVariables.playerName[playerID] + " will set 7th card as Trump"));
				MGC.SetSeventhTrumpSendingMethod();
			}
			Debug.Log("Calling CheckForDouble from SelectTriumph");
			StartCoroutine(MGC.CheckForDouble());
		}
	}

	/// <summary>
	/// Destroys every child object of this seat's transform and resets myCall. The card id lists
	/// are left unchanged.
	/// </summary>
	public void ClearCards()
	{
		myCall = 0;
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Shows the call board and sets the lowest call this seat may make. The board shows who holds
	/// the call only when highestBidderID is above zero, and the text depends on whether highestBid
	/// is above 15.
	/// </summary>
	void InstantiateCallBoard()
	{
		Debug.Log("Instantiating Call Board...");
		MGC.callBoard.SetActive(true);

		if (MGC.highestBidderID > 0)
		{
			if (MGC.highestBid > 15)
			{
				MGC.callStatusText.text = CardVariables.playerName[MGC.highestBidderID] + " Called " + MGC.highestBid;
			}
			else
			{
				MGC.callStatusText.text = "No One Took Call Yet!";
			}
		}
		else
		{
			MGC.callStatusText.text = string.Empty;
		}

		// highestBid minus 16 is the number of calls already taken. A seat other than
		// theAlphaBidder must also go one higher, while the alpha bidder may stay at the current
		// bid. Example: highestBid 18 and another alpha gives 2 + 1 = 3, so localCall is 19; if
		// this seat is alpha, localCall is 18. With no bid yet (15) and this seat alpha, the value
		// is -1, localCall is clamped to 16, and no button is disabled.
		int howManyDisabled = MGC.highestBid - 16;
		if (MGC.theAlphaBidder != playerID)
			howManyDisabled++;

		int localCall = 16 + howManyDisabled;
		if (localCall <= 15)
			localCall = 16;

		MGC.callButtonObject.SetActive(true);
		// Once a real bid exists, the alpha bidder sees stay and raise, and others see call and
		// raise. Confirm and the slider start hidden either way. Without a bid only the call
		// button is switched on.
		if (MGC.highestBid > 15)
		{

			if (MGC.theAlphaBidder == playerID)
			{
				MGC.callButtonObject.SetActive(false);
				MGC.stayButtonObject.SetActive(true);
				MGC.raiseButtonObject.SetActive(true);
				MGC.confirmButtonObject.SetActive(false);
				MGC.sliderObject.SetActive(false);
			}
			else
			{
				MGC.callButtonObject.SetActive(true);
				MGC.stayButtonObject.SetActive(false);
				MGC.raiseButtonObject.SetActive(true);
				MGC.confirmButtonObject.SetActive(false);
				MGC.sliderObject.SetActive(false);
			}
		}

		Debug.Log("Set in Slider = " + localCall);
		MGC.callSlider.GetComponent<Slider>().value = localCall;
		MGC.callButtonText.text = "" + localCall;
		MGC.stayButtonText.text = MGC.callButtonText.text;
		MGC.confirmButtonText.text = MGC.callButtonText.text;
		MGC.callBarText.text = MGC.callButtonText.text;

		for (int i = 0; i < howManyDisabled; i++)
		{
			var temp = MGC.callBoardButtons[i].GetComponent<Button>();
			temp.enabled = false;
			MGC.callBoardButtons[i].GetComponent<Image>().sprite = MGC.diabledButtonImage;
		}

		// Seeds the controller's human call and the slider's lower limit with the starting value,
		// so the human cannot go below it.
		MGC.humanUserCall = (int)MGC.callSlider.GetComponent<Slider>().value;
		MGC.validLimitOfCallSlider = MGC.humanUserCall;

	}

	/// <summary>
	/// Appends the seventh card id, so the hand then holds one more card than was dealt.
	/// </summary>
	public void InsertSeventhCard()
	{
		Debug.Log("Inserting Seventh Card");
		myRemainingCards.Add(MGC.seventhCardID);

		if (!isBot) animator.ShowSeventhCardInUserCard();
	}

	void InstantiateTriumphSelector()
	{
		MGC.triumphSelector.SetActive(true);
	}

	// Just for letting AI take over this points
	public void MoveTakenOverByAI()
	{
		// Uses the full bot logic even in single-hand mode. For the bottom seat the last branch of
		// AnalyzeCardAndGiveMove moves the card object itself.
		AnalyzeCardAndGiveMove();
	}

	/// <summary>
	/// Chooses an index into myRemainingCards and plays it. When globalMoveCounter is 1 the bot
	/// leads starting from its highest-point card; otherwise it follows the suit led by
	/// winnerOfLastHand, trumps, or discards. It then animates the card, sends the move, marks the
	/// id in cardTracker and removes it from the hand. One trump-reveal path returns early without
	/// playing.
	/// </summary>
	void AnalyzeCardAndGiveMove()
	{
		//Card Analysis Algorithm for Move taking
		int indexMoveCard = Random.Range(0, myRemainingCards.Count);
		int orgTriumph = 0;
		int triumphICanKill = 0;
		int extraTriumphsIHave = 0;

		// Trump counts are built only when this seat knows the trump: it has been shown, or this
		// seat won the bid.
		if (MGC.isTriumphCardShown || playerID == MGC.highestBidderID)
		{

			// orgTriumph counts trump ids not yet marked as played, including this hand's own.
			// Example: 6 unplayed with 2 in hand gives extraTriumphsIHave = 4.
			for (int index = 0; index < 32; index++)
			{
				string value = CardVariables.CardMapReverse[index + 1];
				if (value[0] == MGC.triumphCardName[0])
				{
					if (!MGC.cardTracker[index])
						orgTriumph++;
				}
			}

			for (int i = 0; i < myRemainingCards.Count; i++)
			{
				string value = CardVariables.CardMapReverse[myRemainingCards[i]];
				if (value[0] == MGC.triumphCardName[0])
				{
					triumphICanKill++;
				}
			}

			extraTriumphsIHave = orgTriumph - triumphICanKill;
			if (extraTriumphsIHave < 0)
				extraTriumphsIHave *= -1;
		}

		//Logical Implementation of Right/ideal/ Valid Card
		if (MGC.globalMoveCounter == 1)
		{
			// Lead case. Starts from the highest-point card in hand and may switch to a low card
			// depending on its point value and suit.
			indexMoveCard = IndexOfMaximalPointCard(false);
			int referenceCard = myRemainingCards[indexMoveCard]; //maxCard
			int referenceCardPoint = CardVariables.CardPoint[myRemainingCards[indexMoveCard]];
			string maximumCardName = CardVariables.CardMapReverse[referenceCard];
			int howManyCardsIHaveOfThisSuit = HowManyCardsIHaveOfSuit(maximumCardName);
			int howManyCardsOutThereOfThisSuit = HowManyCardsOutThereOfSuit(maximumCardName);

			Debug.Log("AI Check >  Max Card " + maximumCardName);

			//if maxCard is Jack && no more Jack out there
			if (referenceCardPoint == 3)
			{
				// A 3-point top card is led unless all eight of its suit are still unplayed and
				// this hand holds more than three of them. In that case the lowest non-trump card
				// goes instead.
				if (howManyCardsOutThereOfThisSuit == 8 && howManyCardsIHaveOfThisSuit > 3)
				{
					indexMoveCard = IndexOfMinimalPointCard(true);
				}
			}
			else if (referenceCardPoint == 2)
			{
				// expected3 is the last id of the top card's eight-card block. Example: card 14
				// gives ceil(1.75) = 2, so expected3 is 16. While that id is unplayed, the bot
				// holds the 2-point card back and leads low.
				int expected4 = (int)Mathf.Ceil(referenceCard / 8.0f);
				int expected3 = 8 * expected4;

				if (!(MGC.cardTracker[expected3 - 1]))
				{
					indexMoveCard = IndexOfMinimalPointCard(false);
					//if Triumph && myCards = min of remaining cards
					if (MGC.isTriumphCardShown || playerID == MGC.highestBidderID)
					{
						if (maximumCardName[0] == MGC.triumphCardName[0])
						{
							indexMoveCard = MinimumOfSuit(maximumCardName);
							string cardCheck = CardVariables.CardMapReverse[myRemainingCards[indexMoveCard]];
							// When the lowest trump ends with "Q", trump is still hidden, and the
							// id one above it is also in hand, the lowest non-trump card is led
							// instead.
							if (cardCheck.EndsWith("Q") && !MGC.isTriumphCardShown)
							{
								int castedValueForIndexing = myRemainingCards[indexMoveCard];
								if (myRemainingCards.IndexOf(castedValueForIndexing + 1) >= 0)
									indexMoveCard = IndexOfMinimalPointCard(true);
							}
						}
					}
				}
				else if (MGC.highestBidderID == playerID || MGC.isTriumphCardShown)
				{
					//if isTrump
					if (triumphICanKill == 1 && MGC.triumphCardName[0] == maximumCardName[0])
					{
						indexMoveCard = IndexOfMinimalPointCard(true);
					}
					else if (extraTriumphsIHave > 0)//if triumph
					{
						indexMoveCard = IndexOfMinimalPointCard(true);
					}
				}
				else
				{
					indexMoveCard = IndexOfMinimalPointCard(false);
				}
			}
			else if (MGC.is7thCardTriumph && playerID == MGC.highestBidderID && !MGC.isTriumphCardShown)
			{
				// Seventh-card bidder with trump still hidden. withem and withsmallestrem track
				// the highest and lowest trump ids in hand, with 40 above every id. myCards[6] is
				// also compared and is marked by index 6; if it wins either pick, the bot falls
				// back to its lowest non-trump card.
				int withem = -1;
				int withsmallestrem = 40;

				int WithinHandWithem = 0;
				int WithinHandWithsmallestrem = 0;

				for (int i = 0; i < myRemainingCards.Count; i++)
				{
					string valerem = CardVariables.CardMapReverse[myRemainingCards[i]];

					if (valerem[0] == MGC.triumphCardName[0])
					{
						if (myRemainingCards[i] > withem)
						{
							WithinHandWithem = i;
							withem = myRemainingCards[i];
						}
						if (myRemainingCards[i] < withsmallestrem)
						{
							withsmallestrem = myRemainingCards[i];
							WithinHandWithsmallestrem = i;
						}
					}
				}
				if (myCards[6] > withem)
				{
					WithinHandWithem = 6;
					withem = myCards[6];
				}
				if (myCards[6] < withsmallestrem)
				{
					WithinHandWithsmallestrem = 6;
					withsmallestrem = myCards[6];
				}
				// withem % 8 == 0 means the highest trump is the last id of its block (for example
				// 24), and then that card is led. Otherwise the lowest trump is led.
				if (withem % 8 != 0)
				{
					if (WithinHandWithsmallestrem != 6)
						indexMoveCard = WithinHandWithsmallestrem;
					else
						indexMoveCard = IndexOfMinimalPointCard(true);
				}
				else
				{
					if (WithinHandWithem != 6)
						indexMoveCard = WithinHandWithem;
					else
						indexMoveCard = IndexOfMinimalPointCard(true);
				}
			}
			//if isTrump
			else if (MGC.isTriumphCardShown || playerID == MGC.highestBidderID)
			{
				if (maximumCardName[0] == MGC.triumphCardName[0])
				{
					indexMoveCard = IndexOfMinimalPointCard(true);
				}
			}
			else
			{
				// Without trump knowledge the trump exclusion inside IndexOfMinimalPointCard has
				// no effect, so any suit may be chosen.
				indexMoveCard = IndexOfMinimalPointCard(true);
			}

			Debug.Log("AI Check > Finally gave " + myRemainingCards[indexMoveCard]);

		}
		else //Other Than 1st turn
		{
			// The led card is the one from winnerOfLastHand's slot in PreviousHandCards.
			int previousCardByOpponent = MGC.PreviousHandCards[MGC.winnerOfLastHand - 1];
			// Starts true and is cleared as soon as a held card of the led suit is found, so false
			// below means the bot can follow suit.
			bool isFollowingSuit = true;
			string previousCardName = CardVariables.CardMapReverse[previousCardByOpponent];

			int howManyCardsIHaveOfThisSuit = HowManyCardsIHaveOfSuit(previousCardName);
			int howManyCardsOutThereOfThisSuit = HowManyCardsOutThereOfSuit(previousCardName);
			int absoluteDifference = howManyCardsIHaveOfThisSuit - howManyCardsOutThereOfThisSuit;
			if (absoluteDifference < 0)
				absoluteDifference *= -1;

			//Checking if has that cards of suit
			for (int i = 0; i < myRemainingCards.Count; i++)
			{
				string value = CardVariables.CardMapReverse[myRemainingCards[i]];
				if (value[0] == previousCardName[0])
				{
					isFollowingSuit = false;
				}
			}

			//If I have card of suit
			if (!isFollowingSuit)
			{
				// Indexes in myRemainingCards of the highest and lowest held ids of the led suit.
				int maximumCard = MaximumOfSuit(previousCardName);
				int MinimumCard = MinimumOfSuit(previousCardName);

				bool isTriumphInThisHand = false;
				// Partner seat: 1 maps to 3, 2 to 4, 3 to 1, 4 to 2.
				int myPartner = playerID <= 2 ? playerID + 2 : playerID - 2;
				// Last id of the led card's block, for example 8 * ceil(19 / 8) = 24.
				int checkerPreviousCard = (int)Mathf.Ceil(previousCardByOpponent / 8.0f);
				int checkerPreviousCardOther = 8 * checkerPreviousCard;

				// Only once trump is public does a trump already on the table make the bot give
				// its lowest card of the suit.
				if (MGC.isTriumphCardShown)
				{
					for (int tick = 0; tick < 4; tick++)
					{
						if (MGC.PreviousHandCards[tick] != 0)
						{
							string kwa = CardVariables.CardMapReverse[MGC.PreviousHandCards[tick]];
							if (kwa[0] == MGC.triumphCardName[0])
							{
								isTriumphInThisHand = true;
								break;
							}
						}
					}
				}

				// Fourth to play. If the partner is winning, the bot adds its highest card of the
				// suit. Otherwise it plays that card only when it beats the table's best of the
				// led suit, and its lowest card if not.
				if (MGC.globalMoveCounter > 3)
				{
					if (!isTriumphInThisHand)
					{
						int maxCardOnTableInThisHand = CurrentMaxCardOnTable();

						if (isMyPartnerWinning())
						{
							Debug.Log("partner of player " + playerID + " is winning.");
							indexMoveCard = maximumCard;
						}
						else
						{
							if (myRemainingCards[maximumCard] > maxCardOnTableInThisHand)
								indexMoveCard = maximumCard;
							else
								indexMoveCard = MinimumCard;
						}
					}
					else
					{
						indexMoveCard = MinimumCard;
					}
				}
				else if (MGC.globalMoveCounter > 2)
				{
					// Third to play. Same beat-or-duck rule, but a 2-point winner is held back
					// unless the partner's card on the table is the top id of the led block.
					if (!isTriumphInThisHand)
					{
						int maxCardOnTableInThisHand = CurrentMaxCardOnTable();

						if (myRemainingCards[maximumCard] > maxCardOnTableInThisHand)
						{
							indexMoveCard = maximumCard;
							int points = CardVariables.CardPoint[myRemainingCards[maximumCard]];
							if (points == 2 && MGC.PreviousHandCards[myPartner - 1] != checkerPreviousCardOther)
							{
								indexMoveCard = MinimumCard; // don't waste high number points
							}
						}
						else
						{
							indexMoveCard = MinimumCard;
						}
					}
					else
					{
						indexMoveCard = MinimumCard;
					}
				}
				else
				{
					// Second to play. A 2-point winner is held back while the led block's top id
					// is still unplayed.
					if (!isTriumphInThisHand)
					{
						int maxCardOnTableInThisHand = CurrentMaxCardOnTable();

						if (myRemainingCards[maximumCard] > maxCardOnTableInThisHand)
						{
							indexMoveCard = maximumCard;
							int points = CardVariables.CardPoint[myRemainingCards[maximumCard]];
							if (points == 2 && !MGC.cardTracker[checkerPreviousCardOther - 1])
							{
								indexMoveCard = MinimumCard; // don't waste high number points
							}

						}
						else
						{
							indexMoveCard = MinimumCard;
						}
					}
					else
					{
						indexMoveCard = MinimumCard;
					}
				}

			}
			//If I don't have card of suit
			else
			{
				// Cannot follow suit. If trump is hidden the bot either reveals it or plays the
				// highest card of its longest suit. After a reveal, with no seventh-card trump and
				// no trump reported for opponents, the method returns and plays no card in this
				// call.
				bool giveMoveWithoutTrump = false;
				bool shouldSeeTriumph = false;
				int myPartner = playerID <= 2 ? playerID + 2 : playerID - 2;

				// When trump is already public, both flags stay false and the choice falls to the
				// partner-winning checks below.
				if (!MGC.isTriumphCardShown)
				{
					if (ShouldISeeTriumph())
					{
						StartCoroutine(GUIC.ShowMessage(CardVariables.playerName[playerID] + " has revealed the trump"));
						MGC.ShowTriumphCardForBot(playerID);
						if (!MGC.is7thCardTriumph && !MGC.IsOpponentGotAnyTriumph())
							return;
					}
					else
					{
						shouldSeeTriumph = true;
					}
				}

				// The just-revealed flag is used once: the bot trumps with its lowest trump if it
				// has one, then clears the flag.
				if (MGC.triumphJustBeenRevealed)
				{
					indexMoveCard = IndexOfMinimalTriumph();
					if (indexMoveCard == -1)
						giveMoveWithoutTrump = true;

					if (giveMoveWithoutTrump)
					{
						indexMoveCard = IndexOfMinimalPointCard(false);
					}

					MGC.triumphJustBeenRevealed = false;
				}
				else if (shouldSeeTriumph)
				{
					indexMoveCard = OneOfMaximumAmountCard(true);
				}
				else if (!isMyPartnerWinning())
				{
					// Opponent is winning. The loop scans the seats that already played this trick
					// for the highest trump id on the table and which seat played it.
					bool isTriumphOnTable = false;
					int maxValueTriumphCard = -1;
					int turnCount = 0; //with respect to globalMoveCounter

					// Walks seats from winnerOfLastHand up to just before this seat, wrapping from
					// 4 back to 1. Example: leader 3 and this seat 2 visits 3, 4 and 1.
					for (int i = MGC.winnerOfLastHand; i != playerID; i = i == 4 ? 1 : i+1)
					{
						string cardName = CardVariables.CardMapReverse[MGC.PreviousHandCards[i - 1]];
						if (cardName[0] == MGC.triumphCardName[0] && MGC.PreviousHandCards[i - 1] > maxValueTriumphCard)
						{
							isTriumphOnTable = true;
							maxValueTriumphCard = MGC.PreviousHandCards[i - 1];
							turnCount = i;
						}
					}

					// With no trump on the table the bot plays its lowest trump. The -1 this gives
					// when none is held is handled after the chain.
					int minimalTriumph = IndexOfMinimalTriumph();
					if (!isTriumphOnTable)
					{
						indexMoveCard = minimalTriumph;
					}
					else if (minimalTriumph == -1)
					{
						indexMoveCard = IndexOfMinimalPointCard(false);
					}
					else if (turnCount == myPartner)
					{
						// Random.Range with ints excludes the upper bound, so this yields 1 to 3.
						// Only 2 is even, so there is a one-in-three chance of playing the highest
						// card of the longest suit.
						int randomNumAF = UnityEngine.Random.Range(1, 4);
						if (randomNumAF % 2 == 0)
						{
							indexMoveCard = OneOfMaximumAmountCard(true);
						}
						else
						{
							indexMoveCard = IndexOfMinimalPointCard(true);
						}
					}
					else if (myRemainingCards[minimalTriumph] > maxValueTriumphCard)
						indexMoveCard = minimalTriumph;
					else
					{
						// maxix becomes the smallest held trump above the table's top trump, with
						// 40 meaning none. Points already on the table decide whether to spend it.
						var maxix = 40;

						for (int i = 0; i < myRemainingCards.Count; i++)
						{
							var val = CardVariables.CardMapReverse[myRemainingCards[i]];

							if (val[0] == MGC.triumphCardName[0] && myRemainingCards[i] > maxValueTriumphCard && maxix > myRemainingCards[i])
							{
								maxix = myRemainingCards[i];
							}

						}

						var tempPoint = 0;
						for (int tick = 0; tick < 4; tick++)
						{
							if (MGC.PreviousHandCards[tick] != 0)
							{
								tempPoint += CardVariables.CardPoint[MGC.PreviousHandCards[tick]];
							}
						}


						// Two or more points on the table always overtrumps. Exactly one point
						// overtrumps only when the two team totals sum to more than 25. Otherwise
						// the bot discards its lowest non-trump card.
						if (maxix != 40)
						{
							if (tempPoint >= 2)
							{
								indexMoveCard = myRemainingCards.IndexOf(maxix);
							}
							else if (tempPoint == 1)
							{
								if ((MGC.upDownTeamPoint + MGC.leftRightTeamPoint) > 25)
									indexMoveCard = myRemainingCards.IndexOf(maxix);
								else
									indexMoveCard = IndexOfMinimalPointCard(true);
							}
							else
							{
								indexMoveCard = IndexOfMinimalPointCard(true);
							}
						}
						else
						{
							indexMoveCard = IndexOfMinimalPointCard(true);
						}

					}

					// -1 here can only come from IndexOfMinimalTriumph when no trump is held.
					if (indexMoveCard == -1)
					{
						indexMoveCard = IndexOfMinimalPointCard(false);
					}
				}
				else
				{
					// Partner is winning, so the bot adds its highest-point non-trump card. If
					// every held card is trump, it falls back to the highest-point card overall.
					int maximumPoint = -1;
					for (int index = 0; index < myRemainingCards.Count; index++)
					{
						string cardName = CardVariables.CardMapReverse[myRemainingCards[index]];
						int cardPoint = CardVariables.CardPoint[myRemainingCards[index]];

						if (cardName[0] != MGC.triumphCardName[0])
						{
							if (cardPoint > maximumPoint)
							{
								maximumPoint = cardPoint;
								indexMoveCard = index;
							}
						}

					}
					if (maximumPoint == -1)
						indexMoveCard = IndexOfMaximalPointCard(false);
				}

			}

		}//end of else (not first turn)

		//Now we ave to give move called indexMoveCard
		if (playerID == CardVariables.playerRIGHT)
		{
			// cardPrefabs is indexed by card id minus one.
			StartCoroutine(animator.ShowCardsOfRight(MGC.cardPrefabs[myRemainingCards[indexMoveCard] - 1]));
		}
		else if (playerID == CardVariables.playerUP)
		{
			StartCoroutine(animator.ShowCardsOfUp(MGC.cardPrefabs[myRemainingCards[indexMoveCard] - 1]));
		}
		else if (playerID == CardVariables.playerLEFT)
		{
			StartCoroutine(animator.ShowCardsOfLeft(MGC.cardPrefabs[myRemainingCards[indexMoveCard] - 1]));
		}
		else
		{
			//play card for down player if it exceeds time limit

			//find corresponding card clicked
			string nameOfTriumphCardSet = CardVariables.CardMapReverse[myRemainingCards[indexMoveCard]];
			Debug.Log("For AI took over : " + nameOfTriumphCardSet + " will be played.");
			// The bottom seat's card object is found by a tag equal to the card name. It is marked
			// clicked, tweened to the table, removed from sortedCardObject, and the rest of the
			// hand is laid out again.
			GameObject triumphCardClicked = GameObject.FindGameObjectWithTag(nameOfTriumphCardSet);
			MultiplayerCardController cardController = triumphCardClicked.GetComponent<MultiplayerCardController>();
			cardController.isClicked = true;
			isMyTurn = false;
			myStatus.SetActive(false);
			iTween.MoveTo(triumphCardClicked.gameObject, iTween.Hash("z", 4f, "x", 0f, "islocal", true, "time", 0.4f));
			iTween.ScaleTo(triumphCardClicked.gameObject, iTween.Hash("x", 1.75f, "y", 2.25f, "z", 1f, "islocal", true));
			animator.sortedCardObject.RemoveAt(animator.sortedCardObject.IndexOf(triumphCardClicked));
			animator.UpdateCardPositions();
		}

		// Both sends and the cardTracker update read myRemainingCards[indexMoveCard], so RemoveAt
		// must stay last.
		MGC.stopCounting = true;
		MGC.MoveSendingMethod(playerID, myRemainingCards[indexMoveCard]);
		MGC.SendMyMoveToNextPlayer(playerID, myRemainingCards[indexMoveCard]);
		MGC.cardTracker[(myRemainingCards[indexMoveCard]) - 1] = true;
		myRemainingCards.RemoveAt(indexMoveCard);
	}

	/// <summary>
	/// Counts every held card whose first character matches cardName's, including cardName itself
	/// if it is in hand.
	/// </summary>
	int HowManyCardsIHaveOfSuit(string cardName)
	{
		int iHaveThoseCard = 0; //dont include the asked card
		for (int i = 0; i < myRemainingCards.Count; i++)
		{
			string value = CardVariables.CardMapReverse[myRemainingCards[i]];
			if (value[0] == cardName[0])
			{
				iHaveThoseCard++;
			}
		}
		return iHaveThoseCard;
	}

	/// <summary>
	/// Counts unplayed ids in the suit's block, including those in this hand. Any first letter
	/// other than S, H or C falls to 25–32.
	/// </summary>
	int HowManyCardsOutThereOfSuit(string cardName)
	{
		int outThereHasThoseCard = 0;
		if (cardName[0] == 'S')
		{
			for (int i = 1; i <= 8; i++)
			{
				if (!MGC.cardTracker[i - 1])
				{
					outThereHasThoseCard++;
				}
			}
		}
		else if (cardName[0] == 'H')
		{
			for (int i = 9; i <= 16; i++)
			{
				if (!MGC.cardTracker[i - 1])
				{
					outThereHasThoseCard++;
				}
			}
		}
		else if (cardName[0] == 'C')
		{
			for (int i = 17; i <= 24; i++)
			{
				if (!MGC.cardTracker[i - 1])
				{
					outThereHasThoseCard++;
				}
			}
		}
		else
		{
			for (int i = 25; i <= 32; i++)
			{
				if (!MGC.cardTracker[i - 1])
				{
					outThereHasThoseCard++;
				}
			}
		}

		return outThereHasThoseCard;
	}


	/// <summary>
	/// Highest id of the led suit among the non-zero trick slots, or -1 if there is none. Higher
	/// ids within a suit are treated as stronger throughout this class.
	/// </summary>
	int CurrentMaxCardOnTable()
	{
		int currMax = -1;
		int firstCard = MGC.PreviousHandCards[MGC.winnerOfLastHand - 1];
		string firstCardName = CardVariables.CardMapReverse[firstCard];

		for (int i = 0; i < 4; i++)
		{
			if (MGC.PreviousHandCards[i] != 0)
			{
				string cardName = CardVariables.CardMapReverse[MGC.PreviousHandCards[i]];
				if (cardName[0] == firstCardName[0] && currMax < MGC.PreviousHandCards[i])
				{
					currMax = MGC.PreviousHandCards[i];
				}
			}
		}

		return currMax;
	}


	/// <summary>
	/// Index of the lowest-id trump in hand, or -1 if none is held; 40 is above every id.
	/// </summary>
	int IndexOfMinimalTriumph()
	{
		var minCardIndex = 40; 
		var index = -1; 

		for (int i = 0; i < myRemainingCards.Count; i++)
		{
			var value = CardVariables.CardMapReverse[myRemainingCards[i]];
			if (value[0] == MGC.triumphCardName[0])
			{
				if (myRemainingCards[i] < minCardIndex)
				{
					minCardIndex = myRemainingCards[i];
					index = i;
				}
			}
		}
		return index;
	}

	/// <summary>
	/// Fourth to play reveals unless the partner is winning. Second to play always reveals.
	/// </summary>
	bool ShouldISeeTriumph()
	{
		if (MGC.globalMoveCounter > 3)
		{
			if (isMyPartnerWinning())
				return false;
			else
				return true;
		}
		else if(MGC.globalMoveCounter > 2)
		{
			// For the third seat, uses the same seat formula as myPartner elsewhere. It skips
			// revealing when that seat's card is the last id of its block, for example 8 or 32.
			int opponentID = playerID <= 2 ? playerID + 2 : playerID - 2;
			if (MGC.PreviousHandCards[opponentID - 1] % 8 == 0)
				return false;
			else
				return true;
		}
		else
			return true;
	}

	/// <summary>
	/// Can be true only when globalMoveCounter is 3. With trump hidden and from round two on, it
	/// judges by the point value of the partner's card. With trump shown, it is true only when no
	/// trump remains outside this hand.
	/// </summary>
	bool isMyPartnerProbablyWinning()
	{
		int myPartner = playerID <= 2 ? playerID + 2 : playerID - 2;

		if (MGC.globalMoveCounter == 2)
		{
			return false;
		}
		else if (MGC.globalMoveCounter == 3)
		{
			if (!MGC.isTriumphCardShown)
			{
				if (MGC.globalRoundCounter > 1)
				{
					int cardPlayedByPartner = MGC.PreviousHandCards[myPartner - 1];
					string cardNamePlayedByMyPartner = CardVariables.CardMapReverse[cardPlayedByPartner];
					int cardPointPlayedByMyPartner = CardVariables.CardPoint[cardPlayedByPartner];

					int howManyCardsIHaveOfThisSuit = HowManyCardsIHaveOfSuit(cardNamePlayedByMyPartner);
					int howManyCardsOutThereOfThisSuit = HowManyCardsOutThereOfSuit(cardNamePlayedByMyPartner);
					int absoluteDifference = howManyCardsIHaveOfThisSuit - howManyCardsOutThereOfThisSuit;
					if (absoluteDifference < 0)
						absoluteDifference *= -1;

					int expected4 = (int)Mathf.Ceil(cardPlayedByPartner / 8.0f);
					int expected3 = 8 * expected4;

					// With a 3-point partner card, holding one or two of that suit gives false.
					// Holding none gives false if the leader's card in PreviousRoundCards was the
					// same suit. Any other case gives true.
					if (cardPointPlayedByMyPartner == 3)
					{
						if (howManyCardsIHaveOfThisSuit == 2 || howManyCardsIHaveOfThisSuit == 1)
						{
							return false;
						}
						else if (howManyCardsIHaveOfThisSuit == 0)
						{
							int leadingTurn = -1;
							if (playerID == 2)
								leadingTurn = 1;
							else if (playerID == 3)
								leadingTurn = 4;
							else
								leadingTurn = 3;

							string leadingCardName = CardVariables.CardMapReverse[MGC.PreviousRoundCards[MGC.globalIndex - leadingTurn]];
							if (leadingCardName[0] == cardNamePlayedByMyPartner[0])
							{
								return false;
							}
						}
						return true;
					}
					else if (cardPointPlayedByMyPartner == 2)
					{
						// A 2-point partner card is judged winning only when its block's top id is
						// already played.
						if (MGC.cardTracker[expected3 - 1])
							return true;
						else if (myRemainingCards.IndexOf(expected3) >= 0)
							return false;
						return false;
					}
					else
					{
						return false;
					}

				}
				else
					return false;
			}
			else
			{
				// extra is unplayed trumps minus held trumps. At zero or below, the partner wins
				// with a 3-point card, a 2-point card whose top id is played, or a 1-point card
				// whose top two ids are played.
				int HowManyTriumphIHave = HowManyCardsIHaveOfSuit(MGC.triumphCardName);
				int HowManyTriumphOut = HowManyCardsOutThereOfSuit(MGC.triumphCardName);
				int cardPlayedByPartner = MGC.PreviousHandCards[myPartner - 1];
				int cardPointPlayedByMyPartner = CardVariables.CardPoint[cardPlayedByPartner];
				int extra = HowManyTriumphOut - HowManyTriumphIHave;
				int expected4 = (int)Mathf.Ceil(cardPlayedByPartner / 8.0f);
				int expected3 = 8 * expected4;
				if (extra <= 0)
				{
					if (cardPointPlayedByMyPartner == 3)
						return true;
					if (cardPointPlayedByMyPartner == 2 && MGC.cardTracker[expected3 - 1])
						return true;
					if (cardPointPlayedByMyPartner == 1 && MGC.cardTracker[expected3 - 1] && MGC.cardTracker[expected3 - 2])
						return true;
					return false;
				}
				else
					return false;
			}
		}
		else
			return false;
	}

	/// <summary>
	/// Bot play while one seat plays the single hand. This seat follows the card that seat has on
	/// the table.
	/// </summary>
	void GiveMoveForSinglePlay()
	{
		//Do Analysis on Card to Give Move
		int index = 0;
		int pointingHand = MGC.PreviousHandCards[MGC.whoWantsToPlaySingleHand - 1];
		bool isFollowingSuit = true;

		// The single-hand player itself plays index 0, the first remaining card.
		if (MGC.whoWantsToPlaySingleHand == playerID)
		{
			//give anything
		}
		else
		{

			string cardName = CardVariables.CardMapReverse[pointingHand];

			//number : get max and min value for particular suit
			int maximumCardIndex = -1;
			int minimumCardIndex = 40;
			int indexForMaximum = 0;
			int indexForMinimum = 0;
			for (int i = 0; i < myRemainingCards.Count; i++)
			{
				string localCardName = CardVariables.CardMapReverse[myRemainingCards[i]];

				if (cardName[0] == localCardName[0])
				{
					isFollowingSuit = false;
					if (myRemainingCards[i] > maximumCardIndex)
					{
						maximumCardIndex = myRemainingCards[i];
						indexForMaximum = i;
					}
					if (myRemainingCards[i] < minimumCardIndex)
					{
						minimumCardIndex = myRemainingCards[i];
						indexForMinimum = i;
					}
				}
			}

			// With the suit, the bot plays its highest card if it beats the single player's card
			// and its lowest if not. Without the suit, it plays its lowest-point card.
			if (!isFollowingSuit)
			{
				if (maximumCardIndex > pointingHand)
				{
					//give max value of that suit
					index = indexForMaximum;
				}
				else
				{
					//give min value of that suit
					index = indexForMinimum;
				}
			}
			else
			{
				index = IndexOfMinimalPointCard(false);
			}
		}

		// Only the right, up and left seats are animated here; nothing is drawn for the bottom
		// seat.
		if (playerID == CardVariables.playerRIGHT)
		{
			StartCoroutine(animator.ShowCardsOfRight(MGC.cardPrefabs[myRemainingCards[index] - 1]));
		}
		else if (playerID == CardVariables.playerUP)
		{
			StartCoroutine(animator.ShowCardsOfUp(MGC.cardPrefabs[myRemainingCards[index] - 1]));
		}
		else if (playerID == CardVariables.playerLEFT)
		{
			StartCoroutine(animator.ShowCardsOfLeft(MGC.cardPrefabs[myRemainingCards[index] - 1]));
		}

		// Unlike AnalyzeCardAndGiveMove, this path does not mark cardTracker or set stopCounting.
		MGC.MoveSendingMethod(playerID, myRemainingCards[index]);
		MGC.SendMyMoveToNextPlayer(playerID, myRemainingCards[index]);
		myRemainingCards.RemoveAt(index);
	}

	/// <summary>
	/// Can be true only when this seat plays fourth. It follows the cards played since the leader:
	/// the highest led-suit id leads until a trump appears (when trump is shown), and from then on
	/// the highest trump leads. It is true when that final leader is the partner.
	/// </summary>
	bool isMyPartnerWinning()
	{
		int myPartner = playerID <= 2 ? playerID + 2 : playerID - 2;
		if (MGC.globalMoveCounter > 3)
		{
			int winningTurn = MGC.winnerOfLastHand;
			int tak = winningTurn;
			int triumphMax = -1;
			bool isTriumphInAction = false;
			string cardName = CardVariables.CardMapReverse[MGC.PreviousHandCards[tak - 1]];

			for (int i = winningTurn; i != playerID; i = i == 4 ? 1 : i+ 1)
			{
				string cardName2 = CardVariables.CardMapReverse[MGC.PreviousHandCards[i - 1]];
				if (MGC.isTriumphCardShown && cardName2[0] == MGC.triumphCardName[0])
				{
					if (MGC.PreviousHandCards[i - 1] > triumphMax)
					{
						tak = i;
						triumphMax = MGC.PreviousHandCards[i - 1];
					}
					isTriumphInAction = true;
				}
				// Once any trump has been seen, led-suit cards can no longer take the lead.
				if (!isTriumphInAction && cardName2[0] == cardName[0] && MGC.PreviousHandCards[i - 1] > MGC.PreviousHandCards[tak - 1])
				{
					tak = i;
				}
			}
					
			if (tak == myPartner)
				return true;
			else
				return false;
		}
		else
			return false;

	}

	/// <summary>
	/// Counts held cards per suit, skipping trump when it is known and excludingTrump is set, and
	/// finds every suit with the top count. Among those suits it returns the lowest-point card,
	/// with ties going to the lower id. An empty hand returns 0.
	/// </summary>
	int IndexOfMinimalPointCard(bool excludingTrump)
	{
		int[] points = {0, 0, 0, 0};
		int maximumInPoints = -1;
		List<int> maximumIndexOfPoints = new List<int>();

		for (int i = 0; i < myRemainingCards.Count; i++)
		{
			string value = CardVariables.CardMapReverse[myRemainingCards[i]];
			if (excludingTrump && ((MGC.isTriumphCardShown || playerID == MGC.highestBidderID) && value[0] == MGC.triumphCardName[0]))
			{
				continue;
			}
			// Folds the suit letter's character code into a slot from 0 to 3. Example: 'S' is 83,
			// 83 % 10 = 3, 3 % 7 = 3; 'C' is 67, giving 7, then 0. indexMap maps a slot back to
			// its letter.
			int value2 = value[0];
			value2 = value2 % 10;
			value2 = value2 % 7;
			points[value2]++;
		}

		for (int i = 0; i < 4; i++)
		{
			if (points[i] > maximumInPoints)
			{
				maximumInPoints = points[i];
			}
		}

		// Every suit tied for the largest count is kept, so a tie is settled by card point and id,
		// not by suit.
		for (int i = 0; i < 4; i++)
		{
			if (points[i] == maximumInPoints)
			{
				maximumIndexOfPoints.Add(i);
			}
		}

		//getting min value of of that type
		//give that small card, so that the huge output is reduced
		int indexUsedToGiveMove = 0;
		// index starts at 10, above the card point values compared here, so the first matching
		// card is always taken.
		int index = 10, temp;
		for (int i = 0; i < maximumIndexOfPoints.Count; i++)
		{
			char type = CardVariables.indexMap[maximumIndexOfPoints[i]];
			for (int j = 0; j < myRemainingCards.Count; j++)
			{
				string cardName = CardVariables.CardMapReverse[myRemainingCards[j]];
				temp = CardVariables.CardPoint[myRemainingCards[j]];
				if (type == cardName[0] && temp < index)
				{
					indexUsedToGiveMove = j;
					index = temp;
				}
				else if (type == cardName[0] && (temp == index && myRemainingCards[j] < myRemainingCards[indexUsedToGiveMove]))
				{
					indexUsedToGiveMove = j;
					index = temp;
				}
			}
		}
		maximumIndexOfPoints.Clear();
		return indexUsedToGiveMove;
	}

	/// <summary>
	/// Returns the index of the highest-point card, keeping the first one on ties. A result of -1
	/// (empty hand or all cards skipped) falls back to the minimal point card.
	/// </summary>
	int IndexOfMaximalPointCard(bool excludingTrump)
	{
		int maximumCardIndex = -1;
		int indexOfMaxCard = -1;
		for (int i = 0; i < myRemainingCards.Count; i++)
		{
			int cardPoint = CardVariables.CardPoint[myRemainingCards[i]];

			if (excludingTrump)
			{
				if (MGC.isTriumphCardShown || playerID == MGC.highestBidderID)
				{
					string cardName = CardVariables.CardMapReverse[myRemainingCards[i]];

					if (cardName[0] == MGC.triumphCardName[0]) //Exclude Trumph :: Trumph Because isTriumphCardShown
						continue;
				}
			}

			if (cardPoint > maximumCardIndex)
			{
				maximumCardIndex = cardPoint;
				indexOfMaxCard = i;
			}
		}
		Debug.Log("Index of Maximal Point Card = " + indexOfMaxCard);
		// Every card can be skipped only when excludingTrump is set and all held cards are trump.
		if (indexOfMaxCard == -1)
			return IndexOfMinimalPointCard(false);
		return indexOfMaxCard;
	}

	/// <summary>
	/// Same suit counting as IndexOfMinimalPointCard, but returns the highest-point card of the
	/// longest suits, with ties going to the higher id.
	/// </summary>
	int OneOfMaximumAmountCard(bool excludingTrump)
	{
		int[] points = {0, 0, 0, 0};
		int maximumInPoints = -1;
		List<int> maximumIndexOfPoints = new List<int>();

		for (int i = 0; i < myRemainingCards.Count; i++)
		{
			string value = CardVariables.CardMapReverse[myRemainingCards[i]];
			if (excludingTrump && ((MGC.isTriumphCardShown || playerID == MGC.highestBidderID) && value[0] == MGC.triumphCardName[0]))
			{
				continue;
			}
			int value2 = value[0];
			value2 = value2 % 10;
			value2 = value2 % 7;
			points[value2]++;
		}

		for (int i = 0; i < 4; i++)
		{
			if (points[i] > maximumInPoints)
			{
				maximumInPoints = points[i];
			}
		}

		for (int i = 0; i < 4; i++)
		{
			if (points[i] == maximumInPoints)
			{
				maximumIndexOfPoints.Add(i);
			}
		}

		//getting max value of of that type
		int indexUsedToGiveMove = 0;
		// The -10 start lets the first matching card of a chosen suit always win.
		maximumInPoints = -10;
		int temp;
		for (int i = 0; i < maximumIndexOfPoints.Count; i++)
		{
			char type = CardVariables.indexMap[maximumIndexOfPoints[i]];
			for (int j = 0; j < myRemainingCards.Count; j++)
			{
				string cardName = CardVariables.CardMapReverse[myRemainingCards[j]];
				temp = CardVariables.CardPoint[myRemainingCards[j]];
				if (type == cardName[0] && temp > maximumInPoints)
				{
					indexUsedToGiveMove = j;
					maximumInPoints = temp;
				}
				else if (type == cardName[0] && (temp == maximumInPoints && myRemainingCards[j] > myRemainingCards[indexUsedToGiveMove]))
				{
					indexUsedToGiveMove = j;
					maximumInPoints = temp;
				}
			}
		}
		maximumIndexOfPoints.Clear();
		return indexUsedToGiveMove;
	}

	/// <summary>
	/// Index of the lowest held id of the suit, or -1 if none; 40 is above every id.
	/// </summary>
	int MinimumOfSuit(string cardName)
	{
		int minCardIndex = 40; int index = -1; //Index for remaining cards
		for (int i = 0; i < myRemainingCards.Count; i++)
		{
			var value = CardVariables.CardMapReverse[myRemainingCards[i]];
			if (value[0] == cardName[0])
			{
				if (myRemainingCards[i] < minCardIndex)
				{
					minCardIndex = myRemainingCards[i];
					index = i;
				}
			}
		}
		return index;
	}

	/// <summary>
	/// Index of the highest held id of the suit, or -1 if none.
	/// </summary>
	int MaximumOfSuit(string cardName)
	{
		int maxCard = -1; int index = -1;
		for (int i = 0; i < myRemainingCards.Count; i++)
		{
			string value = CardVariables.CardMapReverse[myRemainingCards[i]];
			if (value[0] == cardName[0])
			{
				if (myRemainingCards[i] > maxCard)
				{
					maxCard = myRemainingCards[i];
					index = i;
				}
			}
		}
		return index;
	}

	/// <summary>
	/// Passes (15) whenever the partner holds the bid. On the first call it computes the ceiling
	/// and adjusts it by team status. Then the alpha bidder stays at highestBid, or opens at 16
	/// when nobody has bid and its ceiling is above 15. Others raise by one while below the
	/// ceiling. Example: ceiling 19 and highestBid 17 gives 18; at 19 it passes.
	/// </summary>
	int AnalyzeCardAndSetCall()
	{
		if (IsHighestBidderInMyTeam())
			return 15;

		if (isFirstTime)
		{
			SetMyHighestCall();
			Debug.Log("Player " + playerID + "'s highest Call can be " + myHighestCallCanBe);

			// Even seats read upDownTeamStatus and odd seats leftRightTeamStatus. A strong own
			// team against an opponent between -3 and 5 lifts the ceiling to 24 or 25, since the
			// int upper bound is excluded. A ceiling below 20 also flags seventh-card trump, and a
			// weak own team (-4 or below) caps the ceiling at 18.
			if (playerID % 2 == 0)
			{
				if (MGC.upDownTeamStatus > 4)
				{
					if (MGC.leftRightTeamStatus >= -3 && MGC.leftRightTeamStatus <= 5)
					{
						//execute 7th trump
						if (myHighestCallCanBe < 20)
						{
							iShouldSet7thTriumph = true;
						}
						myHighestCallCanBe = Random.Range(24, 26);
					}
				}
				else if (MGC.upDownTeamStatus <= -4)
				{
					if (myHighestCallCanBe > 18)
						myHighestCallCanBe = 18;
				}
			}
			else
			{
				if (MGC.leftRightTeamStatus > 4)
				{
					if (MGC.upDownTeamStatus >= -3 && MGC.upDownTeamStatus <= 5)
					{
						//execute 7th trump
						if (myHighestCallCanBe < 20)
						{
							iShouldSet7thTriumph = true;
						}
						myHighestCallCanBe = Random.Range(24, 26);
					}
				}
				else if (MGC.leftRightTeamStatus <= -4)
				{
					if (myHighestCallCanBe > 18)
						myHighestCallCanBe = 18;
				}
			}
		}

		isFirstTime = false;

		// A bid above this seat's ceiling always passes, even for the alpha bidder.
		if (MGC.highestBid <= myHighestCallCanBe)
		{

			if (MGC.theAlphaBidder == playerID)
			{
				return MGC.highestBid == 15 ? (myHighestCallCanBe > 15 ? 16 : 15) : MGC.highestBid;
			}
			else
			{
				if (MGC.highestBid < myHighestCallCanBe)
				{
					return MGC.highestBid + 1;
				}
				else
				{
					return 15;
				}
			}
		}
		else
		{
			return 15;
		}

	}

	/// <summary>
	/// Judges only the first four cards of myCards. checker is the highest-point one among them,
	/// the first on ties, and is used as the default trump card.
	/// </summary>
	void SetMyHighestCall()
	{
		myHighestCallCanBe = pass;
		NumOfJacksIhave = 0;
		int[] numOfSameCards = { 0, 0, 0, 0 };
		int checker = myCards[0];
		string marryKingString = string.Empty;

		List<string> nameMap = new List<string>();
		int totalPoints = 0;
		int maxPoint = -1;

		// Example: points 3, 0, 1, 3 give totalPoints 7 and checker myCards[0].
		for (int i = 0; i < 4; i++)
		{
			int cardPoints = CardVariables.CardPoint[myCards[i]];
			totalPoints += cardPoints;
			if (maxPoint < cardPoints)
			{
				maxPoint = cardPoints;
				checker = myCards[i];
			}
		}

		for (int i = 0; i < 4; i++)
		{
			string cardName = CardVariables.CardMapReverse[myCards[i]];
			if (cardName.EndsWith("J"))
			{
				NumOfJacksIhave++;
			}
			nameMap.Add(cardName);
		}

		// Two "J" cards fix the ceiling at 16 and set the double flag. Three or more also set
		// redouble. Both cases return before the suit and marriage checks.
		if (NumOfJacksIhave == 2)
		{
			myHighestCallCanBe = 16; // JJ
			triumphShouldBe = CardVariables.CardMapReverse[checker];
			iShouldGiveDouble = true;
			return;
		}
		else if (NumOfJacksIhave >= 3)
		{
			myHighestCallCanBe = 16; // JJJ
			triumphShouldBe = CardVariables.CardMapReverse[checker];
			iShouldGiveDouble = true;
			iShouldGiveReDouble = true;
			return;
		}

		//initialize index int using element[0]
		for (int i = 0; i < 4; i++)
		{
			// Same letter fold as IndexOfMinimalPointCard, so numOfSameCards holds the per-suit
			// counts of the four cards.
			string h = nameMap[i];
			int ac = h[0];
			ac = ac % 10;
			ac = ac % 7;
			numOfSameCards[ac]++;
		}

		//check for every element for marriage
		for (int i = 0; i < 4; i++)
		{
			// A marriage is a "K" and a "Q" of the same suit; the first one found is kept.
			string cardName = nameMap[i];
			if (cardName.EndsWith("K"))
			{
				//check for if only only K has marriage
				for (int j = 0; j < 4; j++)
				{
					var hash = nameMap[j];
					if (hash.EndsWith("Q") && hash[0] == cardName[0])
					{
						iHaveMarriage = true;
						marryKingString = hash;
						break;
					}
				}
			}
			if (iHaveMarriage)
				break;
		}

		// Four different suits bid 17 if total points exceed 2, and pass otherwise.
		if (numOfSameCards[0] == 1 && numOfSameCards[1] == 1 && numOfSameCards[2] == 1 && numOfSameCards[3] == 1)
		{
			if (totalPoints > 2)
			{
				myHighestCallCanBe = 17;
				triumphShouldBe = CardVariables.CardMapReverse[checker];
			}
			else
			{
				myHighestCallCanBe = 15; //PASS
			}
			iShouldGiveDouble = false;
			iShouldGiveReDouble = false;
			iShouldPlaySingleHand = false;
		}
		else if (numOfSameCards[0] == 4 || numOfSameCards[1] == 4 || numOfSameCards[2] == 4 || numOfSameCards[3] == 4)
		{
			// All four in one suit scale with points: above 5 gives 22, exactly 5 gives 19, 3–4
			// gives 18, else 16. A marriage adds 3, so 5 points with a marriage gives 22.
			if (totalPoints > 5)
			{
				myHighestCallCanBe = 22;
			}
			else if (totalPoints <= 5 && totalPoints > 4)
			{
				myHighestCallCanBe = 19;
			}
			else if (totalPoints <= 4 && totalPoints > 2)
			{
				myHighestCallCanBe = 18;
			}
			else
			{
				myHighestCallCanBe = 16;
			}

			if (iHaveMarriage)
			{
				myHighestCallCanBe = myHighestCallCanBe + 3;
			}

			triumphShouldBe = nameMap[0];
		}
		else if (numOfSameCards[0] == 3 || numOfSameCards[1] == 3 || numOfSameCards[2] == 3 || numOfSameCards[3] == 3)
		{
			// Three of one suit give 23 when the marriage suit matches checker's suit. Otherwise
			// it is 22 for 5+ points, 20 for 3–4, 17 for 2, and 16 below that.
			string triumphCheck = CardVariables.CardMapReverse[checker];
			if (iHaveMarriage && triumphCheck[0] == marryKingString[0])
			{
				myHighestCallCanBe = 23;
				triumphShouldBe = triumphCheck;
			}
			else
			{
				if (totalPoints >= 5)
				{
					myHighestCallCanBe = 22;
					// The suit word follows the fold slot: 0 "Club", 1 "Dice", 2 "Heart", 3
					// "Spade".
					if (numOfSameCards[0] == 3)
					{
						triumphShouldBe = "Club";
					}
					else if (numOfSameCards[1] == 3)
					{
						triumphShouldBe = "Dice";
					}
					else if (numOfSameCards[2] == 3)
					{
						triumphShouldBe = "Heart";
					}
					else
					{
						triumphShouldBe = "Spade";
					}
				}
				else if (totalPoints == 4 || totalPoints == 3)
				{
					myHighestCallCanBe = 20;
					if (numOfSameCards[0] == 3)
					{
						triumphShouldBe = "Club";
					}
					else if (numOfSameCards[1] == 3)
					{
						triumphShouldBe = "Dice";
					}
					else if (numOfSameCards[2] == 3)
					{
						triumphShouldBe = "Heart";
					}
					else
					{
						triumphShouldBe = "Spade";
					}
				}
				else if (totalPoints == 2)
				{
					myHighestCallCanBe = 17;
					triumphShouldBe = CardVariables.CardMapReverse[checker];
				}
				else
				{
					myHighestCallCanBe = 16;
					triumphShouldBe = CardVariables.CardMapReverse[checker];
				}
			}
		}
		else if (totalPoints >= 2 && totalPoints <= 4)
		{
			// Two cards of one suit, or two pairs, fall through to here and bid only by points.
			myHighestCallCanBe = 17;
			triumphShouldBe = CardVariables.CardMapReverse[checker];
		}
		else
		{
			myHighestCallCanBe = 16;
			triumphShouldBe = CardVariables.CardMapReverse[checker];
		}

	}

	/// <summary>
	/// Applies the stored trump and sets the seventh-card flag when requested; that flag is never
	/// cleared here.
	/// </summary>
	void AnalyzeCardAndSetTriumph()
	{
		MGC.triumphCardName = triumphShouldBe;
		Debug.Log("Player " + playerID + " Sets Triumph: " + MGC.triumphCardName);

		if (iShouldSet7thTriumph)
		{
			MGC.is7thCardTriumph = true;
		}

	}

	bool IsHighestBidderInMyTeam()
	{
		// Partners differ by exactly 2 (1,3 or 2,4). Before anyone has bid highestBidderID is -10
		// (InitialiseGame), so no seat counts as "in team" then.
		int difference = playerID - MGC.highestBidderID;
		if (difference < 0)
			difference *= -1;
		if (difference == 2)
			return true;
		return false;
	}


	/// <summary>
	/// Offers a double only to a seat outside the bidding team, and only when no double has been
	/// called yet. A human gets the dialog, a local bot decides after a delay, and a remote seat is
	/// just logged.
	/// </summary>
	public void SetDouble()
	{
		if (MGC.highestBidderID != playerID)
		{
			if (!IsHighestBidderInMyTeam())
			{
				if (!MGC.isDoubleCalled)
				{
					if (!isBot)
					{
						InstantiateSetDouble();
					}
					else if (!isNetworkPlayer)
					{
						StartCoroutine(AnalyzeCardAndSetDouble());
					}
					else
					{
						Debug.Log("Waiting for " + playerID + " to call double");
					}
				}
			}
		}
	}

	/// <summary>
	/// No team check applies here; any seat reached after a double gets the redouble choice.
	/// </summary>
	public void SetReDouble()
	{
		if (MGC.isDoubleCalled)
		{
			if (!isBot)
			{
				InstantiateSetReDouble();
			}
			else if (!isNetworkPlayer)
			{
				StartCoroutine(AnalyzeCardAndSetReDouble());
			}
		}
	}

	/// <summary>
	/// A local bot always sets isSingleHand to false, so it declines the single hand.
	/// </summary>
	public void WillPlaySingleHand()
	{
		if (!isBot)
		{
			InstantiateSingleHand();
		}
		else if (!isNetworkPlayer)
		{
			MGC.isSingleHand = false;
			if (MGC.isSingleHand)
				MGC.whoWantsToPlaySingleHand = playerID;
		}
	}

	/// <summary>
	/// Shows the double dialog and names the current highest bidder.
	/// </summary>
	void InstantiateSetDouble()
	{
		MGC.setDoublePrefab.SetActive(true);
		UIAC.BarImageFadeIn(MGC.setDoublePrefab);
		MGC.showWhoWonTheCall.text = "Do you want to give Double to " + CardVariables.playerName[MGC.highestBidderID] + "?";
	}
	void InstantiateSetReDouble()
	{
		MGC.setReDoublePrefab.SetActive(true);
		UIAC.BarImageFadeIn(MGC.setReDoublePrefab);
		MGC.showWhoGaveDouble.text = "Do You Want To Give ReDouble?";

	}

	void InstantiateSingleHand()
	{
		MGC.singlePlayPrefab.SetActive(true);
		UIAC.BarImageFadeIn(MGC.singlePlayPrefab);
	}


	/// <summary>
	/// After 1 to 2 seconds it rechecks isDoubleCalled, since another seat may have doubled
	/// meanwhile. The own team's status (by seat parity) at 4 or more means no double. The result
	/// is recorded and sent, and stopCounting is set even when this seat skips.
	/// </summary>
	IEnumerator AnalyzeCardAndSetDouble()
	{
		yield return new WaitForSeconds(Random.Range(1f, 2f));
		if (!MGC.isDoubleCalled)
		{

			if (MGC.is7thCardTriumph)
			{

				// With seventh-card trump, two or more Jacks double outright. In the other branch
				// they double only while the own team status is below -3. Otherwise the stored
				// iShouldGiveDouble flag decides.
				if (playerID % 2 == 0)
				{
					if (MGC.upDownTeamStatus >= 4)
					{
						MGC.isDoubleCalled = false;
					}
					else if (NumOfJacksIhave >= 2)
					{
						MGC.isDoubleCalled = true;
					}
					else
					{
						MGC.isDoubleCalled = iShouldGiveDouble;
					}
				}
				else
				{
					if (MGC.leftRightTeamStatus >= 4)
					{
						MGC.isDoubleCalled = false;
					}
					else if (NumOfJacksIhave >= 2)
					{
						MGC.isDoubleCalled = true;
					}
					else
					{
						MGC.isDoubleCalled = iShouldGiveDouble;
					}
				}
			}

			else
			{
				if (playerID % 2 == 0)
				{
					if (MGC.upDownTeamStatus >= 4)
					{
						MGC.isDoubleCalled = false;
					}
					else if (NumOfJacksIhave >= 2 && MGC.upDownTeamStatus < -3)
					{
						MGC.isDoubleCalled = true;
					}
					else
					{
						MGC.isDoubleCalled = iShouldGiveDouble;
					}
				}
				else
				{
					if (MGC.leftRightTeamStatus >= 4)
					{
						MGC.isDoubleCalled = false;
					}
					else if (NumOfJacksIhave >= 2 && MGC.leftRightTeamStatus < -3)
					{
						MGC.isDoubleCalled = true;
					}
					else
					{
						MGC.isDoubleCalled = iShouldGiveDouble;
					}
				}
			}

			if (MGC.isDoubleCalled)
				MGC.whoGaveDouble = playerID;

			// Sent whether or not this seat doubled, so the controller learns the decision either
			// way.
			MGC.DoubleSendingMethod();
		}
		MGC.stopCounting = true;
	}

	/// <summary>
	/// Redoubles only when SetMyHighestCall saw three or more Jacks, and always sends the result
	/// after a 1 to 2 second delay.
	/// </summary>
	IEnumerator AnalyzeCardAndSetReDouble()
	{
		yield return new WaitForSeconds(Random.Range(1f, 2f));
		MGC.isReDoubleCalled = iShouldGiveReDouble;
		if (MGC.isReDoubleCalled)
			StartCoroutine(GUIC.ShowMessage(CardVariables.playerName[playerID] + " has given Re-Double"));
		MGC.ReDoubleSendingMethod();
		MGC.stopCounting = true;
	}

}
