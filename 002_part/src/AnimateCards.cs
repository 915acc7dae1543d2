using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Animates dealing on the offline board, lays out the human's hand sorted by CardVariables.CardMap
/// value, and moves the bots' played cards to the table.
/// </summary>
public class AnimateCards : MonoBehaviour
{
    public GameObject dummyCard;
    float firstHand = 0.25f;
    float thirdHand = 2f;
    float secondHand = 0.25f;
    float fourthHand = 0.25f;

    float firstlayer = 0.01f;
    float secondlayer = 0.01f;
    float thirdlayer = 0.01f;
    float fourthlayer = 0.01f;

    public List<Transform> playerObject = new List<Transform>();
    public List<GameObject> sortedCardObject = new List<GameObject>();
    List<Action> methods = new List<Action>();

    float xPositionOffset = -8f, yPositionOffset = 0.01f, downXOffset = -5f;

    GameController GC;

    public GameObject pDown, pRight, pUp, pLeft;

    public Transform midBoardRight, midBoardUp, midBoardLeft;

    GameObject dummyClone;

    PlayerController playerDownScript;

    public AudioClip dealCardSound;
    private AudioSource audioSourceAC;

    private void Awake()
    {
        audioSourceAC = GetComponent<AudioSource>();
    }

    void Start()
    {
        GC = GetComponent<GameController>();
        playerDownScript = pDown.GetComponent<PlayerController>();

        // Index i of methods and playerObject is seat i+1: Down 1, Right 2, Up 3, Left 4.
        methods.Add(() => DealDown(dummyClone));
        methods.Add(() => DealRight(dummyClone));
        methods.Add(() => DealUp(dummyClone));
        methods.Add(() => DealLeft(dummyClone));
        playerObject.Add(pDown.transform);
        playerObject.Add(pRight.transform);
        playerObject.Add(pUp.transform);
        playerObject.Add(pLeft.transform);
    }

    /// <summary>
    /// Resets the per-hand offsets before a new deal. The DealX methods keep adding to these
    /// fields, so without a reset a second deal would start where the last one ended.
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

