using System.Collections.Generic;

/// <summary>
/// The deck and the seat numbers shared by both boards. Cards have ids 1..32, eight a suit in
/// rank order from low to high (7, 8, Q, K, 10, A, 9, J), so a higher id beats a lower one of its
/// suit, id % 8 == 0 is a Jack and the King is the Queen's id + 1. Suits come in the blocks
/// that HowManyCardsOutThereOfSuit counts: S 1-8, H 9-16, C 17-24, D 25-32.
/// </summary>
public static class CardVariables
{
    public static string AuthCode = "29cards";

    public static int playerDOWN = 1, playerRIGHT = 2, playerUP = 3, playerLEFT = 4;

    // Indexed by player id 1..4; slot 0 is shown when no bidder is set yet.
    public static string[] playerName = { "", "YOU", "RIGHT", "UP", "LEFT" };

    // Names for the stand-in opponent of the online board's special mode.
    public static string[] userNames = { "Rafi", "Nadia", "Tanvir", "Mitu", "Sabbir", "Priya", "Arif", "Shuvo" };

    // Slot -> suit letter, the slot being the letter's code % 10 % 7: C 0, D 1, H 2, S 3.
    public static char[] indexMap = { 'C', 'D', 'H', 'S' };

    public static Dictionary<string, int> CardMap = new Dictionary<string, int>();
    public static Dictionary<int, string> CardMapReverse = new Dictionary<int, string>();

    // Points by id: J 3, 9 2, A 1, 10 1, the rest 0 (28 in all); index 0 is no card.
    public static int[] CardPoint = new int[33];

    static CardVariables()
    {
        string suits = "SHCD";
        string[] ranks = { "7", "8", "Q", "K", "10", "A", "9", "J" };
        int[] points = { 0, 0, 0, 0, 1, 1, 2, 3 };

        for (int s = 0; s < 4; s++)
        {
            for (int r = 0; r < 8; r++)
            {
                int id = 8 * s + r + 1;
                string name = suits[s] + ranks[r];
                CardMap[name] = id;
                CardMapReverse[id] = name;
                CardPoint[id] = points[r];
            }
        }
    }
}
