using System.Collections.Generic;
using UnityEngine;

public class CardShuffler : MonoBehaviour
{
    /// <summary>
    /// Returns the cards in a new random order (Fisher-Yates with UnityEngine.Random). The list
    /// passed in is left as it is: the boards keep other references to it (PreviousRoundCards).
    /// </summary>
    public List<int> ShuffleCardFirstRound(List<int> cards)
    {
        List<int> shuffled = new List<int>(cards);
        for (int i = shuffled.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int temp = shuffled[i];
            shuffled[i] = shuffled[j];
            shuffled[j] = temp;
        }
        return shuffled;
    }
}
