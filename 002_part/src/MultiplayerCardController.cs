/*
 * Handles a tap on one of the local player's hand cards. The card is played only if it was not
 * clicked before, it is the player's turn, the card is still held, and it passes the suit rules in
 * isValidMove. A legal play moves the card to the played area, marks it in the controller's
 * tracker, stops the countdown, removes it from both the remaining values and the animator's hand
 * list, re-centers the hand and sends the move. An illegal play shows the message isValidMove left
 * in msg.
 */
using UnityEngine;
using TouchScript.Gestures;

public class MultiplayerCardController : MonoBehaviour {

	MultiplayerGameController mGC;
	MultiplayerPlayerController playerDown;
    MultiplayerAnimateCards anim;
    GameUIController guic;
    GameObject gcObject;

    public bool isClicked;

    string msg;

    // Use this for initialization
    void Start () {
		
		isClicked = false;
        gcObject = GameObject.Find("OnlineGameController");
        mGC = gcObject.GetComponent<MultiplayerGameController>();
        playerDown = GameObject.Find("PlayerDOWN").GetComponent<MultiplayerPlayerController>();
        anim = gcObject.GetComponent<MultiplayerAnimateCards>();
        guic = gcObject.GetComponent<GameUIController>();

        msg = string.Empty;
    }

	void OnTap(Gesture sender)
	{
        if (!isClicked && playerDown.isMyTurn && isInPlayerCards(gameObject.tag))
        {
            Debug.Log(gameObject.tag);

            string name = gameObject.tag;

            if (isValidMove(name))
            {
                transform.SetParent(mGC.playedCardsParent);
                iTween.MoveTo(gameObject, iTween.Hash("z", -1.3f, "x", 0f, "islocal", true, "time", 0.4f));
                iTween.ScaleTo(gameObject, iTween.Hash("x", 1.75f, "y", 2.25f, "z", 1f, "islocal", true));

                //make click true
                isClicked = true;
                // isClicked and isMyTurn are cleared before the move is sent, so any further tap
                // this turn fails the guard in OnTap.
                playerDown.isMyTurn = false;

                // add clicked card to cardTracker to indicate that this card is already played
                int cardIndex = CardVariables.CardMap[name];
                // Tracker slots are indexed by card value minus 1.
                mGC.cardTracker[cardIndex - 1] = true;

                mGC.stopCounting = true;
                Debug.Log("After " + mGC.countDownTime + " stopCounting is " + mGC.stopCounting);
                // IndexOf cannot return -1 here, because isInPlayerCards already found this value.
                playerDown.myRemainingCards.RemoveAt((playerDown.myRemainingCards.IndexOf(cardIndex)));

                // remove card from sorted card list
                anim.sortedCardObject.RemoveAt(anim.sortedCardObject.IndexOf(gameObject));

                // update card positions
                anim.UpdateCardPositions();

                playerDown.iAmActive = true;
                mGC.inactivityPanel.SetActive(false);
                playerDown.myStatus.SetActive(false);
                playerDown.activeHandLight.SetActive(false);

                mGC.MoveSendingMethod(playerDown.playerID, CardVariables.CardMap[gameObject.tag]);

                mGC.SendMyMoveToNextPlayer(playerDown.playerID, CardVariables.CardMap[gameObject.tag]);
            }
            else
            {
                StartCoroutine(guic.ShowMessage(msg));                
            }
        }
    }

    /// <summary>
    /// When globalMoveCounter is 1, any card is accepted. Otherwise the led card is the one the
    /// last hand's winner placed in PreviousHandCards, and suits are compared by the first letter
    /// of the card names. For example, with H led, tapping an S card while holding any H card fails
    /// with "Wrong Move! You Should Play Hearts".
    /// </summary>
    private bool isValidMove(string cardName)
    {
        msg = string.Empty;
        
        if(mGC.globalMoveCounter == 1)
        {
            return true;
        }
        
        int lastMovedCardValue = mGC.PreviousHandCards[mGC.winnerOfLastHand - 1];
        string lastMovedCardName = CardVariables.CardMapReverse[lastMovedCardValue];

        // A player who has just seen trump and holds a trump card must play one. The flag is
        // cleared only when a move is accepted, so after a rejected tap the trump rule still
        // applies to the next try.
        if (mGC.humanJustSawTriumph)
        {
            if (cardName[0] == mGC.triumphCardName[0])
            {
                mGC.humanJustSawTriumph = false;
                return true;
            }
            for (int i = 0; i < playerDown.myRemainingCards.Count; i++)
            {
                string name = CardVariables.CardMapReverse[playerDown.myRemainingCards[i]];
                if(mGC.triumphCardName[0] == name[0])
                {
                    msg = "Wrong Move! Please Give A Trump Card";
                    return false;
                }
            }

            mGC.humanJustSawTriumph = false;
            return true;

        }
        
        if (lastMovedCardName[0] == cardName[0])
        {
            return true;
        }
        // The tapped card is in this list too, but its suit has already failed the match, so it
        // cannot cause the rejection.
        for (int i = 0; i < playerDown.myRemainingCards.Count; i++)
        {
            string name = CardVariables.CardMapReverse[playerDown.myRemainingCards[i]];
            if (lastMovedCardName[0] == name[0])
            {
                msg = "Wrong Move! You Should Play ";
                if (lastMovedCardName[0] == 'S')
                {
                    msg += "Spades";
                }
                else if (lastMovedCardName[0] == 'H')
                {
                    msg += "Hearts";
                }
                else if (lastMovedCardName[0] == 'C')
                {
                    msg += "Clubs";
                }
                else
                {
                    msg += "Dices";
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Rejects taps on cards whose value has already left myRemainingCards.
    /// </summary>
    bool isInPlayerCards(string cardTagName)
    {
        int cardValue = CardVariables.CardMap[cardTagName];
        if (playerDown.myRemainingCards.IndexOf(cardValue) >= 0)
        {
            return true;
        }
        return false;
    }

}
