/*
 * Runs one seat of a four-player trick-taking card game: a human seat gets on-screen boards, and a
 * bot seat chooses its bid, trump, double, redouble and cards by itself. Cards are the numbers 1
 * to 32, grouped by suit in blocks of eight (1-8, 9-16, 17-24, 25-32). CardVariables gives each
 * card's name and points, and the shared GameController (GC) holds the table: the bid, the trump
 * name, the cards played this hand by seat, and cardTracker. Start and InitialiseRemainingCards
 * create list slots that InitialisePlayer fills each deal. GiveCall and GiveMove then hand bot
 * seats to the analysis methods, which report to GC and remove the played card.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Seat number from 1 to 4. It is used as playerID - 1 to index per-seat arrays, and the
	/// partner is two seats away (1 with 3, 2 with 4).
	/// </summary>
	public int playerID;
	public bool isBot;          //True if this is a bot player
	public bool isMyTurn;			//Once true, player must give good move
	public bool isActivated;		//Enables or disables Input from this player
	public GameObject myStatus;
	public Text myStatusText;
	public GameObject activeHandLight;
	public AnimateCards animator;



	/// <summary>
	/// Starts as eight zero slots from Start. InitialisePlayer overwrites them by index, and
	/// SetMyHighestCall reads only the first four.
	/// </summary>
	public List<int> myCards = new List<int> ();			// At first, all cards of this player
	public List<int> myRemainingCards = new List<int>();	// As he plays, this list get updated
	public GameObject doubleImage;
	public GameObject reDoubleImage;

	[SerializeField]
	private CardDistributor distributor;

	[SerializeField]
	private GameController GC;

	[SerializeField]
	private GameUIController GUIC;

	[SerializeField]
	private UIAnimationController UIAC;

	public Image timer;

	/// <summary>
	/// unitTime and elapsedTime are not read by the methods shown here.
	/// </summary>
	private float unitTime = 10F;                       //1 player's total time to think.
	private float elapsedTime;
	public int myCall;
	/// <summary>
	/// Call value that means "pass". GiveCall, InstantiateCallBoard and AnalyzeCardAndSetCall all
	/// treat 15 as no real bid, so real calls start at 16.
	/// </summary>
	private int pass = 15;

	/// <summary>
	/// Bid ceiling for the bot, computed by SetMyHighestCall the first time AnalyzeCardAndSetCall
	/// runs after InitialisePlayer sets isFirstTime.
	/// </summary>
	private int myHighestCallCanBe;
	private bool isFirstTime;

	private bool iShouldGiveDouble;
	private bool iShouldGiveReDouble;
	private bool iShouldSet7thTriumph;
	private bool iShouldPlaySingleHand;

	/// <summary>
	/// Holds either a full card name or a suit word ("Club", "Dice", "Heart", "Spade"). Callers
	/// compare only its first character, so both forms name a suit.
	/// </summary>
	private string triumphShouldBe;
	private bool iHaveMarriage;

	private AudioSource audioSourcePlayer;
	public AudioClip turnAlertSound;

	void Awake ()
	{
		// Only the PlayerDOWN object keeps its AudioSource. GiveMove's human branch plays the turn
		// alert through this field.
		if (this.gameObject.name == "PlayerDOWN") {
			audioSourcePlayer = GetComponent<AudioSource> ();
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Creates eight index slots so InitialisePlayer can assign myCards[i] without appending.
		for (int i = 0; i < 8; i++) {
			myCards.Add (0);
		}
		animator = GameObject.Find ("GameController").GetComponent<AnimateCards> ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void InitialiseRemainingCards ()
	{
		// Appends eight zero slots, which InitialisePlayer then overwrites by index. Each call
		// adds eight more.
		for (int i = 0; i < 8; i++) {
			myRemainingCards.Add (0);
		}
	}

	public void InitialisePlayer ()
	{
		myCall = 0;
		isFirstTime = true;
		isActivated = true;
		iShouldGiveDouble = false;
		iShouldGiveReDouble = false;
		iShouldSet7thTriumph = false;
		iShouldPlaySingleHand = false;
		iHaveMarriage = false;
		// Copies this seat's dealt cards from the distributor's per-seat list (index playerID - 1)
		// into the slots made by Start.
		for (int i = 0; i < distributor.playerState [playerID - 1].Count; i++) {
			myCards [i] = distributor.playerState [playerID - 1] [i];
		}
		// The remaining hand starts as a full copy of the dealt hand. Moves then remove cards from
		// myRemainingCards only, so myCards keeps the original deal.
		for (int i = 0; i < myCards.Count; i++) {
			myRemainingCards [i] = myCards [i];
		}

		isMyTurn = false;

	}

	public IEnumerator GiveMove ()
	{
		// A human seat only gets its status, alerts and timer here, and its card arrives through
		// other input. A bot seat waits one second and then plays at once, choosing the
		// single-hand logic when GC.isSingleHand is set.
		isMyTurn = true;
		Debug.Log ("Now playing : " + playerID);
		if (!isBot) {
			myStatus.SetActive (true);
			if (UserInfo.vibrateOnTurn == 1)
				Handheld.Vibrate ();
			if (UserInfo.soundOnTurn == 1)
				audioSourcePlayer.PlayOneShot (turnAlertSound, 1.0f);
			StartCoroutine (MoveTimer ());
		} else {
			yield return new WaitForSeconds (1F);
			if (!GC.isSingleHand) {
				AnalyzeCardAndGiveMove ();
			} else {
				GiveMoveForSinglePlay ();
			}

		}
	}

	/// <summary>
	/// Timer fill for a human turn, with about 500 steps of 0.01 s. The loop ends only when the
	/// fill equals exactly 1.0, and it then resets the fill to 0 for the next turn.
	/// </summary>
	public IEnumerator MoveTimer ()
	{
		while (true) {
			yield return new WaitForSeconds (0.01f);
			// The fill grows by 1/500 every 0.01 s, so a full sweep takes about 5 seconds; the added
			// steps miss 0.5 by a rounding error, so the red comes with the first step past it, and
			// the end with the fill clamped to 1.0.
			timer.fillAmount = timer.fillAmount + (1.0f / 500);
			if (timer.fillAmount >= 0.5f && timer.fillAmount < 0.5f + (1.0f / 500)) {
				timer.color = Color.red;
			} else if (timer.fillAmount == 1.0f) {
				timer.fillAmount = 0.0f;
				break;
			}
		}
	}

	public IEnumerator GiveCall ()
	{
		Debug.Log ("Now Calling Player: " + playerID);
		// A human seat only gets the call board; GC hears its call through the board. A bot shows
		// "Thinking...", decides after one second, records a real bid as GC's highest bid and
		// bidder, and always passes its call on through SendMyCallToNextPlayer, even for a pass.
		if (!isBot) {
			Debug.Log ("showing call board");
			InstantiateCallBoard ();
		} else {
			myStatus.SetActive (true);
			myStatusText.text = "Thinking...";
			yield return new WaitForSeconds (1F);
			myCall = AnalyzeCardAndSetCall ();
			if (myCall != pass) {
				GC.highestBid = myCall;
				GC.highestBidderID = playerID;
				myStatusText.text = myCall.ToString ();
			} else {
				myStatusText.text = "Pass";
			}
			Debug.Log ("Player : " + playerID + " Called " + myCall);
			GC.SendMyCallToNextPlayer (myCall, playerID);
		}
	}

	public void SelectTriumph ()
	{
		Debug.Log ("Player " + CardVariables.playerName [playerID] + " is setting triumph");
		// A bot writes its chosen trump into GC and tells GC at once. A human seat only sees the
		// selector.
		if (!isBot) {
			InstantiateTriumphSelector ();
		} else {
			AnalyzeCardAndSetTriumph ();
			GC.AfterSettingTriumph ();
		}
	}

	public void ClearCards ()
	{
		myCall = 0;
		// Destroys every child object under this player's transform, which holds the visual cards
		// of the seat, and resets the call.
		foreach (Transform child in this.transform) {
			Destroy (child.gameObject);
		}
	}

	private void InstantiateCallBoard ()
	{
		GC.callBoard.SetActive (true);
		// The status line shows the current top bidder only for a real bid above 15. It shows a
		// "no call yet" note when a bidder id exists with a pass-level bid, and nothing before
		// anyone has called.
		if (GC.highestBidderID > 0) {
			if (GC.highestBid > 15) {
				GC.callStatusText.text = CardVariables.playerName [GC.highestBidderID] + " Called " + GC.highestBid;
			} else {
				GC.callStatusText.text = "No One Took Call Yet!";
			}
		} else {
			GC.callStatusText.text = string.Empty;
		}
		// Works out how many of the first board buttons to disable and which value to preset.
		// Example: highest bid 18 and this seat not the first bidder gives 18-16+1 = 3 disabled
		// and a preset of 19. The first bidder (theAlphaBidder) gets 2 disabled and 18, so it can
		// stay at the current bid. With no bid (0) or a pass-level bid, the count is zero or
		// negative, the loop disables nothing, and the preset becomes 16.
		int numberOfDisabledButton = GC.highestBid - 16;
		if (GC.theAlphaBidder != playerID) {
			numberOfDisabledButton++;
		}
		int exp = 16 + numberOfDisabledButton;

		if (exp <= 15)
			exp = 16;
		
		GC.callButtonObject.SetActive (true);
		if (GC.highestBid > 15) {

			// Once a real bid exists, the first bidder may stay or raise. Any other seat may call
			// or raise, and the confirm button and slider stay hidden until raise is chosen.
			if (GC.theAlphaBidder == playerID) {
				GC.callButtonObject.SetActive (false);
				GC.stayButtonObject.SetActive (true);
				GC.raiseButtonObject.SetActive (true);
				GC.confirmButtonObject.SetActive (false);
				GC.sliderObject.SetActive (false);
			} else {
				GC.callButtonObject.SetActive (true);
				GC.stayButtonObject.SetActive (false);
				GC.raiseButtonObject.SetActive (true);
				GC.confirmButtonObject.SetActive (false);
				GC.sliderObject.SetActive (false);
			}

		}
		Debug.Log ("Set in Slider = " + exp);
		GC.callSlider.GetComponent<Slider> ().value = exp;
		GC.callButtonText.text = "" + exp;
		GC.stayButtonText.text = GC.callButtonText.text;
		GC.confirmButtonText.text = GC.callButtonText.text;
		GC.callBarText.text = GC.callButtonText.text;

		for (int i = 0; i < numberOfDisabledButton; i++) {
			Button btn = GC.callBoardButtons [i].GetComponent<Button> ();
			btn.enabled = false;
			GC.callBoardButtons [i].GetComponent<Image> ().sprite = GC.diabledButtonImage;
		}

		// The preset value becomes both the human's current call and the lowest value the slider
		// may later accept.
		GC.humanUserCall = (int)GC.callSlider.GetComponent<Slider> ().value;
		GC.validLimitOfCallSlider = GC.humanUserCall;
	}

	public void InsertSeventhCard ()
	{
		Debug.Log ("Inserting Seventh Card");
		// The seventh card's id joins the playable hand. Only a human seat animates it into view.
		myRemainingCards.Add (GC.seventhCardID);
		if (!isBot) {
			animator.ShowSeventhCardInUserCard ();
		}
	}

	private void InstantiateTriumphSelector ()
	{
		GC.triumphSelector.SetActive (true);

	}

	private void AnalyzeCardAndGiveMove ()
	{
		// Random default index. It stays in use only if no branch below sets move.
		int move = Random.Range (0, myRemainingCards.Count);

		int i;

		//PlayerCheck
		int totalCardOfSpecifiedSuitOutSide = 0;
		int totalCardOfSpecifiedSuitWithMe = 0;
		int diff = 0;

		// Trump counts are computed only when this seat knows the trump: the trump card is shown,
		// or this seat won the bid. "Outside" counts every trump-suit card not yet marked played
		// in cardTracker, including those in this hand, and diff is the absolute difference
		// between the two counts.
		if (GC.isTriumphCardShown || playerID == GC.highestBidderID) {
			for (i = 0; i < 32; i++) {
				string name = CardVariables.CardMapReverse [i + 1];
				if (name [0] == GC.triumphCardName [0] && !GC.cardTracker [i]) {
					totalCardOfSpecifiedSuitOutSide++;
				}
			}

			for (i = 0; i < myRemainingCards.Count; i++) {
				string name = CardVariables.CardMapReverse [myRemainingCards [i]];
				if (name [0] == GC.triumphCardName [0]) {
					totalCardOfSpecifiedSuitWithMe++;
				}
			}

			diff = totalCardOfSpecifiedSuitOutSide - totalCardOfSpecifiedSuitWithMe;
			if (diff < 0) {
				diff = diff * -1;
			}
		}

		// When globalMoveCounter is 1 this seat leads. It starts from its highest-point card and
		// then may swap that for a safer lead depending on the card's points.
		if (GC.globalMoveCounter == 1) {

			move = IndexOfMaximalPointCard (false);

			int maxCardOfMyHand = myRemainingCards [move];

			int pointOfMyMaxCard = CardVariables.CardPoint [myRemainingCards [move]];

			string maxCardName = CardVariables.CardMapReverse [maxCardOfMyHand];

			int NumberOfCardsIHaveOfTheSameSuit = HowManyCardsIHaveOfSuit (maxCardName);

			int NumberOfCardsOutThereOfTheSameSuit = HowManyCardsOutThereOfSuit (maxCardName);

			Debug.Log ("AI Check >  Max Card " + maxCardName);

			if (pointOfMyMaxCard == 3) {
				// A 3-point card with all eight cards of its suit still unplayed and more than
				// three of them held: lead the lowest-point card outside trump instead.
				if (NumberOfCardsOutThereOfTheSameSuit == 8 && NumberOfCardsIHaveOfTheSameSuit > 3) {
					move = IndexOfMinimalPointCard (true);
				}
			} else if (pointOfMyMaxCard == 2) {
				
				//i am thinking without seeing trump
				int valueOfMaxAceOfTheSuit;
				// Rounds the card up to the top number of its eight-card block. Example: card 13
				// gives ceil(13/8) = 2, then 16, so cardTracker[15] tells whether card 16 has been
				// played.
				int valueOfAce = (int)Mathf.Ceil ((float)maxCardOfMyHand / 8);
				valueOfMaxAceOfTheSuit = 8 * valueOfAce;					// To check if maximum ace is played or to know ace number

				if (!GC.cardTracker [valueOfMaxAceOfTheSuit - 1]) {		//If ace is not already played
					move = IndexOfMinimalPointCard (false);

					if (GC.isTriumphCardShown || playerID == GC.highestBidderID) {
						if (maxCardName [0] == GC.triumphCardName [0]) {			//If i have Ace of the triumph suit
							
							// With the top trump-suit card still out, this seat leads its lowest
							// trump. If that card is a Q while trump is hidden and this hand also
							// holds the next card number, it leads a non-trump low card instead.
							move = MinimumOfSuit (maxCardName);						//To preserve possible Marriage
							string cardNamePondering = CardVariables.CardMapReverse [myRemainingCards [move]];
							if (cardNamePondering.EndsWith("Q") && !GC.isTriumphCardShown) {
								int kingOfPonderingCard = myRemainingCards [move];

								if (myRemainingCards.IndexOf (kingOfPonderingCard + 1) >= 0) {
									move = IndexOfMinimalPointCard (true);
								}
							}
						}
					}
				} else {
					// The block's top card is already gone. The bidder or a seat that sees trump
					// leads low outside trump when it holds a single trump of this suit or when
					// the counts differ. Otherwise it keeps the highest-point lead, and a seat
					// that does not know trump leads low from its longest suit.
					if (GC.highestBidderID == playerID || GC.isTriumphCardShown) {
						if (totalCardOfSpecifiedSuitWithMe == 1 && GC.triumphCardName [0] == maxCardName [0]) {
							move = IndexOfMinimalPointCard (true);
						} else if (diff > 0) {
							move = IndexOfMinimalPointCard (true);
						}

					} else {
						move = IndexOfMinimalPointCard (false);
					}
				}
			} else {
				// Any other point value: a leading card of the trump suit is replaced by a low
				// non-trump card.
				if (GC.isTriumphCardShown || playerID == GC.highestBidderID) {
					if (maxCardName [0] == GC.triumphCardName [0]) {
						move = IndexOfMinimalPointCard (true);
					}
				}
			}

			Debug.Log ("AI Check > Finally gave " + myRemainingCards [move]);

		} else {

			// When following, the card at seat winnerOfLastHand in PreviousHandCards is treated as
			// the led card, and its first letter is the suit to follow.
			int firstCardOfLastHand = GC.PreviousHandCards [GC.winnerOfLastHand - 1];

			bool ifIHaveNoCardOfThatSuit = true;
			string firstCardNameOfLastHand = CardVariables.CardMapReverse [firstCardOfLastHand];

			int numberOfCardsOfPlayerOfThatSuit = HowManyCardsIHaveOfSuit (firstCardNameOfLastHand);
			int numberOfCardsOutThereOfSuitOfFirstCardOfLastHand = HowManyCardsOutThereOfSuit (firstCardNameOfLastHand);

			int diffNow = numberOfCardsOfPlayerOfThatSuit - numberOfCardsOutThereOfSuitOfFirstCardOfLastHand;
			if (diffNow < 0) {		//To Imporve Efficiency of Program. Without it it would have been written as Math.abs()
				diffNow = diffNow * -1;
			}

			for (i = 0; i < myRemainingCards.Count; i++) {
				string name = CardVariables.CardMapReverse [myRemainingCards [i]];
				if (name [0] == firstCardNameOfLastHand [0]) {
					ifIHaveNoCardOfThatSuit = false;
				}
			}

			// Holding the led suit, the seat must follow it. maxCardValue and minCardValue are
			// indexes into myRemainingCards, not card numbers.
			if (!ifIHaveNoCardOfThatSuit) {
				int maxCardValue = MaximumOfSuit (firstCardNameOfLastHand);
				int minCardValue = MinimumOfSuit (firstCardNameOfLastHand);

				bool isTriumph = false;
				int pertner;
				// Partner seat: 1 pairs with 3 and 2 with 4.
				if (playerID <= 2) {
					pertner = playerID + 2;
				} else {
					pertner = playerID - 2;
				}

				int valueOfAce = (int)Mathf.Ceil ((float)firstCardOfLastHand / 8);
				int fullValueOfTheCard = 8 * valueOfAce;

				// Checks whether any nonzero table slot already holds a trump. That can happen
				// only after the trump is shown, and then following low is the answer whatever the
				// seat position.
				if (GC.isTriumphCardShown) {

					for (int i1 = 0; i1 < 4; i1++) {
						if (GC.PreviousHandCards [i1] != 0) {
							string name1 = CardVariables.CardMapReverse [GC.PreviousHandCards [i1]];
							if (name1 [0] == GC.triumphCardName [0]) {
								isTriumph = true;
								break;
							}
						}
					}
				}
				// A counter above 3 means this seat plays fourth. It plays its highest card of the
				// suit when the partner is winning, and also when that card's number beats the
				// highest led-suit card on the table; otherwise it plays its lowest. Within a suit
				// a higher card number counts as a stronger card.
				if (GC.globalMoveCounter > 3) {

					if (!isTriumph) {
						int currentMaximumCardOnTable;
						currentMaximumCardOnTable = CurrentMaxCardOnTable ();
						if (isMyPartnerWinning ()) {
							Debug.Log ("partner of player " + playerID + " is winning.");
							move = maxCardValue;
						} else {
							if (myRemainingCards [maxCardValue] > currentMaximumCardOnTable) {
								move = maxCardValue;
							} else {
								move = minCardValue;
							}
						}
					} else {
						move = minCardValue;
					}
				} else if (GC.globalMoveCounter > 2) {
					if (!isTriumph) {
						int currentMaximumCardOnTable;
						currentMaximumCardOnTable = CurrentMaxCardOnTable ();

						if (myRemainingCards [maxCardValue] > currentMaximumCardOnTable) {
							move = maxCardValue;
							int pointOfMaxCard = CardVariables.CardPoint [myRemainingCards [maxCardValue]];
							if (pointOfMaxCard == 2) {
								if (GC.PreviousHandCards [pertner - 1] != fullValueOfTheCard) {		//If Ace is not already played, avoid A
									move = minCardValue;
								}
							}
						} else {
							move = minCardValue;
						}
					} else {
						move = minCardValue;
					}
				} else {
					// Second seat: same as third, except a 2-point card is held back whenever
					// cardTracker shows the led block's top card still unplayed.
					if (!isTriumph) {
						int currentMaximumCardOnTable;
						currentMaximumCardOnTable = CurrentMaxCardOnTable ();

						if (myRemainingCards [maxCardValue] > currentMaximumCardOnTable) {
							move = maxCardValue;

							int pointOfMaxCard = CardVariables.CardPoint [myRemainingCards [maxCardValue]];
							if (pointOfMaxCard == 2) {
								if (!GC.cardTracker [fullValueOfTheCard - 1]) {		//If Ace is not already played, avoid A
									move = minCardValue;
								}
							}
						} else {
							move = minCardValue;
						}
					} else {
						move = minCardValue;
					}
				}

			} else {
				// Void in the led suit: the seat may reveal the trump, ruff, or discard.
				bool isPoint = false;
				bool checkIfIShouldGiveTriumph = false;
				int pertner;
				if (playerID <= 2) {
					pertner = playerID + 2;
				} else {
					pertner = playerID - 2;
				}

				//Put a triumph
				if (!GC.isTriumphCardShown) {
					
					// Asking to see the trump hands control to GC.ShowTriumphCardForBot. When that
					// leaves the 7th card not being trump and GC.IsOpponentGotAnyTriumph false,
					// the method returns here without playing a card or changing the hand.
					if (ShouldISeeTriumph ()) {
						StartCoroutine (GUIC.ShowMessage (CardVariables.playerName[playerID] + " has revealed the trump"));
						GC.ShowTriumphCardForBot (playerID);
						if (!GC.is7thCardTriumph && !GC.IsOpponentGotAnyTriumph()) {
							return;
						}
					} else {
						checkIfIShouldGiveTriumph = true;
					}
				}

				// Right after a reveal the seat ruffs with its lowest trump, or plays its
				// lowest-point card when IndexOfMinimalTriumph finds no trump (-1). The flag is
				// cleared so the next turn does not count as a fresh reveal.
				if (GC.triumphJustBeenRevealed) {
					move = IndexOfMinimalTriumph ();
					if (move == -1) {
						isPoint = true;
					}
					if (isPoint) {
						move = IndexOfMinimalPointCard (false);
					}
					GC.triumphJustBeenRevealed = false;
				} else if (checkIfIShouldGiveTriumph) {
					// Trump still hidden and not revealed: discard the highest-point card of the
					// longest suit.
					move = OneOfMaximumAmountCard (true);
				}
				else if (!isMyPartnerWinning ()) {
					
					bool isTriumphOnTable = false;
					int maxTriumphNumber = -1;
					int playerSoFarAVG=0;

					// Walks the seats in play order from the leader up to this seat, wrapping 4 to
					// 1. It records the highest trump number played so far and which seat played
					// it.
					int w = GC.winnerOfLastHand;
					while (w != playerID) {
						string name = CardVariables.CardMapReverse [GC.PreviousHandCards [w - 1]];
						if (name [0] == GC.triumphCardName [0]) {
							if (GC.PreviousHandCards [w - 1] > maxTriumphNumber) {
								isTriumphOnTable = true;
								maxTriumphNumber = GC.PreviousHandCards [w - 1];
								playerSoFarAVG = w;
							}
						}
						w = (w != 4) ? w + 1 : 1;
					}
						

					// This is only the lowest trump held; it is not checked against the table
					// until later.
					int iHaveTriumpsAboveThat = IndexOfMinimalTriumph ();

					if (!isTriumphOnTable) {
						move = (iHaveTriumpsAboveThat != -1) ? iHaveTriumpsAboveThat : IndexOfMinimalPointCard (false);
					} else {

						if (iHaveTriumpsAboveThat == -1) {
							move = IndexOfMinimalPointCard (false);
						} else if (playerSoFarAVG == pertner) {
							// Random.Range with ints excludes the upper bound, so fate is 1, 2 or
							// 3. Only 2 is even, so there is a one-in-three chance of the
							// highest-point card of the longest suit; otherwise a low non-trump
							// card.
							int fate = Random.Range (1, 4);
							if (fate % 2 == 0) {
								move = OneOfMaximumAmountCard (true);
							} else {
								move = IndexOfMinimalPointCard (true);
							}
						} else {
							if (myRemainingCards [iHaveTriumpsAboveThat] > maxTriumphNumber) {
								move = iHaveTriumpsAboveThat;
							} else {
								// Finds the smallest trump above the table's best trump, using 40
								// as a sentinel above every card number. Example: table trump 27
								// with trumps 26, 29 and 31 in hand gives 29.
								int minRequiredValue = 40;
								for (int f = 0; f < myRemainingCards.Count; f++) {
									string suitX = CardVariables.CardMapReverse [myRemainingCards [f]];
									if (suitX [0] == GC.triumphCardName [0] && myRemainingCards [f] > maxTriumphNumber) {
										if (minRequiredValue > myRemainingCards [f]) {
											minRequiredValue = myRemainingCards [f];
										}
									}
								}

								// Sums the points on the table. At least 2 points is worth
								// over-trumping, 1 point is worth it only when both team totals
								// add up to more than 25, and 0 points gets a non-trump discard.
								int pointOnTable = 0;
								for (int p = 0; p < 4; p++) {
									if (GC.PreviousHandCards [p] != 0) {
										pointOnTable += CardVariables.CardPoint [GC.PreviousHandCards [p]];
									}
								}

								if (minRequiredValue != 40) {
									if (pointOnTable >= 2) {
										move = myRemainingCards.IndexOf (minRequiredValue);
									} else if (pointOnTable == 1) {
										if (GC.upDownTeamPoint + GC.leftRightTeamPoint > 25) {
											move = myRemainingCards.IndexOf (minRequiredValue);
										} else {
											move = IndexOfMinimalPointCard (true);
										}
									} else {
										move = IndexOfMinimalPointCard (true);
									}
								} else {
									move = IndexOfMinimalPointCard (true);
								}
							}

						}
						if (move == -1) {
							move = IndexOfMinimalPointCard (false);
						}
					}
				} else {
					// Partner is winning: throw the highest-point non-trump card onto it. If every
					// card held is trump, largestPoint stays -1 and the highest-point card overall
					// is used.
					int largestPoint = -1;
					for (int f = 0; f < myRemainingCards.Count; f++) {
						string suitX = CardVariables.CardMapReverse [myRemainingCards [f]];
						int point = CardVariables.CardPoint [myRemainingCards [f]];
						if (suitX [0] != GC.triumphCardName [0]) {
							if (point > largestPoint) {
								largestPoint = point;
								move = f;
							}
						}
					}
					if (largestPoint == -1) {
						move = IndexOfMaximalPointCard (false);
					}
				}
			}
		}
		// Only the three non-human seats animate their card here. The prefab array is indexed by
		// card number - 1.
		if (playerID == CardVariables.playerRIGHT) {
			StartCoroutine (animator.ShowCardsOfRight (GC.cardPrefabs [myRemainingCards [move] - 1]));
		} else if (playerID == CardVariables.playerUP) {
			StartCoroutine (animator.ShowCardsOfUp (GC.cardPrefabs [myRemainingCards [move] - 1]));
		} else if (playerID == CardVariables.playerLEFT) {
			StartCoroutine (animator.ShowCardsOfLeft (GC.cardPrefabs [myRemainingCards [move] - 1]));
		}
		Debug.Log ("2. After revealing triumph, Player " + playerID + " played " + CardVariables.CardMapReverse [myRemainingCards [move]]);
		// The card is read through move before RemoveAt shifts the list. GC is told, and the card
		// is marked played in cardTracker so later counts and block checks see it.
		GC.SendMyMoveToNextPlayer (playerID, myRemainingCards [move]);

		GC.cardTracker [myRemainingCards [move] - 1] = true;
		myRemainingCards.RemoveAt (move);
	}

	/// <summary>
	/// Counts the cards in this hand whose name starts with the same suit letter as cardName. Only
	/// the first character of cardName is used.
	/// </summary>
	private int HowManyCardsIHaveOfSuit (string cardName)
	{
		int counter = 0;
		for (int i = 0; i < myRemainingCards.Count; i++) {
			string nameOfCards = CardVariables.CardMapReverse [myRemainingCards [i]];
			if (nameOfCards [0] == cardName [0]) {
				counter++;
			}
		}
		return counter;
	}

	/// <summary>
	/// Counts unplayed cards in the suit's block of eight, taking S as 1-8, H as 9-16, C as 17-24
	/// and any other letter as 25-32. Cards still in this hand count too, since only played cards
	/// are marked.
	/// </summary>
	private int HowManyCardsOutThereOfSuit (string cardName)
	{
		int counter = 0;
		if (cardName [0] == 'S') {
			for (int i = 1; i <= 8; i++) {
				if (!GC.cardTracker [i - 1]) {
					counter++;
				}
			}
		} else if (cardName [0] == 'H') {
			for (int i = 9; i <= 16; i++) {
				if (!GC.cardTracker [i - 1]) {
					counter++;
				}
			}
		} else if (cardName [0] == 'C') {
			for (int i = 17; i <= 24; i++) {
				if (!GC.cardTracker [i - 1]) {
					counter++;
				}
			}
		} else {
			for (int i = 25; i <= 32; i++) {
				if (!GC.cardTracker [i - 1]) {
					counter++;
				}
			}
		}
		return counter;
	}

	private int CurrentMaxCardOnTable ()
	{
		// Returns the highest card number on the table in the led suit, skipping empty slots (0).
		// Trumps of another suit are ignored. The led card itself is included, so the result is at
		// least that card when its slot is filled.
		int maxValue = -1;
		int x = GC.PreviousHandCards [GC.winnerOfLastHand - 1];
		string nameOfX = CardVariables.CardMapReverse [x];
		for (int i = 0; i < 4; i++) {
			if (GC.PreviousHandCards [i] != 0) {
				string suitX = CardVariables.CardMapReverse [GC.PreviousHandCards [i]];
				if (suitX [0] == nameOfX [0]) {
					if (maxValue < GC.PreviousHandCards [i]) {
						maxValue = GC.PreviousHandCards [i];
					}
				}
			}
		}
		return maxValue;
	}

	private int IndexOfMinimalTriumph ()
	{
		// Returns the index of the lowest-numbered trump in hand, or -1 when the hand has no card
		// of the trump suit.
		int minValue = 40;
		int valueOfCardIndex = -1;
		for (int i = 0; i < myRemainingCards.Count; i++) {
			string suitX = CardVariables.CardMapReverse [myRemainingCards [i]];
			if (suitX [0] == GC.triumphCardName [0]) {
				if (myRemainingCards [i] < minValue) {
					minValue = myRemainingCards [i];
					valueOfCardIndex = i;
				}
			}
		}
		return valueOfCardIndex;
	}

	private bool ShouldISeeTriumph ()
	{
		// Fourth seat asks to see trump unless the partner is already winning. Third seat holds
		// off when the partner's card number is a multiple of 8, the top of its block (for example
		// 16 or 24). Earlier seats always ask.
		if (GC.globalMoveCounter > 3) {
				
				if (isMyPartnerWinning ()) {
					return false;
				} else {
					return true;
				}
		} else if (GC.globalMoveCounter > 2) {
			int pertner;
			if (playerID <= 2) {
				pertner = playerID + 2;
			} else {
				pertner = playerID - 2;
			}
			if (GC.PreviousHandCards [pertner - 1] % 8 == 0) {
				return false;
			} else {
				return true;
			}
		} else {
			return true;
		}
	}

	private bool isMyPartnerProbablyWinning ()
	{
		// Estimates, only for the third seat, whether the partner's card will hold. It returns
		// false for the second seat and for any other counter value.
		int pertner;
		if (playerID <= 2) {
			pertner = playerID + 2;
		} else {
			pertner = playerID - 2;
		}

		if (GC.globalMoveCounter == 2) {
			return false;
		} else if (GC.globalMoveCounter == 3) {
			if (!GC.isTriumphCardShown) {
				if (GC.globalRoundCounter > 1) {
					int number = GC.PreviousHandCards [pertner - 1];
					string name = CardVariables.CardMapReverse [number];
					int point = CardVariables.CardPoint [number];

					// outsideCards holds this hand's count of the partner's suit and totalCards
					// the unplayed count. For a 3-point card, holding one or two of that suit
					// gives false; holding none checks an earlier card from PreviousRoundCards, at
					// an offset chosen by seat.
					int outsideCards = HowManyCardsIHaveOfSuit (name);
					int totalCards = HowManyCardsOutThereOfSuit (name);

					int diff = totalCards - outsideCards;
					if (diff < 0) {
						diff = diff * -1;
					}

					int valueOfAce = (int)Mathf.Ceil ((float)number / 8);
					int fullValueOfTheCard = 8 * valueOfAce;

					if (point == 3) {
						if (outsideCards == 2 || outsideCards == 1) {
							return false;
						} else if (outsideCards == 0) {
							int kos = -1;
							if (playerID == 2) {
								kos = 1;
							} else if (playerID == 3) {
								kos = 4;
							} else {
								kos = 3;
							}
							string suit = CardVariables.CardMapReverse [GC.PreviousRoundCards [GC.globalIndex - kos]];
							if (suit [0] == name [0]) {
								return false;
							} else {
								return true;
							}


						} else {
							return true;
						}
					} else if (point == 2) {
						// For a 2-point card the answer is true only when the block's top card is
						// already played.
						if (GC.cardTracker [fullValueOfTheCard - 1]) {
							return true;
						} else {
							if (myRemainingCards.IndexOf (fullValueOfTheCard) >= 0) {
								return false;
							} else {
								return false;
							}
						}
					} else {
						return false;
					}
				} else {
					return false;
				}

			} else {
				// With trump shown, a guess is made only when this hand holds at least as many
				// trump-suit cards as remain unplayed (diff <= 0). Then a 3-point card is judged
				// winning, a 2-point card only once the block's top card is played, and a 1-point
				// card only once the block's top two cards are played.
				int totalCardOfSpecifiedSuit = HowManyCardsOutThereOfSuit (GC.triumphCardName);
				int NumberOfmyTriumphCards = HowManyCardsIHaveOfSuit (GC.triumphCardName);
				int numberCardThePertnerPlayed = GC.PreviousHandCards [pertner - 1];
				int point = CardVariables.CardPoint [numberCardThePertnerPlayed];
				int diff = totalCardOfSpecifiedSuit - NumberOfmyTriumphCards;

				int valueOfAce = (int)Mathf.Ceil ((float)numberCardThePertnerPlayed / 8);
				int fullValueOfTheCard = 8 * valueOfAce;

				if (diff <= 0) {
					if (point == 3) {
						return true;
					} else if (point == 2) {
						if (GC.cardTracker [fullValueOfTheCard - 1]) {
							return true;
						} else {
							return false;
						}
					} else if (point == 1) {
						if (GC.cardTracker [fullValueOfTheCard - 1] && GC.cardTracker [fullValueOfTheCard - 2]) {
							return true;
						} else {
							return false;
						}
					} else {
						return false;
					}

				} else {
					return false;
				}

			}

		} else {
			return false;
		}
	}

	private void GiveMoveForSinglePlay ()
	{

		int move;
		// Single-hand play: the card led by the single player sets the suit. That seat itself
		// always plays index 0.
		int valueOfPlayReqested = GC.PreviousHandCards [GC.whoWantsToPlaySingleHand - 1];
		bool isInfactSingle = true;
		if (GC.whoWantsToPlaySingleHand == playerID) {
			move = 0;
		}
		else {
			string suitRequested = CardVariables.CardMapReverse [valueOfPlayReqested];
			int maximumCard = -1;
			int minimumCard = 40;
			int maxIndex = 0;
			int minIndex = 0;
			// Scans the requested suit for both the highest and the lowest card number with their
			// indexes. 40 and -1 are sentinels outside the 1-32 range.
			for (int i = 0; i < myRemainingCards.Count; i++) {
				string suitR = CardVariables.CardMapReverse [myRemainingCards [i]];
				if (suitRequested [0] == suitR [0]) {
					isInfactSingle = false;
					if (myRemainingCards [i] > maximumCard) {
						maximumCard = myRemainingCards [i];
						maxIndex = i;
					}
					if (myRemainingCards [i] < minimumCard) {
						minimumCard = myRemainingCards [i];
						minIndex = i;
					}
				}
			}
			// Following suit: play the highest card if its number beats the requested card,
			// otherwise the lowest. With no card of that suit, play the lowest-point card from the
			// longest suit.
			if (!isInfactSingle) {
				if (maximumCard > valueOfPlayReqested) {
					move = maxIndex;
				} else {
					move = minIndex;
				}
			} else {
				move = IndexOfMinimalPointCard (false);
			}
		}

		if (playerID == CardVariables.playerRIGHT) {
			StartCoroutine (animator.ShowCardsOfRight (GC.cardPrefabs [myRemainingCards [move] - 1]));
		} else if (playerID == CardVariables.playerUP) {
			StartCoroutine (animator.ShowCardsOfUp (GC.cardPrefabs [myRemainingCards [move] - 1]));
		} else if (playerID == CardVariables.playerLEFT) {
			StartCoroutine (animator.ShowCardsOfLeft (GC.cardPrefabs [myRemainingCards [move] - 1]));
		}
		// Unlike AnalyzeCardAndGiveMove, this path does not mark cardTracker before removing the
		// card.
		GC.SendMyMoveToNextPlayer (playerID, myRemainingCards [move]);
		myRemainingCards.RemoveAt (move);
	}

	private bool isMyPartnerWinning ()
	{
		int pertner;
		if (playerID <= 2) {
			pertner = playerID + 2;
		} else {
			pertner = playerID - 2;
		}

		// Decides only for the fourth seat (counter above 3). It walks the seats from the leader
		// up to this seat, tracking the winning seat in maxcard.
		if (GC.globalMoveCounter > 3) {
			int i;
			i = GC.winnerOfLastHand;
			int maxcard = i;

			int triumphNumber = -1;						// If triumphCard is not shown yet, GC.triumphCardName is empty.
			bool isTriumphCardShown = false;			// To check if triumph is needed.

			string suitName = CardVariables.CardMapReverse [GC.PreviousHandCards [maxcard - 1]];

			while (i != playerID) {

				string suiti = CardVariables.CardMapReverse [GC.PreviousHandCards [i - 1]];

				// Once any trump is seen, the highest trump number wins, and the local
				// isTriumphCardShown stops the led-suit comparison. Before that, the highest
				// led-suit number wins. Example: leader plays 12, the next seat 15, the partner
				// 10, so maxcard becomes the seat with 15 and the result is false.
				if (GC.isTriumphCardShown && suiti [0] == GC.triumphCardName [0]) {		// Triumph is shown and played
					if (GC.PreviousHandCards [i - 1] > triumphNumber) {
						maxcard = i;
						triumphNumber = GC.PreviousHandCards [i - 1];
					}
					isTriumphCardShown = true;
				}

				if (!isTriumphCardShown && suiti [0] == suitName [0] && GC.PreviousHandCards [i - 1] > GC.PreviousHandCards [maxcard - 1]) {
					maxcard = i;
				}

				i = (i != 4) ? i + 1 : 1;
			}

			if (maxcard == pertner) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	private int IndexOfMinimalPointCard (bool excludingTrump)
	{
		// Each card counts toward one of four suit slots, unless it is trump and excluded.
		int[] suits = new int[4];			//To count number of cards of same suit to select max count suit

		int maximumSuit = -1;
		List<int> maximumSuitList = new List<int> ();

		for (int i = 0; i < myRemainingCards.Count; i++) {
			string name = CardVariables.CardMapReverse [myRemainingCards [i]];
			if (excludingTrump){
			if (GC.isTriumphCardShown || playerID == GC.highestBidderID) {
					if (name [0] == GC.triumphCardName [0]) {
						continue;
					}
				}
			}
			// Maps a suit letter's char code to 0-3: 'C' 67 gives 7 then 0, 'D' 68 gives 8 then 1,
			// 'H' 72 gives 2, and 'S' 83 gives 3.
			int indexSuit = name [0];

			indexSuit %= 10;		//To Take care of the value of C, H, D, S
			indexSuit %= 7;			//To Take care of the value of S, C, H, D

			suits [indexSuit]++;
		}

		//Find maximum Suit and put into liast
		for (int i = 0; i < 4; i++) {
			if (suits [i] > maximumSuit) {
				maximumSuit = suits [i];
			}
		}

		// Every suit tied for the largest count is kept. If excluding trump removed every card,
		// all four counts are 0 and all four indexes are searched.
		for (int i = 0; i < 4; i++) {
			if (suits [i] == maximumSuit) {
				maximumSuitList.Add (i);
			}
		}

		//Search that list for Minimum Card
		int indx = 0;
		// Picks the lowest-point card among the longest suits, breaking point ties by the lower
		// card number. 10 is above any card's points, and indx stays 0 for an empty hand.
		int minimumPoint = 10;
		for (int i = 0; i < maximumSuitList.Count; i++) {
			char m = CardVariables.indexMap [maximumSuitList [i]];
			for (int j = 0; j < myRemainingCards.Count; j++) {
				string name = CardVariables.CardMapReverse [myRemainingCards [j]];
				int point = CardVariables.CardPoint [myRemainingCards [j]];
				if (m == name [0]) {
					if (point < minimumPoint) {
						indx = j;
						minimumPoint = point;
					} else if (point == minimumPoint) {
						if (myRemainingCards [j] < myRemainingCards [indx]) {
							indx = j;
							minimumPoint = point;
						}
					}
				}
			}
		}

		maximumSuitList.Clear ();

		return indx;
	}

	private int IndexOfMaximalPointCard (bool excludingTrump)
	{
		// Returns the first card with the strictly highest points, optionally skipping trump. When
		// everything is skipped it falls back to the lowest-point card of the longest suit.
		int largestPoint = -1;
		int largestPointIndx = -1;
		for (int f = 0; f < myRemainingCards.Count; f++) {
			int point = CardVariables.CardPoint [myRemainingCards [f]];
			if (excludingTrump) {
				if (GC.isTriumphCardShown || playerID == GC.highestBidderID) {
					string suitX = CardVariables.CardMapReverse [myRemainingCards [f]];
					if (suitX [0] == GC.triumphCardName [0]) {
						continue;
					}
				}
			}
			if (point > largestPoint) {
				largestPoint = point;
				largestPointIndx = f;
			}
		}
		Debug.Log ("Index of Maximal Point Card = " + largestPointIndx);
		if (largestPointIndx == -1) {
			return IndexOfMinimalPointCard (false);
		}

		return largestPointIndx;
	}

	/// <summary>
	/// Same longest-suit selection as IndexOfMinimalPointCard. It returns that group's
	/// highest-point card instead, breaking ties by the higher card number, and the starting value
	/// -10 is below any point.
	/// </summary>
	private int OneOfMaximumAmountCard (bool excludingTrump)
	{
		int[] suits = new int[4];			//To count number of cards of same suit to select max count suit

		int maximumSuit = -1;
		List<int> maximumSuitList = new List<int> ();

		for (int i = 0; i < myRemainingCards.Count; i++) {
			string name = CardVariables.CardMapReverse [myRemainingCards [i]];
			if (excludingTrump){
				if (GC.isTriumphCardShown || playerID == GC.highestBidderID) {
					if (name [0] == GC.triumphCardName [0]) {
						continue;
					}
				}
			}
			int indexSuit = name [0];

			indexSuit %= 10;		//To Take care of the value of C, H, D, S
			indexSuit %= 7;			//To Take care of the value of S, C, H, D

			suits [indexSuit]++;
		}

		//Find maximum Suit and put into list
		for (int i = 0; i < 4; i++) {
			if (suits [i] > maximumSuit) {
				maximumSuit = suits [i];
			}
		}

		for (int i = 0; i < 4; i++) {
			if (suits [i] == maximumSuit) {
				maximumSuitList.Add (i);
			}
		}

		//Search that list for Maximum Card
		int indx = 0;
		int minimumPoint = -10;
		for (int i = 0; i < maximumSuitList.Count; i++) {
			char m = CardVariables.indexMap [maximumSuitList [i]];
			for (int j = 0; j < myRemainingCards.Count; j++) {
				string name = CardVariables.CardMapReverse [myRemainingCards [j]];
				int point = CardVariables.CardPoint [myRemainingCards [j]];
				if (m == name [0]) {
					if (point > minimumPoint) {
						indx = j;
						minimumPoint = point;
					} else if (point == minimumPoint) {
						if (myRemainingCards [j] > myRemainingCards [indx]) {
							indx = j;
							minimumPoint = point;
						}
					}
				}
			}
		}

		maximumSuitList.Clear ();
		return indx;
	}

	/// <summary>
	/// Returns the index in myRemainingCards of the lowest-numbered card of cardName's suit, or -1
	/// when none is held.
	/// </summary>
	private int MinimumOfSuit (string cardName)			//Card name like S Kof Heart tc
	{
		int minValue = 40;			//A value bigger than the biggest card
		int indx = -1;

		for (int i = 0; i < myRemainingCards.Count; i++) {
			string cardNames = CardVariables.CardMapReverse [myRemainingCards [i]];
			if (cardNames [0] == cardName [0]) {
				if (myRemainingCards [i] < minValue) {
					minValue = myRemainingCards [i];
					indx = i;						//index of myCards
				}
			}
		}
		return indx;
	}

	/// <summary>
	/// Returns the index of the highest-numbered card of cardName's suit, or -1 when none is held.
	/// </summary>
	private int MaximumOfSuit (string cardName)			//Card name like S Kof Heart tc
	{
		int maxValue = -1;			//A value smaller than the smallest card
		int indx = -1;

		for (int i = 0; i < myRemainingCards.Count; i++) {
			string cardNames = CardVariables.CardMapReverse [myRemainingCards [i]];
			if (cardNames [0] == cardName [0]) {
				if (myRemainingCards [i] > maxValue) {
					maxValue = myRemainingCards [i];
					indx = i;						//index of myCards
				}
			}
		}
		return indx;
	}


	// Call analysis and Make Avatar's Move

	private int AnalyzeCardAndSetCall ()
	{
		// The bot passes whenever its partner holds the highest bid. The player's own id differs
		// from itself by 0, so it does not count as partner.
		if (IsHighestBidderInMyTeam ()) {
			return pass;
		}

		if (isFirstTime) {
			SetMyHighestCall ();
			Debug.Log ("Player " + playerID + "'s highest Call can be " + myHighestCallCanBe);
		}
		isFirstTime = false;

		// Stays within the ceiling. The first bidder keeps the current real bid or opens at 16 (or
		// passes when its ceiling is 15). Other seats raise by one while the bid is strictly below
		// the ceiling. Example: bid 17 with ceiling 19 returns 18; bid 19 with ceiling 19 passes.
		if (GC.highestBid <= myHighestCallCanBe) {

			if (GC.theAlphaBidder == playerID) {
				return (GC.highestBid != pass) ? GC.highestBid : (myHighestCallCanBe > 15) ? 16 : 15;
			} else {
				if (GC.highestBid < myHighestCallCanBe) {
					return GC.highestBid + 1;
				} else {
					return pass;
				}
			}
		} else {
			return pass;
		}
	}


	private void SetMyHighestCall ()
	{
		// Judges the bid from the first four dealt cards only. highestPoint sums their points, and
		// theMaximumCardOfHand is the first of them with the strictly highest point.
		myHighestCallCanBe = 15;
		int jackCounter = 0;
		int[] suits = new int[4];			//To count number of cards of same suit to select max count suit
		int theMaximumCardOfHand = myCards [0];
		string marriageCardName = string.Empty;

		List<string> cardNames = new List<string> ();

		int highestPoint = 0;
		int maxPointInHand = -1;
		for (int cp = 0; cp < 4; cp++) {
			int cpp = CardVariables.CardPoint [myCards [cp]];
			highestPoint += cpp;

			if (maxPointInHand < cpp) {
				maxPointInHand = cpp;
				theMaximumCardOfHand = myCards [cp];
			}
						
		}

		for (int i = 0; i < 4; i++) {
			string name = CardVariables.CardMapReverse [myCards [i]];

			if (name.EndsWith ("J")) {
				jackCounter++;
			}
			cardNames.Add (name);
		}

		// Two jacks with the 7th-card trump marks a double but keeps the ceiling at 15. Three or
		// more jacks sets 16 with double and redouble marked and the best card's suit as trump.
		if (jackCounter == 2 && GC.is7thCardTriumph) {
			iShouldGiveDouble = true;
			myHighestCallCanBe = 15;

			return;

		} else if (jackCounter >= 3) {
			myHighestCallCanBe = 16;
			triumphShouldBe = CardVariables.CardMapReverse [theMaximumCardOfHand];
			iShouldGiveDouble = true;
			iShouldGiveReDouble = true;
			return;
		}

		for (int i = 0; i < 4; i++) {
			string name = cardNames [i];

			int index = name [0];

			index %= 10;		//To Take care of the value of C, H, D, S
			index %= 7;			//To Take care of the value of S, C, H, D

			suits [index]++;
		}

		// Marriage means a K and a Q of the same suit among the four cards. The search stops at
		// the first one found.
		for (int i = 0; i < 4; i++) {
			string suit = cardNames [i];
			if (suit.EndsWith ("K")) {
				for (int j = 0; j < 4; j++) {
					string queen = cardNames [j];
					if (queen.EndsWith ("Q") && queen [0] == suit [0]) {
						iHaveMarriage = true;
						marriageCardName = queen;
						break;
					}
				}
			}
			if (iHaveMarriage) {
				break;
			}
		}

		//Now think
		if (suits [0] == 1 && suits [1] == 1 && suits [2] == 1 && suits [3] == 1) {
			if (highestPoint > 2) {
				myHighestCallCanBe = 17;
				triumphShouldBe = CardVariables.CardMapReverse [theMaximumCardOfHand];
			} else {
				myHighestCallCanBe = 15;
			}
			iShouldGiveDouble = false;
			iShouldGiveReDouble = false;
			iShouldPlaySingleHand = false;
			return;
		}

		if (suits [0] == 4 || suits [1] == 4 || suits [2] == 4 || suits [3] == 4) {

			// Four of one suit: above 5 points gives 22, exactly 5 gives 19, 3-4 gives 18,
			// otherwise 16, and a marriage adds 3. Example: 5 points with a marriage gives 19+3 =
			// 22. Any of the cards names the trump, since all share a suit.
			if (highestPoint > 5) {
				myHighestCallCanBe = 22;
			} else if (highestPoint <= 5 && highestPoint > 4) {
				myHighestCallCanBe = 19;
			} else if (highestPoint <= 4 && highestPoint > 2) {
				myHighestCallCanBe = 18;
			} else {
				myHighestCallCanBe = 16;
			}

			if (iHaveMarriage) {
				myHighestCallCanBe += 3;
			}
			triumphShouldBe = cardNames [0];
			return;

		} else if (suits [0] == 3 || suits [1] == 3 || suits [2] == 3 || suits [3] == 3) {
			// Three of one suit: when the best card shares the marriage's suit the ceiling is 23.
			// Otherwise 5 or more points gives 22 and 3-4 points gives 20, naming the suit at the
			// first slot with three cards. Fewer points fall through to the final rule.
			string cardName = CardVariables.CardMapReverse [theMaximumCardOfHand];
			if (iHaveMarriage && cardName [0] == marriageCardName [0]) {		//Card can never be null
				myHighestCallCanBe = 23;
				triumphShouldBe = cardName;
				return;
			} else {
				if (highestPoint >= 5) {
					myHighestCallCanBe = 22;
					if (suits [0] == 3) {
						triumphShouldBe = "Club";
					} else if (suits [1] == 3) {
						triumphShouldBe = "Dice";
					} else if (suits [2] == 3) {
						triumphShouldBe = "Heart";
					} else {
						triumphShouldBe = "Spade";
					}
					return;
				} else if (highestPoint == 4 || highestPoint == 3) {
					myHighestCallCanBe = 20;
					if (suits [0] == 3) {
						triumphShouldBe = "Club";
					} else if (suits [1] == 3) {
						triumphShouldBe = "Dice";
					} else if (suits [2] == 3) {
						triumphShouldBe = "Heart";
					} else {
						triumphShouldBe = "Spade";
					}
					return;
				}
			}
		}
		// Fallback: 2-4 points gives 17, anything else 16, with the best card's suit as trump.
		if (highestPoint >= 2 && highestPoint <= 4) {
			myHighestCallCanBe = 17;
			triumphShouldBe = CardVariables.CardMapReverse [theMaximumCardOfHand];
		} else {
			myHighestCallCanBe = 16;
			triumphShouldBe = CardVariables.CardMapReverse [theMaximumCardOfHand];
		}
	}

	private void AnalyzeCardAndSetTriumph ()
	{
		// Stores the name chosen in SetMyHighestCall as GC's trump. A bot that never ran
		// SetMyHighestCall in this deal leaves the previous value.
		GC.triumphCardName = triumphShouldBe;
		Debug.Log ("Player " + playerID + " Sets Triumph: " + GC.triumphCardName);
		if (iShouldSet7thTriumph) {
			GC.is7thCardTriumph = true;
		}
	}

	private bool IsHighestBidderInMyTeam ()
	{
		// Partners sit two apart, so an absolute seat difference of 2 means the top bidder is on
		// this team.
		int val = playerID - GC.highestBidderID;
		if (val < 0) {
			val *= -1;
		}
		if (val == 2) {
			return true;
		} else {
			return false;
		}
	}

	// Double and redouble

	public void SetDouble ()
	{
		// Only an opponent of the top bidder is asked, and only while no double has been called.
		if (GC.highestBidderID != playerID && (!GC.isDoubleCalled) && !IsHighestBidderInMyTeam()) {
			if (!isBot) {
				InstantiateSetDouble ();
			} else {
				AnalyzeCardAndSetDouble ();
			}
		}

	}

	public void SetReDouble ()
	{
		// Without a double there is nothing to redouble, and play moves on directly: deal the
		// seventh card to the baton holder, or check single hand when the 7th card is trump.
		// AnalyzeCardAndSetReDouble ends with the same step.
		if (GC.isDoubleCalled) {
			if (!isBot) {
				InstantiateSetReDouble ();
			} else {
				AnalyzeCardAndSetReDouble ();
			}
		} else {
			if (!GC.is7thCardTriumph) {
				//Do nothing just take 7th card to Calculate twist
				StartCoroutine (animator.DealCard (GC.batonHolder, true));
			} else {
				GC.CheckForSingleHand ();
			}
		}
	}

	public void WillPlaySingleHand ()
	{
		if (!isBot) {
			InstantiateSingleHand ();
		} else {
			// A bot always leaves GC.isSingleHand false here.
			GC.isSingleHand = false;
			if (GC.isSingleHand) {
				GC.whoWantsToPlaySingleHand = playerID;
			}
		}
	}

	private void InstantiateSetDouble ()
	{
		GC.setDoublePrefab.SetActive (true);
		UIAC.BarImageFadeIn (GC.setDoublePrefab);
		GC.showWhoWonTheCall.text = "Do you want to give Double to " + CardVariables.playerName [GC.highestBidderID] + "?";
	}

	private void InstantiateSetReDouble ()
	{
		GC.setReDoublePrefab.SetActive (true);
		UIAC.BarImageFadeIn (GC.setReDoublePrefab);
		GC.showWhoGaveDouble.text = CardVariables.playerName [GC.whoGaveDouble] + " gave you double.\nDo You Want To Give ReDouble?";
	}

	private void InstantiateSingleHand ()
	{
		GC.singlePlayPrefab.SetActive (true);
		UIAC.BarImageFadeIn (GC.singlePlayPrefab);
	}

	private void AnalyzeCardAndSetDouble ()
	{
		// The bot's double decision is the flag set in SetMyHighestCall. When it doubles, this
		// seat is recorded as the doubler and shows its double image.
		GC.isDoubleCalled = iShouldGiveDouble;
		if (GC.isDoubleCalled) {
			GC.whoGaveDouble = playerID;
			doubleImage.SetActive (true);
			StartCoroutine(GUIC.ShowMessage(CardVariables.playerName[playerID] + " has given Double"));
		}
	}

	private void AnalyzeCardAndSetReDouble ()
	{
		GC.isReDoubleCalled = iShouldGiveReDouble;
		if (GC.isReDoubleCalled) {
			// A redouble hides the double image on the doubler's seat (allPlayers indexed by id -
			// 1) and shows this seat's redouble image.
			GC.allPlayers [GC.whoGaveDouble - 1].doubleImage.SetActive (false);
			reDoubleImage.SetActive (true);
			StartCoroutine(GUIC.ShowMessage(CardVariables.playerName[playerID] + " has given Re-Double"));
		}
		if (!GC.is7thCardTriumph) {
			//Do nothing just take 7th card to Calculate twist
			StartCoroutine (animator.DealCard (GC.batonHolder, true));
		} else {
			GC.CheckForSingleHand ();
		}
	}
}
