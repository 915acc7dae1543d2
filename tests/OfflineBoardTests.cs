using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The offline practice board (scene "main"): a round against three bots, and the rules it rests on.
    public class OfflineBoardTests
    {
        // User Home as a guest, the Practice Board's Play: 50 silver coins, scene "main".
        static Play Practice()
        {
            Play p = new Play().Start();
            p.Do("click Guest", "click Practice Board", "click Play");
            return p;
        }

        static GameController Board
        {
            get { return GameObject.Find("GameController").GetComponent<GameController>(); }
        }

        static string Shown(Play p, string name)
        {
            return p.Get<Text>(name).text;
        }

        static string[] Hand()
        {
            Transform seat = Host.Find("PlayerDOWN").transform;
            return Enumerable.Range(0, seat.childCount).Select(i => seat.GetChild(i).gameObject).Where(c => c.GetComponent<CardController>() != null).Select(c => c.tag).ToArray();
        }

        // Start Game, with the named cards dealt first as if the shuffle had put them there (four a seat
        // from the first hand's seat on, then the second hand), the others after them in id order.
        static void Deal(Play p, string cards)
        {
            p.Do("click Control Button");
            GameController g = Board;
            g.cards29 = cards.Split(' ').Select(n => CardVariables.CardMap[n]).ToList();
            g.cards29.AddRange(Enumerable.Range(1, 32).Except(g.cards29));
            CardDistributor d = g.GetComponent<CardDistributor>();
            d.DistributeFirstHand(g.batonHolder);
            d.DistributeSecondHand(g.batonHolder);
            g.allPlayers.ForEach(seat => seat.InitialisePlayer());
            p.Do("wait 3");
        }

        static List<int> Ids(string cards)
        {
            return cards.Split(' ').Select(n => CardVariables.CardMap[n]).ToList();
        }

        // A whole round as a user types it (RANDOM_SEED 29): the deal, bids against LEFT, trump Hearts,
        // eight tricks with a refused card among them, the result, and the next deal from the next seat.
        [Fact]
        public void ARoundIsPlayedFromStartGameToItsResult()
        {
            using Play p = Practice();
            Assert.Equal(950, UserInfo.SilverCoin);
            Assert.Equal("Start Game", Shown(p, "Control Button/Text"));
            p.Do("click Control Button", "wait 3");
            Assert.Equal(new[] { "HJ", "H10", "D8", "C7" }, Hand());
            Assert.True(p.Get<Button>("16").enabled);

            p.Do("click 16", "wait 5");
            Assert.Equal("LEFT Called 17", Shown(p, "Call Status"));
            Assert.Equal("17", Shown(p, "LEFT Status Text"));
            Assert.False(p.Get<Button>("16").enabled);
            Assert.True(p.Get<Button>("17").enabled);

            p.Do("click 23", "wait 3");
            Assert.Equal("YOU", Shown(p, "Bidder"));
            Assert.Equal("23", Shown(p, "Bid"));
            p.Do("click H", "wait 3");
            Assert.Equal(8, Hand().Length);
            p.Do("click No", "tap HJ", "wait 8");
            Assert.Equal("3", Shown(p, "Team Points"));
            p.Do("tap H10", "wait 8");
            Assert.NotNull(Host.Find("Trump H"));
            p.Do("tap SA", "wait 8", "tap D8", "wait 8", "tap C7", "wait 8", "tap C10", "wait 8", "tap HK");
            Assert.Equal("Wrong Move! You Should Play Dices", Shown(p, "Informer Panel/Message"));
            Assert.Contains("HK", Hand());
            p.Do("tap D9", "wait 8", "tap HK", "wait 8");

            Assert.Equal("You lost the round", Shown(p, "Round Result Text"));
            Assert.Equal("12", Shown(p, "Team Points"));
            Assert.Equal("16", Shown(p, "Opponent Points"));
            Assert.Equal("team black", p.Get<Image>("Team Status").sprite.name);
            Assert.NotNull(Host.Find("Team Score 1"));
            p.Do("click OK");
            Assert.Equal("New Deal", Shown(p, "Control Button/Text"));
            p.Do("click Control Button");
            Assert.Equal(2, Board.batonHolder);
            Assert.Equal(-1, Board.upDownTeamStatus);
        }

        // The first hand is checked after the deal (the first seat's points, your four Jacks), the full
        // hand after trump (a seat without points, four Jacks); an invalid deal is aborted to a new one.
        [Theory]
        [InlineData("S7 S8 SQ SK", false, "You do not have any points in first hand. The round should be aborted!!")]
        [InlineData("SJ HJ CJ DJ", false, "Congratulation! You have 4 Jacks. But other Players are jealous. Please abort the round.")]
        [InlineData("HJ H7 C7 D7 S7 S8 SQ SK SJ S9 SA S10 HA H10 CA C10 H8 C8 D8 HK HQ CQ CK DQ", true, "RIGHT has no points in full hand. The round should be aborted!!")]
        [InlineData("HA H7 C7 D7 S7 S8 SQ SK SJ HJ S9 H9 SA S10 H10 C10 H8 C8 D8 HK HQ CQ CK DA CJ DJ C9 D9", true, "UP has 4 Jacks in Hand. The round should be aborted!!")]
        public void AnInvalidDealIsAborted(string cards, bool fullHand, string message)
        {
            using Play p = Practice();
            Deal(p, cards);
            if (fullHand)
            {
                Assert.NotNull(Host.Find("Call Board"));
                Assert.False(Board.IsTheGameValid());
            }
            else
            {
                Assert.Null(Host.Find("Call Board"));
            }
            Assert.Equal(message, Shown(p, "Invalid Deal Message"));
            p.Do("click Abort");
            Assert.Null(Host.Find("Invalid Deal Panel"));
            Assert.Empty(Hand());
            Assert.Equal("New Deal", Shown(p, "Control Button/Text"));
        }

        // You pass first. RIGHT (limit 17) opens, UP (limit 20) outbids it, RIGHT holds once, then passes,
        // LEFT (limit 16) passes: UP has the bid at 18. With no hand worth a call, everyone passes and the
        // deal is thrown in.
        [Theory]
        [InlineData("HJ H7 C7 D7 SJ H8 C8 D8 H9 HA HQ S7 S8 SQ S10 SA", "1 2 3 2 3 2 4", "UP", "18")]
        [InlineData("HJ H7 C7 D7 S7 H8 CQ DK S8 HQ CK DQ SQ HK C8 D8", "1 2 3 4", "", "0")]
        public void BiddingGoesRoundInTheOrderOfCallsAndPasses(string cards, string callers, string bidder, string bid)
        {
            using Play p = Practice();
            Deal(p, cards);
            Assert.NotNull(Host.Find("Call Board"));
            string log = p.Do("click Pass", "wait 8");
            string order = "1 " + string.Join(" ", Regex.Matches(log, @"Now Calling Player: (\d)").Select(m => m.Groups[1].Value));
            Assert.Equal(callers, order);
            Assert.Equal(bidder, Shown(p, "Bidder"));
            Assert.Equal(bid, Shown(p, "Bid"));
            if (bidder == "")
            {
                Assert.Equal("New Deal", Shown(p, "Control Button/Text"));
            }
            else
            {
                Assert.Equal("Heart", Board.triumphCardName);
            }
        }

        // Cards by seat 1..4 (Down, Right, Up, Left). Without trump the highest card of the led suit takes
        // the trick; a trump shown before the trick takes it; a trump revealed during the trick takes it
        // only when played from the revealer on.
        [Theory]
        [InlineData("H7 H9 SJ HQ", 1, "", 0, 2)]
        [InlineData("H7 H9 SJ HQ", 1, "S", 0, 3)]
        [InlineData("S7 S8 H9 SA", 1, "S", 0, 4)]
        [InlineData("H7 SA S9 S8", 1, "S", 4, 4)]
        [InlineData("S7 H7 HA S9", 3, "S", 1, 1)]
        [InlineData("D7 HA HQ S9", 3, "S", 1, 2)]
        public void TheTrickGoesToTheHighestCardOfTheLedSuitOrTheTrump(string cards, int leader, string trump, int revealer, int winner)
        {
            using Play p = Practice();
            GameController g = Board;
            g.PreviousHandCards = Ids(cards);
            g.winnerOfLastHand = leader;
            g.firstPlayedCard = g.PreviousHandCards[leader - 1];
            g.isTriumphCardShown = trump != "";
            g.triumphCardName = trump;
            g.trumpRevealedInThisHand = revealer != 0;
            g.whoSawTriumphFirst = revealer;
            g.DecideWinnerOfHand();
            Assert.Equal(winner, g.winnerOfLastHand);
        }

        // King and Queen of trump in one hand when the trump is shown: 4 off the bid for the bidding team
        // (not below 16), 4 on it for the other team.
        [Theory]
        [InlineData(1, 3, 22, 18, "UP got marriage and call decreased to 18")]
        [InlineData(1, 3, 18, 16, "UP got marriage and call decreased to 16")]
        [InlineData(2, 1, 20, 24, "YOU got marriage and call increased to 24")]
        [InlineData(4, 0, 20, 20, null)]
        public void AMarriageMovesTheBid(int bidder, int holder, int bid, int after, string message)
        {
            using Play p = Practice();
            p.Do("wait 5");
            GameController g = Board;
            g.highestBidderID = bidder;
            g.highestBid = bid;
            g.triumphCardName = "H";
            string[] hands = { "", "S7 D7", "S8 D8 HQ", "SQ DQ", "SK DK HK" };
            g.allPlayers.ForEach(seat => seat.myRemainingCards = Ids(seat.playerID == holder ? "HK C7 HQ" : hands[seat.playerID]));
            g.ShowTriumphCardForBot(2);
            Assert.NotNull(Host.Find("Trump H"));
            Assert.Equal(after, g.highestBid);
            if (message != null)
            {
                Assert.Equal(after.ToString(), Shown(p, "Bid"));
                Assert.Equal(message, Shown(p, "Informer Panel/Message"));
            }
        }

        // The bidding team's points against the bid: 1 won or lost, 2 doubled, 4 redoubled, one more for
        // all 28; a round where nobody showed the trump is aborted.
        [Theory]
        [InlineData(1, 18, 18, "", "You won the round", 1)]
        [InlineData(1, 18, 28, "", "You won the round", 2)]
        [InlineData(3, 20, 19, "D", "UP lost the round", -2)]
        [InlineData(2, 16, 16, "DR", "RIGHT won the round", 4)]
        [InlineData(4, 17, 10, "", "LEFT lost the round", -1)]
        [InlineData(1, 16, 20, "hidden", null, 0)]
        public void TheRoundIsScoredAgainstTheBid(int bidder, int bid, int points, string stake, string result, int status)
        {
            using Play p = Practice();
            GameController g = Board;
            bool upDown = bidder % 2 == 1;
            g.highestBidderID = bidder;
            g.highestBid = bid;
            g.upDownTeamPoint = upDown ? points : 28 - points;
            g.leftRightTeamPoint = 28 - g.upDownTeamPoint;
            g.isDoubleCalled = stake.StartsWith("D");
            g.isReDoubleCalled = stake == "DR";
            g.isTriumphCardShown = stake != "hidden";
            g.DecideWinnerOfRound();
            Assert.Equal(status, upDown ? g.upDownTeamStatus : g.leftRightTeamStatus);
            if (result == null)
            {
                Assert.Equal("No One Revealed The Trump. Won Or Lost, Please Abort The Round.", Shown(p, "Invalid Deal Message"));
                return;
            }
            Assert.Equal(result, Shown(p, "Round Result Text"));
            Assert.NotNull(Host.Find((upDown ? "Team Score " : "Opponent Score ") + System.Math.Abs(status)));
        }

        // At +6 or -6 the game ends: won when your team reaches +6 or the other -6; the saved game is
        // cleared, and Home goes back to User Home.
        [Theory]
        [InlineData(1, 5, 20, "Game Won Panel")]
        [InlineData(4, -5, 10, "Game Won Panel")]
        [InlineData(3, -5, 10, "Game Lost Panel")]
        public void TheGameEndsAtSix(int bidder, int status, int points, string panel)
        {
            using Play p = Practice();
            GameController g = Board;
            PlayerPrefs.SetInt(NativeStorageManager.UpDownTeamStatus, 1);
            g.highestBidderID = bidder;
            g.highestBid = 16;
            g.isTriumphCardShown = true;
            g.upDownTeamStatus = g.leftRightTeamStatus = status;
            g.upDownTeamPoint = bidder % 2 == 1 ? points : 28 - points;
            g.leftRightTeamPoint = 28 - g.upDownTeamPoint;
            g.DecideWinnerOfRound();
            p.Do("click OK");
            Assert.NotNull(Host.Find(panel));
            Assert.False(PlayerPrefs.HasKey(NativeStorageManager.UpDownTeamStatus));
            p.Do("click Home");
            Assert.Equal("User Home", SceneManager.GetActiveScene().name);
        }

        // A deal, then your turn in the second trick after RIGHT, the bidder with the given trump, led.
        static GameController YourTurnAfterRight(Play p, string cards, string led, string trump)
        {
            Deal(p, cards);
            p.Do("wait 2");
            GameController g = Board;
            g.globalMoveCounter = 2;
            g.winnerOfLastHand = 2;
            g.PreviousHandCards[1] = CardVariables.CardMap[led];
            g.highestBidderID = 2;
            g.triumphCardName = trump;
            g.playerDown.isMyTurn = true;
            g.triumphButton.SetActive(true);
            typeof(GameController).GetField("whichPlayerTurn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(g, 3);
            return g;
        }

        // Your tap on a card when RIGHT led: the led suit if you hold it; after you showed the trump
        // (only possible without the led suit), a trump if you hold one.
        [Theory]
        [InlineData("S7", "tap C7", "Wrong Move! You Should Play Spades")]
        [InlineData("S7", "tap S9", null)]
        [InlineData("D7", "click Show Trump|tap C7", "Wrong Move! Please Give A Trump Card")]
        [InlineData("D7", "click Show Trump|tap HQ", null)]
        [InlineData("D7", "tap C7", null)]
        [InlineData("S7", "click Show Trump", "")]
        public void YourCardMustFollowTheLedSuitOrTheShownTrump(string led, string commands, string refusal)
        {
            using Play p = Practice();
            GameController g = YourTurnAfterRight(p, "HQ H7 C7 S9", led, "H");
            p.Do(commands.Split('|'));
            string card = commands.Split(' ').Last();
            Assert.Equal(commands.StartsWith("click") && led == "D7", Host.Find("Trump H") != null);
            if (refusal == null)
            {
                Assert.DoesNotContain(card, Hand());
                Assert.NotNull(Host.Find("Played Cards/" + card));
                Assert.False(g.playerDown.isMyTurn);
            }
            else
            {
                Assert.Equal(4, Hand().Length);
                Assert.True(g.playerDown.isMyTurn);
                if (refusal != "")
                {
                    Assert.Equal(refusal, Shown(p, "Informer Panel/Message"));
                }
            }
        }

        // RIGHT, after you led a Diamond in a later trick of a shown Heart trump, holds neither: a low card
        // of its longest suit.
        [Fact]
        public void ABotWithNeitherTheLedSuitNorATrumpPlaysALowCard()
        {
            using Play p = Practice();
            p.Do("wait 2");
            GameController g = Board;
            g.globalMoveCounter = 2;
            g.winnerOfLastHand = 1;
            g.PreviousHandCards[0] = CardVariables.CardMap["D7"];
            g.isTriumphCardShown = true;
            g.triumphCardName = "H";
            g.highestBidderID = 1;
            g.allPlayers[1].myRemainingCards = Ids("SA C7 SJ");
            g.StartCoroutine(g.allPlayers[1].GiveMove());
            Assert.Contains("Player 2 played SA", p.Do("wait 1.5"));
        }

        // Your trump show finds that you and UP hold no Diamond: your turn stops under the abort panel,
        // and Abort clears the round for the next deal.
        [Fact]
        public void AShownTrumpTheOpponentsLackStopsYourTurnForTheAbort()
        {
            using Play p = Practice();
            GameController g = YourTurnAfterRight(p, "S9 S7 S8 SQ D7 D8 DQ DK H9 H7 H8 HQ D10 DA D9 DJ", "D7", "D");
            p.Do("click Show Trump", "tap S7", "wait 2");
            Assert.Equal("Your team has no trump in all cards. The round should be aborted.", Shown(p, "Invalid Deal Message"));
            Assert.Contains("S7", Hand());
            Assert.False(g.playerDown.isMyTurn);
            p.Do("click Abort", "wait 2", "click Control Button", "wait 3");
            Assert.Equal(4, Hand().Length);
            Assert.DoesNotContain("Exception", p.Output.ToString());
        }

        // Leaving mid-game: saved (Escape or the settings' Main Menu, then Save) the scores and the next
        // seat to deal come back through Load Game; Quit drops them.
        [Theory]
        [InlineData("key Escape|click Save", true)]
        [InlineData("click Settings|click Main Menu|click Save", true)]
        [InlineData("key Escape|click Quit", false)]
        public void AGameLeftIsResumedWhenSaved(string leave, bool saved)
        {
            using Play p = Practice();
            Board.upDownTeamStatus = 2;
            Board.leftRightTeamStatus = -1;
            p.Do(leave.Split('|'));
            Assert.Equal("User Home", SceneManager.GetActiveScene().name);
            p.Do("click Practice Board");
            Assert.Equal(saved, Host.Find("Load Game") != null);
            if (!saved)
            {
                Assert.NotNull(Host.Find("Play"));
                return;
            }
            p.Do("click Load Game", "wait 1");
            Assert.Equal("main", SceneManager.GetActiveScene().name);
            Assert.Equal("Welcome Back! Press New Deal To Resume Game!", Shown(p, "Informer Panel/Message"));
            Assert.NotNull(Host.Find("Team Score 2"));
            Assert.Equal("opponent black", p.Get<Image>("Opponent Status").sprite.name);
            Assert.NotNull(Host.Find("Opponent Score 1"));
            p.Do("click Control Button", "wait 3");
            Assert.Equal(2, Board.batonHolder);
            Assert.Equal(4, Hand().Length);
        }
    }
}
