/*
 * Animates the deal of face-down placeholder cards to four seats, then builds, sorts and lays out
 * the real card objects of the local player's hand. SetDealingMethodsOrder must run first. It
 * fills two parallel lists, indexed by player number minus one, that choose both the seat
 * transform and the tween method for each dealt card. DealCard is a coroutine that hands out four
 * rounds of four cards, then either shows the hand and starts bidding or handles the seventh-card
 * trump step on the game controller. sortedCardObject is the shared hand list: the card tap
 * controller removes entries from it and calls UpdateCardPositions to re-center what is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerAnimateCards : MonoBehaviour
{

    private CardShuffler shufflingScript;
    private MultiplayerCardDistributor distributingScript;

    public GameObject dummyCard;
    /// <summary>
    /// Per-seat running offsets. Each card dealt to a seat moves the next one along by a fixed
    /// step, so cards fan out instead of stacking; only InitialiseAnimationVariables resets them.
    /// </summary>
    float firstHand = 0.5f;
    float thirdHand = 2f;
    float secondHand = 0.5f;
    float fourthHand = 0.5f;

    /// <summary>
    /// Per-seat height counters. Each new card sits 0.01 higher, so it renders over the card dealt
    /// before it.
    /// </summary>
    float firstlayer = 0.01f;
    float secondlayer = 0.01f;
    float thirdlayer = 0.01f;
    float fourthlayer = 0.01f;

    /// <summary>
    /// Seat transforms in dealing order, parallel to methods. Both lists are filled only by
    /// SetDealingMethodsOrder and indexed with player number minus one.
    /// </summary>
    public List<Transform> playerObject = new List<Transform>();
    /// <summary>
    /// Card objects of the local hand. After each sort they are in ascending CardMap order, and
    /// that order sets the on-screen left-to-right layout.
    /// </summary>
    public List<GameObject> sortedCardObject = new List<GameObject>();
    /// <summary>
    /// The lambdas read the dummyClone field when invoked, not when added, so DealCard must assign
    /// dummyClone before calling one.
    /// </summary>
    List<Action> methods = new List<Action>();

    public Transform playerDownPos;
    float xPos = 1f, yPos = 0.01f;
    /// <summary>
    /// downXOffset is -5 for the first deal and -10 once a second deal starts; ResizeUserCards
    /// checks it to pick its start position.
    /// </summary>
    float xPositionOffset = -8f, yPositionOffset = 0.01f, downXOffset = -5f;

    MultiplayerGameController mGC;

    public GameObject pDown, pRight, pUp, pLeft;

    public Transform midBoardRight, midBoardUp, midBoardLeft;

    public float cardDealingAnimationTime;

    GameObject dummyClone;

    MultiplayerPlayerController playerDownScript;

    public AudioClip dealCardSound;
    private AudioSource audioSourceAC;

    private void Awake()
    {
        audioSourceAC = GetComponent<AudioSource>();
    }

    void Start()
    {
        mGC = GetComponent<MultiplayerGameController>();
        playerDownScript = pDown.GetComponent<MultiplayerPlayerController>();
    }

    /// <summary>
    /// Appends four entries to each list. On the master client player 1 is the down seat; on other
    /// clients player 1 is the left seat, so player 2 lands on the down seat.
    /// </summary>
    public void SetDealingMethodsOrder(bool forMasterClient)
    {
        if (forMasterClient)
        {
            methods.Add(() => DealDown(dummyClone));
            methods.Add(() => DealRight(dummyClone));
            methods.Add(() => DealUp(dummyClone));
            methods.Add(() => DealLeft(dummyClone));
            playerObject.Add(pDown.transform);
            playerObject.Add(pRight.transform);
            playerObject.Add(pUp.transform);
            playerObject.Add(pLeft.transform);
        }
        else
        {
            methods.Add(() => DealLeft(dummyClone));
            methods.Add(() => DealDown(dummyClone));
            methods.Add(() => DealRight(dummyClone));
            methods.Add(() => DealUp(dummyClone));
            playerObject.Add(pLeft.transform);
            playerObject.Add(pDown.transform);
            playerObject.Add(pRight.transform);
            playerObject.Add(pUp.transform);
        }
    }

    /// <summary>
    /// Puts every seat counter back to its first slot and downXOffset back to -5; the hand offsets
    /// restart at 0.25 here, not the initializers' 0.5.
    /// </summary>
    public void InitialiseAnimationVariables()
    {
        firstHand = 0.25f;
        thirdHand = 2f;
        secondHand = 0.25f;
        fourthHand = 0.25f;

        firstlayer = 0.01f;
        secondlayer = 0.01f;
        thirdlayer = 0.01f;
        fourthlayer = 0.01f;

        xPos = 1f;
        yPos = 0.01f;
        downXOffset = -5f;
    }

    /// <summary>
    /// startingPlayer is 1 to 4. isCalledSecondTime selects the second deal: the existing hand
    /// cards are re-spread first, and DealDown then uses the -10 offset.
    /// </summary>
    public IEnumerator DealCard(int startingPlayer, bool isCalledSecondTime)
    {

        Debug.Log("Deal Card is called, isSecondTime = " + isCalledSecondTime + " at " + Time.timeSinceLevelLoad);

        if (isCalledSecondTime)
        {
            // These locals shadow the fields, so this re-spread leaves the field xPos and yPos
            // untouched; four cards go to x -7, -5, -3, -1.
            float xPos = 1f, yPos = 0.01f;
            downXOffset = -10;
            for (int i = 0; i < sortedCardObject.Count; i++)
            {
                sortedCardObject[i].transform.position = new Vector3(xPositionOffset + xPos, yPositionOffset + yPos, -4.3f);
                xPos += 2f;
                yPos += 0.01f;
            }
        }

        // Each of the four blocks deals four cards to one player with 0.15 s between cards, so
        // sixteen cards take about 2.4 s.
        for (int j = 1; j <= 4; j++)
        {            
            if (UserInfo.hasSound == 1)
            {
                audioSourceAC.PlayOneShot(dealCardSound, 1f);
            }
            dummyClone = Instantiate(dummyCard);           
            // Parenting to the seat lets the ShowCardsOf coroutines later take the seat's first
            // child as the card that flies to the board.
            dummyClone.transform.SetParent(playerObject[startingPlayer - 1]);
            methods[startingPlayer - 1]();
            yield return new WaitForSeconds(0.15f);
        }

        // Wraps 4 back to 1, so starting at 3 deals to players 3, 4, 1, 2, the same rotation
        // DistributeFirstHand uses.
        startingPlayer = (startingPlayer == 4) ? 1 : startingPlayer + 1;
        Debug.Log("Dealing Card for Player " + startingPlayer);
        for (int j = 1; j <= 4; j++)
        {
            if (UserInfo.hasSound == 1)
            {
                audioSourceAC.PlayOneShot(dealCardSound, 1f);
            }
            dummyClone = Instantiate(dummyCard);
            dummyClone.transform.SetParent(playerObject[startingPlayer - 1]);
            methods[startingPlayer - 1]();
            yield return new WaitForSeconds(0.15f);
        }

        startingPlayer = (startingPlayer == 4) ? 1 : startingPlayer + 1;
        Debug.Log("Dealing Card for Player " + startingPlayer);
        for (int j = 1; j <= 4; j++)
        {
            if (UserInfo.hasSound == 1)
            {
                audioSourceAC.PlayOneShot(dealCardSound, 1f);
            }
            dummyClone = Instantiate(dummyCard);
            dummyClone.transform.SetParent(playerObject[startingPlayer - 1]);
            methods[startingPlayer - 1]();

            yield return new WaitForSeconds(0.15f);
        }

        startingPlayer = (startingPlayer == 4) ? 1 : startingPlayer + 1;
        Debug.Log("Dealing Card for Player " + startingPlayer);
        for (int j = 1; j <= 4; j++)
        {
            if (UserInfo.hasSound == 1)
            {
                audioSourceAC.PlayOneShot(dealCardSound, 1f);
            }
            dummyClone = Instantiate(dummyCard);
            dummyClone.transform.SetParent(playerObject[startingPlayer - 1]);
            methods[startingPlayer - 1]();

            yield return new WaitForSeconds(0.15f);

        }

        // The first deal shows hand cards 0 to 3 and starts bidding only if the controller accepts
        // the hand. The second deal hides the deck and shows cards 4 to 7 to every player except
        // the highest bidder when the seventh card is trump.
        if(!isCalledSecondTime)
        {
            ShowCardsOfUser(0);
            if (mGC.IsTheFirstHandValid())
            {
                StartCoroutine(mGC.BiddingMerryGoRound());
            }
        }
        else
        {
            mGC.deckOfCards.SetActive(false);
            if (!mGC.is7thCardTriumph)
            {
                ShowCardsOfUser(4);
                mGC.CheckForSingleHand();
            }
            else
            {
                // Only the highest bidder sees the seventh card panel. The coroutine waits until
                // the countdown ends or a move stops it, and hides the panel only when the
                // countdown ran out with the panel still open.
                if(mGC.highestBidderID == playerDownScript.playerID)
                {
                    mGC.ShowSeventhCardToUser();
                    mGC.HaltForSeconds(5);
                    yield return new WaitUntil(() => !mGC.countDownFlag || mGC.stopCounting == true);
                    if (!mGC.stopCounting && mGC.seventhTriumphPanel.activeSelf)
                    {
                        mGC.Hide7thTriumphPanel();
                    }
                }
                else if (!mGC.allPlayers[mGC.highestBidderID - 1].isNetworkPlayer)
                {
                    // When the highest bidder is not a network player, the controller sets the
                    // trump for that bot.
                    mGC.SetSeventhTriumphForBot();
                }

                if (playerDownScript.playerID != mGC.highestBidderID)
                {
                    ShowCardsOfUser(4);
                }
            }
        }

    }
  
    /// <summary>
    /// The up seat spreads along x from -1 + firstHand in 0.25 steps; after
    /// InitialiseAnimationVariables the first card lands at x -0.75 and the next at -0.5.
    /// </summary>
    void DealUp(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("z", 7f, "x", -1f + firstHand, "y", 0.01f + firstlayer));
        firstHand += 0.25f;
        firstlayer += 0.01f;
    }

    /// <summary>
    /// The right and left seats spread along z and turn 90 degrees about y, so their cards lie
    /// sideways.
    /// </summary>
    void DealRight(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("x", 10f, "z", -1f + secondHand, "y", 0.01f + secondlayer));
        iTween.RotateTo(go, iTween.Hash("y", 90));
        secondHand += 0.25f;
        secondlayer += 0.01f;
    }

    /// <summary>
    /// The down seat spreads cards 2 units apart at hand scale. With downXOffset -5 and thirdHand 2
    /// the four cards land at x -3, -1, 1, 3. thirdHand keeps growing, so a later deal continues
    /// from where it stopped unless the counters were reset.
    /// </summary>
    void DealDown(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("z", -4.3f, "x", downXOffset + thirdHand, "y", 0.01f + thirdlayer));
        iTween.ScaleTo(go, iTween.Hash("x", 2.3f, "y", 3f, "z", 1f, "islocal", true));
        thirdHand += 2f;
        thirdlayer += 0.01f;
    }

    void DealLeft(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("x", -10f, "z", -1f + fourthHand, "y", 0.01f + fourthlayer));
        iTween.RotateTo(go, iTween.Hash("y", 90));
        fourthHand += 0.25f;
        fourthlayer += 0.01f;
    }

    /// <summary>
    /// Replaces placeholder children with prefabs for myCards[startIndex] through
    /// myCards[startIndex + 3], adds them to the hand list, sorts the whole list and lays it out.
    /// ResizeUserCards sets the final scale and position.
    /// </summary>
    void ShowCardsOfUser(int startIndex)
    {

        int index = startIndex;

        // Destroy is deferred to the end of the frame, so destroying children inside this loop
        // does not disturb the iteration.
        foreach (Transform item in playerDownScript.transform)
        {
            
            if (item.name == "Card1" || item.name == "Card1(Clone)")
            {
                Destroy(item.gameObject);
            }
        }

        for (; index < startIndex + 4; index++)
        {
            // Card values are 1-based, so value v uses cardPrefabs[v - 1].
            GameObject go = Instantiate(mGC.cardPrefabs[playerDownScript.myCards[index] - 1]);
            go.transform.position = new Vector3(xPositionOffset + xPos, yPositionOffset + yPos, -4f);
            xPos += 2f;
            yPos += 0.01f;
            go.transform.SetParent(playerDownScript.transform);
            sortedCardObject.Add(go);
        }

        Debug.Log("# of sorted cards = " + sortedCardObject.Count);

        // Sorts ascending by the number CardMap gives each card's tag, so every card tag must be a
        // key of CardMap.
        sortedCardObject.Sort((x, y) =>
        {
            int val1 = CardVariables.CardMap[x.tag];
            int val2 = CardVariables.CardMap[y.tag];
            return val1.CompareTo(val2);
        });

        // laying out the sorted cards from the start
        float sortedX = 1f, sortedY = 0.01f;
        for (int k = 0; k < sortedCardObject.Count; k++)
        {
            sortedCardObject[k].transform.position = new Vector3(xPositionOffset + sortedX, yPositionOffset + sortedY, -4f);
            sortedX += 1.5f;
            sortedY += 0.01f;
        }

        ResizeUserCards();
    }

    /// <summary>
    /// Adds myRemainingCards from index 4 onward to a hand list that already holds the first four
    /// cards, then re-sorts and lays out the cards as ShowCardsOfUser does.
    /// </summary>
    public void AfterShowingSeventhCard()
    {
        foreach (Transform item in playerDownScript.transform)
        {
            if (item.name == "Card1" || item.name == "Card1(Clone)")
            {
                Destroy(item.gameObject);
            }
        }

        for (int i = 4; i < playerDownScript.myRemainingCards.Count; i++)
        {
            GameObject go = Instantiate(mGC.cardPrefabs[playerDownScript.myRemainingCards[i] - 1]);
            go.transform.position = new Vector3(xPositionOffset + xPos, yPositionOffset + yPos, -4f);
            xPos += 1.5f;
            yPos += 0.01f;
            go.transform.SetParent(playerDownScript.transform);
            sortedCardObject.Add(go);
        }

        Debug.Log("Size of Sorted Card Array = " + sortedCardObject.Count);

        sortedCardObject.Sort((x, y) =>
        {
            int val1 = CardVariables.CardMap[x.tag];
            int val2 = CardVariables.CardMap[y.tag];
            return val1.CompareTo(val2);
        });

        // laying out the sorted cards from the start
        float sortedX = 1f, sortedY = 0.01f;
        for (int k = 0; k < sortedCardObject.Count; k++)
        {
            sortedCardObject[k].transform.position = new Vector3(xPositionOffset + sortedX, yPositionOffset + sortedY, -4f);
            sortedX += 1.5f;
            sortedY += 0.01f;
        }

        ResizeUserCards();
    }

    /// <summary>
    /// Adds the seventh card at hand scale. Its position comes only from UpdateCardPositions, after
    /// the sort.
    /// </summary>
    public void ShowSeventhCardInUserCard()
    {
        GameObject go = Instantiate(mGC.cardPrefabs[mGC.seventhCardID - 1]);
        go.transform.SetParent(playerDownScript.transform);
        go.transform.localScale = new Vector3(2.3f, 3f, 1f);
        sortedCardObject.Add(go);
        sortedCardObject.Sort((x, y) =>
        {
            int val1 = CardVariables.CardMap[x.tag];
            int val2 = CardVariables.CardMap[y.tag];
            return val1.CompareTo(val2);
        });

        UpdateCardPositions();
    }

    /// <summary>
    /// Gives every hand card a 2.3 by 3 scale and spaces the cards 2 units apart from downXOffset +
    /// 2, or from downXOffset + 3 after a second deal. Four cards after the first deal sit at x -3
    /// to 3, and eight cards after the second deal sit at -7 to 7. y rises 0.01 per card, so each
    /// card overlaps its left neighbour.
    /// </summary>
    public void ResizeUserCards()
    {
        float xPos = 2f, yPos = 0.01f;
        if(downXOffset == -10)
        {
            xPos = 3f;
        }
        for (int k = 0; k < sortedCardObject.Count; k++)
        {
            Vector3 cS = sortedCardObject[k].transform.localScale;
            cS.x = 2.3f;
            cS.y = 3f;
            sortedCardObject[k].transform.localScale = cS;
            sortedCardObject[k].transform.position = new Vector3(downXOffset + xPos, yPositionOffset + yPos, -4.3f);
            xPos += 2f;
            yPos += 0.01f;
        }
    }

    /// <summary>
    /// Centers the hand around x 0.5 with mid = ceil(count / 2). Cards mid-1 down to 0 go leftward
    /// from -0.5 and the rest go rightward from 1.5, both in steps of 2. With 7 cards, mid is 4:
    /// indices 3 to 0 land at -0.5, -2.5, -4.5, -6.5 and indices 4 to 6 at 1.5, 3.5, 5.5. y climbs
    /// from 0.02 to 0.08 left to right, keeping the overlap order. An empty list moves nothing.
    /// </summary>
    public void UpdateCardPositions()
    {
        int mid = (int)Math.Ceiling(sortedCardObject.Count / 2.0);
        int k;
        float xPos = -0.5f, yPos = 0.05f;
        for (k = mid - 1; k >= 0; k--)
        {
            sortedCardObject[k].transform.position = new Vector3(xPos, yPos, -4.3f);
            xPos -= 2f;
            yPos -= 0.01f;
        }


        xPos = 1.5f; yPos = 0.06f;
        for (k = mid; k < sortedCardObject.Count; k++)
        {
            sortedCardObject[k].transform.position = new Vector3(xPos, yPos, -4.3f);
            xPos += 2f;
            yPos += 0.01f;
        }

    }



    /// <summary>
    /// Slides the seat's first child toward the board for as long as the coroutine waits, then
    /// places a copy of playedCard at the board anchor and destroys the moving placeholder. The
    /// seat must still hold a child. The up and left versions use 1 s instead of 0.5 s.
    /// </summary>
    public IEnumerator ShowCardsOfRight(GameObject playedCard)
    {
        GameObject playedCardMove = pRight.transform.GetChild(0).gameObject;
        iTween.MoveTo(playedCardMove, iTween.Hash("x", -9.5f, "z", 5f, "time", 0.5f, "islocal", true));
        yield return new WaitForSeconds(0.5f);
        GameObject go = Instantiate(playedCard, midBoardRight.position, midBoardRight.rotation);
        go.transform.SetParent(mGC.playedCardsParent);
        Destroy(playedCardMove);
    }

    public IEnumerator ShowCardsOfUp(GameObject playedCard)
    {

        GameObject playedCardMove = pUp.transform.GetChild(0).gameObject;
        iTween.MoveTo(playedCardMove, iTween.Hash("x", 0f, "z", 6.5f, "time", 1f, "islocal", true));
        yield return new WaitForSeconds(1f);
        GameObject go = Instantiate(playedCard, midBoardUp.position, midBoardUp.rotation);
        go.transform.SetParent(mGC.playedCardsParent);
        Destroy(playedCardMove);

    }

    public IEnumerator ShowCardsOfLeft(GameObject playedCard)
    {

        GameObject playedCardMove = pLeft.transform.GetChild(0).gameObject;
        iTween.MoveTo(playedCardMove, iTween.Hash("x", 9.5f, "z", 5f, "time", 1f, "islocal", true));
        yield return new WaitForSeconds(1f);
        GameObject go = Instantiate(playedCard, midBoardLeft.position, midBoardLeft.rotation);
        go.transform.SetParent(mGC.playedCardsParent);
        Destroy(playedCardMove);

    }
}
