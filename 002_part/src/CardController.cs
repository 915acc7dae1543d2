using UnityEngine;
using TouchScript.Gestures;

/// <summary>
/// Handles a tap on a card of the human's hand on the offline board. The card is played only on
/// the human's turn (PlayerController.GiveMove sets isMyTurn and waits for this), while it is
/// still in hand, and when it passes the follow rules.
/// </summary>
public class CardController : MonoBehaviour
{
    GameController GC;
    PlayerController playerDown;
    AnimateCards anim;
    GameUIController guic;

    public bool isClicked;

    string msg;

    // Use this for initialization
    void Start()
    {
        isClicked = false;
        GameObject gcObject = GameObject.Find("GameController");
        GC = gcObject.GetComponent<GameController>();
        playerDown = GameObject.Find("PlayerDOWN").GetComponent<PlayerController>();
        anim = gcObject.GetComponent<AnimateCards>();
        guic = gcObject.GetComponent<GameUIController>();

        msg = string.Empty;
    }

    void OnTap(Gesture sender)
    {
        // isClicked keeps one card object from being played twice. isMyTurn is cleared at once so
        // a second tap on another card is ignored.
        if (!isClicked && playerDown.isMyTurn && isInPlayerCards(gameObject.tag))
        {
            string name = gameObject.tag;

            if (isValidMove(name))
            {
                transform.SetParent(GC.playedCardsParent);
                iTween.MoveTo(gameObject, iTween.Hash("z", -1.3f, "x", 0f, "islocal", true, "time", 0.4f));
                iTween.ScaleTo(gameObject, iTween.Hash("x", 1.75f, "y", 2.25f, "z", 1f, "islocal", true));

                isClicked = true;
                playerDown.isMyTurn = false;
                playerDown.myStatus.SetActive(false);

                // The card is marked as played and leaves the hand, its list and the layout
                // before the move goes on, as a bot's move does.
                int cardIndex = CardVariables.CardMap[name];
                GC.cardTracker[cardIndex - 1] = true;
                playerDown.myRemainingCards.RemoveAt(playerDown.myRemainingCards.IndexOf(cardIndex));
                anim.sortedCardObject.Remove(gameObject);
                anim.UpdateCardPositions();

                GC.SendMyMoveToNextPlayer(playerDown.playerID, cardIndex);
            }
            else
            {
                StartCoroutine(guic.ShowMessage(msg));
            }
        }
    }

    /// <summary>
    /// The leader of a trick may play any card. Right after the human has shown the trump, a trump
    /// card is required if one is held. Otherwise the human must follow the suit of the leader's
    /// card when able. Sets msg when the move is refused.
    /// </summary>
    private bool isValidMove(string cardName)
    {
        msg = string.Empty;

        if (GC.globalMoveCounter == 1)
        {
            return true;
        }

        string lastMovedCardName = CardVariables.CardMapReverse[GC.PreviousHandCards[GC.winnerOfLastHand - 1]];

        if (GC.humanJustSawTriumph)
        {
            if (cardName[0] != GC.triumphCardName[0] && HoldsSuit(GC.triumphCardName[0]))
            {
                msg = "Wrong Move! Please Give A Trump Card";
                return false;
            }
            GC.humanJustSawTriumph = false;
            return true;
        }

        if (lastMovedCardName[0] != cardName[0] && HoldsSuit(lastMovedCardName[0]))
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
        return true;
    }

    bool HoldsSuit(char suit)
    {
        for (int i = 0; i < playerDown.myRemainingCards.Count; i++)
        {
            if (CardVariables.CardMapReverse[playerDown.myRemainingCards[i]][0] == suit)
            {
                return true;
            }
        }
        return false;
    }

    bool isInPlayerCards(string cardTagName)
    {
        return playerDown.myRemainingCards.IndexOf(CardVariables.CardMap[cardTagName]) >= 0;
    }
}