        downXOffset = -5f;
    }

    /// <summary>
    /// Deals four cards to each of four seats in turn, 16 in all, starting at startingPlayer (1..4)
    /// and wrapping 4 -&gt; 1. The pause between cards is 0.15 s, so about 2.4 s per call.
    /// </summary>
    public IEnumerator DealCard(int startingPlayer, bool isCalledSecondTime)
    {
        // On the second pass the first four cards of the hand move left to make room, and
        // downXOffset -10 gives DealDown and ResizeUserCards the wider second-hand layout.
        if (isCalledSecondTime)
        {
            float xPos = 1f, yPos = 0.01f;
            downXOffset = -10;
            for (int i = 0; i < sortedCardObject.Count; i++)
            {
                sortedCardObject[i].transform.position = new Vector3(xPositionOffset + xPos, yPositionOffset + yPos, -4.3f);
                xPos += 2f;
                yPos += 0.01f;
            }
        }

        for (int p = 0; p < 4; p++)
        {
            for (int j = 1; j <= 4; j++)
            {
                if (UserInfo.hasSound == 1)
                {
                    audioSourceAC.PlayOneShot(dealCardSound, 1f);
                }
                // dummyClone is read by the lambdas in methods when they run.
                dummyClone = Instantiate(dummyCard);
                dummyClone.transform.SetParent(playerObject[startingPlayer - 1]);
                methods[startingPlayer - 1]();
                yield return new WaitForSeconds(0.15f);
            }
            startingPlayer = (startingPlayer == 4) ? 1 : startingPlayer + 1;
        }

        // The first pass shows hand cards 0..3 and goes to bidding only if the first hand is
        // valid. The second pass shows cards 4..7.
        if (!isCalledSecondTime)
        {
            ShowCardsOfUser(0);
            if (GC.IsTheFirstHandValid())
            {
                StartCoroutine(GC.BiddingMerryGoRound());
            }
        }
        else
        {
            GC.deckOfCards.SetActive(false);
            if (!GC.is7thCardTriumph)
            {
                ShowCardsOfUser(4);
                GC.CheckForSingleHand();
            }
            else if (GC.highestBidderID == playerDownScript.playerID)
            {
                // The human's second four cards are shown by AfterShowingSeventhCard once the
                // seventh card panel is closed (Hide7thTriumphPanel).
                GC.ShowSeventhCardToUser();
            }
            else
            {
                GC.SetSeventhTriumphForBot();
                ShowCardsOfUser(4);
            }
        }
    }

    /// <summary>
    /// Each DealX call moves one face-down card to its seat and advances that seat's offset. The
    /// small y step (0.01 per card) stacks later cards above earlier ones.
    /// </summary>
    void DealUp(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("z", 7f, "x", -1f + firstHand, "y", 0.01f + firstlayer));
        firstHand += 0.25f;
        firstlayer += 0.01f;
    }

    void DealRight(GameObject go)
    {
        iTween.MoveTo(go, iTween.Hash("x", 10f, "z", -1f + secondHand, "y", 0.01f + secondlayer));
        iTween.RotateTo(go, iTween.Hash("y", 90));
        secondHand += 0.25f;
        secondlayer += 0.01f;
    }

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
    /// Replaces the face-down placeholders of the human's seat by the real cards
    /// myCards[startIndex..startIndex+3] (prefab index = card value - 1) and lays out the hand.
    /// </summary>
    void ShowCardsOfUser(int startIndex)
    {
        RemoveDummyCards();
        for (int index = startIndex; index < startIndex + 4; index++)
        {
            AddCardToHand(playerDownScript.myCards[index]);
        }
        SortHand();
        ResizeUserCards();
    }

    /// <summary>
    /// Builds cards from myRemainingCards starting at index 4. This assumes the first four are
    /// already in sortedCardObject.
    /// </summary>
    public void AfterShowingSeventhCard()
    {
        RemoveDummyCards();
        for (int i = 4; i < playerDownScript.myRemainingCards.Count; i++)
        {
            AddCardToHand(playerDownScript.myRemainingCards[i]);
        }
        SortHand();
        ResizeUserCards();
    }

    /// <summary>
    /// Adds the seventh card to the hand and re-sorts.
    /// </summary>
    public void ShowSeventhCardInUserCard()
    {
        AddCardToHand(GC.seventhCardID);
        SortHand();
        UpdateCardPositions();
    }

    void RemoveDummyCards()
    {
        foreach (Transform item in playerDownScript.transform)
        {
            if (item.name == "Card1" || item.name == "Card1(Clone)")
            {
                Destroy(item.gameObject);
            }
        }
    }

    void AddCardToHand(int cardID)
    {
        GameObject go = Instantiate(GC.cardPrefabs[cardID - 1]);
        go.transform.SetParent(playerDownScript.transform);
        go.transform.localScale = new Vector3(2.3f, 3f, 1f);
        sortedCardObject.Add(go);
    }

    void SortHand()
    {
        sortedCardObject.Sort((x, y) => CardVariables.CardMap[x.tag].CompareTo(CardVariables.CardMap[y.tag]));
    }

    /// <summary>
    /// Final layout at 2-unit spacing. The first card starts at downXOffset + 2 on the first deal
    /// (x = -3) and at -10 + 3 = -7 after the second.
    /// </summary>
    void ResizeUserCards()
    {
        float xPos = (downXOffset == -10) ? 3f : 2f, yPos = 0.01f;
        for (int k = 0; k < sortedCardObject.Count; k++)
        {
            sortedCardObject[k].transform.position = new Vector3(downXOffset + xPos, yPositionOffset + yPos, -4.3f);
            xPos += 2f;
            yPos += 0.01f;
        }
    }

    /// <summary>
    /// Centres the hand around x = 0. Cards left of mid step left from -0.5, and cards from mid
    /// step right from 1.5.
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
    /// Slides the seat's first face-down child toward the table, waits for the tween to finish,
    /// then puts a copy of the played card on the board and destroys the placeholder.
    /// </summary>
    public IEnumerator ShowCardsOfRight(GameObject playedCard)
    {
        return ShowCardOfSeat(pRight, playedCard, midBoardRight, -9.5f, 5f, 0.5f);
    }

    public IEnumerator ShowCardsOfUp(GameObject playedCard)
    {
        return ShowCardOfSeat(pUp, playedCard, midBoardUp, 0f, 6.5f, 1f);
    }

    public IEnumerator ShowCardsOfLeft(GameObject playedCard)
    {
        return ShowCardOfSeat(pLeft, playedCard, midBoardLeft, 9.5f, 5f, 1f);
    }

    IEnumerator ShowCardOfSeat(GameObject seat, GameObject playedCard, Transform midBoard, float x, float z, float time)
    {
        GameObject playedCardMove = seat.transform.GetChild(0).gameObject;
        iTween.MoveTo(playedCardMove, iTween.Hash("x", x, "z", z, "time", time, "islocal", true));
        yield return new WaitForSeconds(time);
        GameObject go = Instantiate(playedCard, midBoard.position, midBoard.rotation);
        go.transform.SetParent(GC.playedCardsParent);
        Destroy(playedCardMove);
    }
}
