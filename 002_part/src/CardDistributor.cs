/*
 * Fills each seat's eight card slots from GC.cards29 in the same seat rotation that
 * AnimateCards.DealCard uses. playerState is indexed by seat minus 1, with seats numbered 1..4.
 * The first hand fills slots 0..3 and the second fills slots 4..7.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardDistributor : MonoBehaviour
{
    GameController GC;

    public List<List<int>> playerState = new List<List<int>>();

    // Use this for initialization
    void Start()
    {
        GC = GetComponent<GameController>();
        for (int i = 0; i < 4; i++)
        {
            playerState.Add(new List<int>());
            for (int j = 0; j < 8; j++)
            {
                playerState[i].Add(0);
            }
        }
    }

    public void DistributeFirstHand(int startPlayerIndex)
    {
        Distribute(startPlayerIndex, 0, 0);
    }

    public void DistributeSecondHand(int startPlayerIndex)
    {
        Distribute(startPlayerIndex, 16, 4);
    }

    /// <summary>
    /// startPlayerIndex must be 1..4. Each seat takes four consecutive deck cards. For example,
    /// DistributeFirstHand(3) gives seat 3 cards29[0..3], seat 4 [4..7], seat 1 [8..11] and seat 2
    /// [12..15].
    /// </summary>
    void Distribute(int startPlayerIndex, int cardStart, int slotStart)
    {
        for (int p = 0; p < 4; p++)
        {
            for (int j = 0; j < 4; j++)
            {
                playerState[startPlayerIndex - 1][slotStart + j] = GC.cards29[cardStart + 4 * p + j];
            }
            startPlayerIndex = (startPlayerIndex == 4) ? 1 : startPlayerIndex + 1;
        }
    }
}
