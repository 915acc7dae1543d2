/*
 * Splits the first 32 values of cards29 into four per-player rows of eight, dealing them in blocks
 * of four. Start must run first: it creates the rows and fills them with zeros.
 * DistributeFirstHand fills slots 0 to 3 from cards29[0..15], and DistributeSecondHand fills slots
 * 4 to 7 from cards29[16..31].
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerCardDistributor : MonoBehaviour
{
    Material m;
    MultiplayerGameController GC;

    /// <summary>
    /// The row index is player number minus one; each row holds eight card values.
    /// </summary>
    public List<List<int>> playerState = new List<List<int>>();

    // Use this for initialization
    void Start()
    {
        GC = GetComponent<MultiplayerGameController>();
        Debug.Log("Now executing Start of MultiplayerCardDistributor");
        for (int i = 0; i < 4; i++)
        {
            playerState.Add(new List<int>());
        }
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                playerState[i].Add(0);
            }
        }


    }

    /// <summary>
    /// startPlayerIndex is 1 to 4 and wraps from 4 to 1. Starting at 3, player 3 gets
    /// cards29[0..3], player 4 gets [4..7], player 1 gets [8..11] and player 2 gets [12..15].
    /// </summary>
    public void DistributeFirstHand(int startPlayerIndex)
    {

        int cardStart = 4;
        int i, j = 0;

        Debug.Log("Size of array = " + playerState[startPlayerIndex - 1].Count);
        for (i = 0; i < cardStart; i++)
        {
            playerState[startPlayerIndex - 1][j++] = GC.cards29[i];
        }

        cardStart = cardStart + 4;
        startPlayerIndex = (startPlayerIndex == 4) ? 1 : startPlayerIndex + 1;
        j = 0;
        for (; i < cardStart; i++)
        {
            playerState[startPlayerIndex - 1][j++] = GC.cards29[i];
        }

        cardStart = cardStart + 4;
        startPlayerIndex = (startPlayerIndex == 4) ? 1 : startPlayerIndex + 1;
        j = 0;
        for (; i < cardStart; i++)
        {
            playerState[startPlayerIndex - 1][j++] = GC.cards29[i];
        }

        cardStart = cardStart + 4;
        startPlayerIndex = (startPlayerIndex == 4) ? 1 : startPlayerIndex + 1;
        j = 0;
        for (; i < cardStart; i++)
        {
            playerState[startPlayerIndex - 1][j++] = GC.cards29[i];
        }

    }

    /// <summary>
    /// Uses the same rotation, but i runs from 16 to 31 and values go into slots 4 to 7, so slots 0
    /// to 3 keep the first hand. With start 3, player 3 gets cards29[16..19].
    /// </summary>
    public void DistributeSecondHand(int startPlayerIndex)
    {
        int cardEnd = 20;
        int i;
        int userSubCardsIndex = 4;
        for (i = 16; i < cardEnd; i++)
        {
            playerState[startPlayerIndex - 1][userSubCardsIndex++] = GC.cards29[i];
        }

        cardEnd = cardEnd + 4;
        startPlayerIndex = (startPlayerIndex == 4) ? 1 : startPlayerIndex + 1;
        userSubCardsIndex = 4;
        for (; i < cardEnd; i++)
        {
            playerState[startPlayerIndex - 1][userSubCardsIndex++] = GC.cards29[i];
        }

        cardEnd = cardEnd + 4;
        startPlayerIndex = (startPlayerIndex == 4) ? 1 : startPlayerIndex + 1;
        userSubCardsIndex = 4;
        for (; i < cardEnd; i++)
        {
            playerState[startPlayerIndex - 1][userSubCardsIndex++] = GC.cards29[i];
        }

        cardEnd = cardEnd + 4;
        startPlayerIndex = (startPlayerIndex == 4) ? 1 : startPlayerIndex + 1;
        userSubCardsIndex = 4;
        for (; i < cardEnd; i++)
        {
            playerState[startPlayerIndex - 1][userSubCardsIndex++] = GC.cards29[i];
        }
    }
}
