using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The online lobby and the online board on the one-client Photon stand-in: the board plays in its
    // special mode, against a named stand-in opponent and bots.
    public class OnlineTests
    {
        /// <summary>
        /// Read anew on each access, so it follows every scene change made by a command.
        /// </summary>
        static string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        static MultiplayerGameController Game
        {
            // Looked up on each access, so it finds the controller of the board now loaded. It can
            // only be used while the board scene holds that object.
            get { return Host.Find("OnlineGameController").GetComponent<MultiplayerGameController>(); }
        }

        // What a new run of the game starts with, though other tests ran before in this process: no Photon
        // connection or player name, no account.
        static void Fresh()
        {
            // The helpers call this after Start and before the first click, so the reset applies
            // to the running game.
            PhotonNetwork.Disconnect();
            PhotonNetwork.playerName = null;
            UserInfo.UniqueID = 0;
            UserInfo.PlayerName = null;
        }

        // A fresh start, then the lobby from User Home.
        static Play Lobby(string seed = "29", int silver = 0)
        {
            Play p = new Play(seed).Start();
            Fresh();
            // Only a positive amount overwrites the stored coins. With the default 0 the game
            // keeps its own first-run amount, which StartTests checks is 1000.
            if (silver > 0)
            {
                PlayerPrefs.SetInt(NativeStorageManager.SilverCoin, silver);
            }
            // The wait gives the lobby time to connect; before it only "Connecting..." shows and
            // Find Opponent is absent.
            p.Do("click Guest", "click Online Board", "wait 1");
            return p;
        }

        // Finds an opponent, retrying after a time-out, until the board is loaded; returns the seconds waited.
        static int ToBoard(Play p)
        {
            p.Do("click Find Opponent");
            // The seconds waited are not checked here. A board that never comes shows up in the
            // caller's later assertions.
            return WaitForBoard(p);
        }

        static int WaitForBoard(Play p)
        {
            int s = 0;
            // Stops on the board scene or after 600 one-second steps. If a search timed out and
            // Retry shows, it is clicked before that second's wait. The result is the count of
            // waits, so it is 0 if the board was already loaded and 600 if it never came.
            for (; Scene != "mainGameOnline" && s < 600; s++)
            {
                if (Host.Find("Retry") != null)
                {
                    p.Do("click Retry");
                }
                p.Do("wait 1");
            }
            return s;
        }

        // An e-mail account on the server stand-in, logged in, on the board.
        static Served Served(string seed, params string[] fields)
        {
            Served s = new Served();
            // Set after new Served() and before Start, so this seed is the one in the environment
            // when the game starts.
            Environment.SetEnvironmentVariable("RANDOM_SEED", seed);
            s.P.Start();
            Fresh();
            // The fields go to the login. In the game-won test, "xp", "290" gives the account 290
            // XP.
            s.LogIn("ann@example.com", "secret1", fields);
            s.P.Do("click Online Board", "wait 1");
            ToBoard(s.P);
            return s;
        }

        static List<string> Hand()
        {
            List<string> cards = new List<string>();
            // The cards are the children of PlayerDOWN that carry a tag. Each tag is the card name
            // that "tap" takes, and its first letter is the suit compared in the follow-suit test.
            foreach (Transform card in Host.Find("PlayerDOWN").transform)
            {
                if (card.tag != "Untagged")
                {
                    cards.Add(card.tag);
                }
            }
            return cards;
        }

        // Taps the cards of the hand in turn until one is taken; returns it.
        static string PlayACard(Play p)
        {
            // Walks a snapshot of the hand and re-reads the hand after each tap. A card counts as
            // played only once it has left. Returns null if no tap was taken, for example out of
            // turn.
            foreach (string card in Hand())
            {
                p.Do("tap " + card);
                if (!Hand().Contains(card))
                {
                    return card;
                }
            }
            return null;
        }

        static Play Board(string seed = "29")
        {
            Play p = Lobby(seed);
            ToBoard(p);
            return p;
        }

        static bool Shown(string name)
        {
            return Host.Find(name) != null;
        }

        // Plays as a user would, a second at a time: clicks each of answers that shows and, on its turn,
        // plays a card; until done() holds or the seconds are over.
        static void Play(Play p, int seconds, Func<bool> done, params string[] answers)
        {
            // done() is checked before each second, so nothing is clicked once it holds. Every
            // listed answer that shows is clicked, in the order given, so "16", "17", "18" can bid
            // more than once as the bidding goes round. A card is played only while Down Status
            // shows, that is on Down's turn.
            for (int s = 0; s < seconds && !done(); s++)
            {
                foreach (string answer in answers)
                {
                    if (Host.Find(answer) != null)
                    {
                        p.Do("click " + answer);
                    }
                }
                if (Host.Find("Down Status") != null)
                {
                    PlayACard(p);
                }
                p.Do("wait 1");
            }
        }

        // The text shown by the informer panel within a few seconds (messages queue, one at a time).
        static string Message(Play p)
        {
            // Waits at most ten half-seconds, that is 5 seconds. After that Get fails the test if
            // no message has appeared.
            for (int i = 0; i < 10 && Host.Find("Informer Panel/Message") == null; i++)
            {
                p.Do("wait 0.5");
            }
            return p.Get<Text>("Informer Panel/Message").text;
        }

        static int Seconds(string time)
        {
            // Parses the "m : ss" form, e.g. "2 : 05" gives 2 * 60 + 5 = 125. Any text without " :
            // " throws.
            string[] parts = time.Split(" : ");
            return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
        }

        // ---- The lobby ----

        [Fact]
        public void LobbyConnectsThenShowsTheExpectedTime()
        {
            using Play p = new Play().Start();
            Fresh();
            p.Do("click Guest", "click Online Board");
            // Checked before any wait: the lobby is still connecting.
            Assert.Equal("Online Menu", Scene);
            Assert.Equal("Connecting...", p.Get<Text>("Connection Status").text);
            Assert.Null(Host.Find("Find Opponent"));
            p.Do("wait 1");
            Assert.Null(Host.Find("Connection Status"));
            Assert.NotNull(Host.Find("Find Opponent Panel/Required Coins"));
            // 115 + Random.Range(3, 25) seconds, shown as "0m : ss".
            Assert.InRange(Seconds(p.Get<Text>("Expected Time").text), 118, 139);
            // The lobby alone joins no room; that only happens on Find Opponent.
            Assert.False(PhotonNetwork.inRoom);
        }

        [Fact]
        public void FindOpponentCountsDownInANewRoom()
        {
            using Play p = Lobby();
            int expected = Seconds(p.Get<Text>("Expected Time").text);
            // Do returns only what these commands printed. No room exists to join at random, so
            // the lobby creates one.
            string log = p.Do("click Find Opponent", "wait 10");
            Assert.Contains("OnPhotonRandomJoinFailed", log);
            Assert.Contains("OnCreatedRoom", log);
            Assert.StartsWith("myRoom", PhotonNetwork.room.name);
            Assert.Null(Host.Find("Find Opponent Panel"));
            Assert.NotNull(Host.Find("Cancel"));
            // The count-down drops one a second, e.g. 125 shown before becomes 115 after the
            // 10-second wait.
            Assert.Equal(expected - 10, Seconds(p.Get<Text>("Expected Time").text));
        }

        /// <summary>
        /// 49 and 50 pin the entry threshold at exactly 50 silver.
        /// </summary>
        [Theory]
        [InlineData(49, false)]
        [InlineData(50, true)]
        public void FindOpponentNeedsFiftySilver(int silver, bool searches)
        {
            using Play p = Lobby("29", silver);
            p.Do("click Find Opponent");
            Assert.Equal(searches, PhotonNetwork.inRoom);
            Assert.Equal(searches, Shown("Cancel"));
            // Too few coins: the message takes the place of the entry hint.
            Assert.Equal(!searches, Shown("Invalid Coins"));
            // The entry hint is gone in both cases, with or without the search.
            Assert.False(Shown("Required Coins"));
        }

        [Fact]
        public void CancelLeavesTheRoomAndOffersANewSearch()
        {
            using Play p = Lobby();
            p.Do("click Find Opponent", "wait 5", "click Cancel");
            Assert.False(PhotonNetwork.inRoom);
            Assert.Null(Host.Find("Cancel Panel"));
            Assert.NotNull(Host.Find("Find Opponent"));
            // A new expected time is rolled in the same 118 to 139 range.
            Assert.InRange(Seconds(p.Get<Text>("Expected Time").text), 118, 139);
            // The count-down and the wait stop: no board comes.
            p.Do("wait 150");
            Assert.Equal("Online Menu", Scene);
            Assert.NotNull(Host.Find("Find Opponent"));
        }

        [Fact]
        public void NoOpponentInTimeOffersRetry()
        {
            // Seed 29 rolls no board-alone window on the first search.
            using Play p = Lobby("29");
            int expected = Seconds(p.Get<Text>("Expected Time").text);
            // Waiting exactly the expected seconds still leaves the search open; two more seconds
            // end it without a board.
            p.Do("click Find Opponent", "wait " + expected);
            Assert.NotNull(Host.Find("Cancel"));
            p.Do("wait 2");
            Assert.Equal("Online Menu", Scene);
            Assert.False(PhotonNetwork.inRoom);
            Assert.Null(Host.Find("Cancel"));
            Assert.Null(Host.Find("Find Opponent"));
            // After the time-out, Retry takes the place of Find Opponent and joins a room again at
            // once.
            p.Do("click Retry");
            Assert.True(PhotonNetwork.inRoom);
            Assert.NotNull(Host.Find("Cancel"));
            Assert.Null(Host.Find("Retry"));
        }

        [Theory]
        [InlineData("click Go Back")]
        [InlineData("key Escape")]
        public void GoBackLeavesTheRoomForUserHome(string command)
        {
            using Play p = Lobby();
            p.Do("click Find Opponent", "wait 3", command);
            Assert.Equal("User Home", Scene);
            Assert.False(PhotonNetwork.inRoom);
            // Leaving also turns off the scene sync, so a later room does not pull this client
            // onto a board.
            Assert.False(PhotonNetwork.automaticallySyncScene);
        }

        [Fact]
        public void BackInTheLobbyWhileConnectedConnectsAnew()
        {
            using Play p = Lobby();
            // The lobby drops the connection left from before and, once it is dropped, connects anew.
            p.Do("click Go Back", "click Online Board", "wait 1");
            // The new connection is up and nothing asks for a reload.
            Assert.True(PhotonNetwork.connected);
            Assert.NotNull(Host.Find("Find Opponent"));
            Assert.Null(Host.Find("Reload"));
        }

        [Fact]
        public void ReloadAfterADisconnect()
        {
            using Play p = Lobby();
            // The connection is lost: the lobby offers a reload.
            PhotonNetwork.Disconnect();
            p.Do("wait 1");
            // A dropped connection shows Reload in place of both the status and Find Opponent.
            Assert.NotNull(Host.Find("Reload"));
            Assert.Null(Host.Find("Connection Status"));
            Assert.Null(Host.Find("Find Opponent"));
            Assert.False(PhotonNetwork.connected);
            p.Do("click Reload");
            Assert.Equal("Online Menu", Scene);
            Assert.Equal("Connecting...", p.Get<Text>("Connection Status").text);
            p.Do("wait 1");
            Assert.True(PhotonNetwork.connected);
            Assert.NotNull(Host.Find("Find Opponent"));
        }

        [Fact]
        public void BoardLoadsAloneWithinTheRandomWindow()
        {
            using Play p = Lobby("46");
            int expected = Seconds(p.Get<Text>("Expected Time").text);
            // The board may come between waitingTime - 60 and waitingTime - 5 seconds, the room hidden.
            p.Do("click Find Opponent", "wait " + (expected - 60));
            Assert.Equal("Online Menu", Scene);
            int s = WaitForBoard(p);
            // With an expected time of 125, the first wait is 65 s. The total wait must fall in 66
            // to 121, i.e. the board loads after the window opens and at least 4 seconds before
            // the count-down ends.
            Assert.InRange(expected - 60 + s, expected - 59, expected - 4);
            // Only this client is in the room, and the room is hidden, so the board runs its
            // special mode without a second player.
            Assert.Equal(1, PhotonNetwork.room.playerCount);
            Assert.False(PhotonNetwork.room.visible);
            Assert.True(Game.isSpecialMode);
        }

        // ---- The board ----

        [Fact]
        public void EntryCostsFiftySilverAgainstANamedOpponent()
        {
            using Served s = Served("7");
            Assert.Equal("mainGameOnline", s.Scene);
            Assert.True(Game.isSpecialMode);
            // 1000 first-run silver less the 50 entry gives 950, the same locally, on screen and
            // on the server.
            Assert.Equal(950, PlayerPrefs.GetInt(NativeStorageManager.SilverCoin));
            Assert.Equal("950", s.P.Get<Text>("Silver Coin").text);
            Assert.Equal("950", s.Server.Account("ann@example.com")["silver_coin"]);
            Assert.Equal("1", s.Server.Account("ann@example.com")["silver_total_play"]);
            // The right seat shows one of the game's stock user names with the opponent picture.
            // The left seat shows the plain "LEFT".
            Assert.Contains(s.P.Get<Text>("Right Name").text, CardVariables.userNames);
            Assert.Equal("opponent", s.P.Get<Image>("Right Picture").sprite.name);
            Assert.Equal("LEFT", s.P.Get<Text>("Left Name").text);
        }

        [Fact]
        public void BiddingCountsDownAndPassesForYou()
        {
            using Play p = Board();
            // Runs until the call board opens, at most 10 seconds.
            Play(p, 10, () => Shown("Call Board"));
            // Down bids first in the first round: four cards dealt, the call board open, its timer running.
            Assert.Equal(4, Hand().Count);
            Assert.Equal("16", p.Get<Text>("Call Text").text);
            // Seven seconds in, the timer fill stands near half. The pass for Down comes within
            // the next 8.5 seconds.
            p.Do("wait 7");
            Assert.InRange(p.Get<Image>("Down Timer Fill").fillAmount, 0.4f, 0.6f);
            string log = p.Do("wait 8.5");
            Assert.Contains("Player 1 passed the call", log);
            Assert.False(Shown("Call Board"));
            Assert.False(Shown("Down Timer"));
            // The bots call in turn, each with its own count-down, shown on their seats.
            Assert.True(Shown("Right Timer"));
            p.Do("wait 2");
            // The right bot's status, read 2 seconds after its timer shows, is a bid from 16 to 28
            // or a pass.
            Assert.Matches("^(1[6-9]|2[0-8]|Pass)$", p.Get<Text>("Right Status Text").text);
        }

        [Fact]
        public void ACallMadeByClickIsNotPassedAgainByALaterCountDown()
        {
            using Play p = Board("1");
            // Passes whenever asked until the double question appears.
            Play(p, 120, () => Shown("Double Panel"), "Pass");
            // The double question runs out unanswered: no second "pass" for Down, one trump, one deal.
            p.Do("wait 12");
            // Counted over all output since the game started, not just the last wait.
            Assert.Single(Regex.Matches(p.Output.ToString(), "is setting triumph"));
            Assert.Single(Regex.Matches(p.Output.ToString(), "Player 1 passed the call"));
            // A full deal leaves eight cards, so the round was not dealt again.
            Assert.Equal(8, Hand().Count);
        }

        [Fact]
        public void ACallTheTrumpAndARoundOfTricks()
        {
            using Play p = Board();
            Play(p, 10, () => Shown("Call Board"));
            // Bids 20 on the open call board.
            p.Do("click 20");
            Play(p, 30, () => Shown("Trump Selector"));
            Assert.Equal("YOU", p.Get<Text>("Bidder").text);
            Assert.Equal("20", p.Get<Text>("Bid").text);
            // A winning bid gives 5 XP; winning the round takes it to 10 below.
            Assert.Equal("5 XP", p.Get<Text>("XP Text").text);
            p.Do("click S");
            Assert.Equal("S", Game.triumphCardName);
            Play(p, 30, () => Shown("Single Hand Panel"));
            Assert.Equal(8, Hand().Count);
            // Declines to play a single hand.
            p.Do("click No");
            int tricks = 0;
            Play(p, 200, () =>
            {
                // Keeps the highest counter value seen while the round is played out.
                tricks = Math.Max(tricks, Game.globalRoundCounter);
                return Shown("Round Result");
            });
            Assert.Equal(9, tricks);
            Assert.Equal("You won the round", p.Get<Text>("Round Result Text").text);
            Assert.Equal("10 XP", p.Get<Text>("XP Text").text);
            Assert.Equal("Starting new round in... 5", p.Get<Text>("New Round Starting").text);
            Assert.True(Shown("Team Score 1"));
            // The next round deals by itself, Right bidding first.
            string log = p.Do("wait 8");
            Assert.Contains("This is round = 2", log);
            Assert.False(Shown("Round Result"));
            // Seat 2 holds the baton for the next round, matching Right bidding first.
            Assert.Equal(2, Game.batonHolder);
        }

        [Theory]
        [InlineData("Double")]
        [InlineData("No Double")]
        public void DoubleTheOpponentsCallOrNot(string answer)
        {
            using Play p = Board("5");
            Play(p, 120, () => Shown("Double Panel"), "Pass");
            // highestBidderID indexes playerName directly, which gives the name used in the
            // question.
            string bidder = CardVariables.playerName[Game.highestBidderID];
            Assert.Equal("Do you want to give Double to " + bidder + "?", p.Get<Text>("Double Question").text);
            string log = p.Do("click " + answer, "wait 8");
            Assert.Equal(answer == "Double", Game.isDoubleCalled);
            Assert.Equal(answer == "Double", Shown("Down Double"));
            Assert.False(Shown("Double Panel"));
            // The answer and the 8 seconds after it must print no exception.
            Assert.DoesNotContain("Exception", log);
        }

        [Fact]
        public void RedoubleABotsDouble()
        {
            using Play p = Board("31");
            // Bids and picks Spades trump as the panels come, until a bot's double asks for a
            // redouble.
            Play(p, 120, () => Shown("Redouble Panel"), "16", "17", "18", "S");
            Assert.True(Game.isDoubleCalled);
            p.Do("click Redouble");
            Assert.True(Game.isReDoubleCalled);
            Assert.True(Shown("Down Redouble"));
            // The double mark of the bot gives way to the redouble mark.
            Assert.Contains(Game.whoGaveDouble, new[] { 2, 4 });
            Assert.False(Shown("Right Double") || Shown("Left Double"));
            // A lost round costs four.
            Play(p, 200, () => Shown("Round Result"), "No");
            // The team lost the redoubled round: the status is down by four.
            Assert.Equal(-4, Game.upDownTeamStatus);
        }

        // The bidder bot redoubles your double (its decision set, as three Jacks set it): the redouble mark
        // shows, no count-down runs out after it, and the round moves the status by four.
        [Fact]
        public void ABotRedoublesYourDouble()
        {
            using Play p = Board("5");
            Play(p, 120, () => Shown("Double Panel"), "Pass");
            // allPlayers is indexed from 0 while highestBidderID starts at 1.
            MultiplayerPlayerController bidder = Game.allPlayers[Game.highestBidderID - 1];
            // Sets the private decision before the double is given. A renamed field makes GetField
            // return null, and SetValue then throws.
            typeof(MultiplayerPlayerController).GetField("iShouldGiveReDouble", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bidder, true);
            string log = p.Do("click Double", "wait 8");
            Assert.True(Game.isReDoubleCalled);
            Assert.True(bidder.reDoubleImage.activeSelf);
            // Only the log after the re-double check is searched. If the check never printed,
            // IndexOf gives -1 and Substring throws, failing the test.
            Assert.DoesNotContain("Stopping Count Down", log.Substring(log.IndexOf("Checking for Re-Double")));
            Play(p, 200, () => Shown("Round Result"));
            // The sign depends on who won; only the size of four is checked.
            Assert.Equal(4, Math.Abs(Game.leftRightTeamStatus));
        }

        [Fact]
        public void SeventhCardAsTrump()
        {
            using Play p = Board("35");
            // Bids, then picks the seventh card as trump when offered.
            Play(p, 120, () => Shown("Seventh Trump Panel"), "16", "17", "18", "Seventh Card");
            // The bidder's seventh card, face up to the bidder alone, is the trump and leaves the hand.
            string seventh = p.Get<Image>("Seventh Trump").sprite.name;
            Assert.Equal(seventh, Game.triumphCardName);
            Assert.True(Game.is7thCardTriumph);
            p.Do("click Seventh Trump OK");
            // The eight-card hand is down to seven without the trump card.
            Assert.Equal(7, Hand().Count);
            Assert.DoesNotContain(seventh, Hand());
            Play(p, 200, () => Shown("Round Result"), "No");
            Assert.Equal("You won the round", p.Get<Text>("Round Result Text").text);
            // The count-downs after the OK do not close the panel again: one re-double check, one round.
            Assert.Single(Regex.Matches(p.Output.ToString(), "Checking for Re-Double"));
        }

        [Fact]
        public void SingleHandWithoutThePartner()
        {
            using Play p = Board();
            // Bids 20 and picks Spades until the single-hand question shows.
            Play(p, 60, () => Shown("Single Hand Panel"), "20", "S");
            string log = p.Do("click Yes");
            Assert.Contains("YOU will play single hand", log);
            // Playing alone leaves the partner's seat with no cards.
            Assert.Equal(0, Host.Find("PlayerUP").transform.childCount);
            Assert.False(Shown("Show Trump"));
            // Down leads; the first trick lost loses the round, three points.
            Play(p, 30, () => Shown("Round Result"));
            Assert.Equal("You lost the round", p.Get<Text>("Round Result Text").text);
            Assert.Equal(-3, Game.upDownTeamStatus);
            Assert.True(Shown("Team Score 3"));
        }

        [Fact]
        public void InvalidDealIsAbortedByItself()
        {
            using Play p = Board("13");
            // Passes until the deal is found invalid.
            Play(p, 120, () => Shown("Invalid Deal Panel"), "Pass");
            Assert.EndsWith("The round should be aborted!!", p.Get<Text>("Invalid Deal Message").text);
            Assert.Contains("Starting new round in...", p.Get<Text>("New Round Starting").text);
            string log = p.Do("wait 8");
            Assert.Contains("This is round = 2", log);
            Assert.False(Shown("Invalid Deal Panel"));
            // An aborted deal scores for neither team.
            Assert.Equal(0, Game.upDownTeamStatus + Game.leftRightTeamStatus);
        }

        [Fact]
        public void CardsFollowTheLeadAndTheShownTrump()
        {
            using Play p = Board("1");
            Play(p, 60, () => Shown("Single Hand Panel"), "Pass");
            // Out of turn a tap does nothing.
            string first = Hand()[0];
            p.Do("tap " + first, "click No");
            Assert.Contains(first, Hand());
            bool followed = false, trumped = false;
            // Each pass of the loop is one second of play, at most 900, and stops once both moves
            // have been tried. It tests only on Down's turn after the first move of a trick, with
            // no message pending.
            for (int s = 0; s < 900 && !(followed && trumped); s++)
            {
                if (Shown("Down Status") && Game.globalMoveCounter > 1 && !Shown("Informer Panel"))
                {
                    // The first letter of the mapped card name is the lead suit, compared with
                    // each card tag's first letter.
                    char lead = CardVariables.CardMapReverse[Game.PreviousHandCards[Game.winnerOfLastHand - 1]][0];
                    char trump = Game.triumphCardName[0];
                    List<string> hand = Hand();
                    string other = hand.Find(c => c[0] != lead && c[0] != trump);
                    // Tries a card of another suit, neither lead nor trump, while holding the lead
                    // suit.
                    if (!followed && other != null && hand.Exists(c => c[0] == lead))
                    {
                        p.Do("tap " + other);
                        // The message spells each suit by its letter, as this table does.
                        Assert.Equal("Wrong Move! You Should Play " + new Dictionary<char, string> { { 'S', "Spades" }, { 'H', "Hearts" }, { 'C', "Clubs" }, { 'D', "Dices" } }[lead], Message(p));
                        Assert.Contains(other, Hand());
                        followed = true;
                    }
                    else if (!trumped && !Game.isTriumphCardShown && other != null && !hand.Exists(c => c[0] == lead) && hand.Exists(c => c[0] == trump))
                    {
                        // Without the lead suit the trump may be shown; then a trump must follow.
                        p.Do("click Show Trump");
                        // Without the lead suit and with the trump hidden, the shown trump appears
                        // by its letter.
                        Assert.True(Shown("Trump " + trump));
                        p.Do("tap " + other);
                        Assert.Equal("Wrong Move! Please Give A Trump Card", Message(p));
                        Assert.Contains(other, Hand());
                        trumped = true;
                    }
                }
                // One second of play, passing and declining single hand as asked.
                Play(p, 1, () => false, "Pass", "No");
            }
            Assert.True(followed, "no turn to break the lead");
            Assert.True(trumped, "no turn to show the trump");
        }

        [Fact]
        public void InactiveForFortyFiveSecondsIsKickedOut()
        {
            using Play p = Board();
            // Answers every question until it is Down's turn, then stops playing.
            Play(p, 120, () => Shown("Down Status"), "Pass", "S", "No");
            p.Do("wait 25");
            Assert.False(Shown("Inactivity Panel"));
            // 35 seconds idle: the warning shows. The remaining time of 5 to 15 seconds puts the
            // kick near 45 seconds.
            p.Do("wait 10");
            Assert.Equal("Hurry up and Play a Card. Otherwise, opponent will win.", p.Get<Text>("Inactive Text").text);
            Assert.InRange(int.Parse(p.Get<Text>("Inactivity Time").text), 5, 15);
            // At 51 seconds idle, Down has left the room.
            p.Do("wait 16");
            Assert.Equal("You were inactive for a long time. You are out of the room.", p.Get<Text>("Round Result Text").text);
            Assert.False(PhotonNetwork.inRoom);
            Assert.False(Shown("Inactivity Panel"));
            p.Do("click Back To Main Menu");
            Assert.Equal("User Home", Scene);
            // The 50 silver paid on entry is not returned after the kick.
            Assert.Equal("950", p.Get<Text>("Silver Coin").text);
        }

        [Fact]
        public void GameWonBySixPaysAHundredAndSyncs()
        {
            using Served s = Served("7", "xp", "290");
            // Plays up to 900 seconds with every answer offered until the game ends either way.
            Play(s.P, 900, () => Shown("Game Won Panel") || Shown("Game Lost Panel"), "Pass", "S", "Double", "Redouble", "No");
            Assert.True(Shown("Game Won Panel"));
            // Down's team won, with the other team's status at -6.
            Assert.Equal(-6, Game.leftRightTeamStatus);
            Assert.False(PhotonNetwork.inRoom);
            s.P.Do("wait 1");
            var account = s.Server.Account("ann@example.com");
            // 950 after entry plus the 100 prize gives 1050, with the win counted.
            Assert.Equal("1050", account["silver_coin"]);
            Assert.Equal("1", account["silver_total_win"]);
            // 290 XP and the game's 20 pass level 1's 300 (100 + 200): level 2 with 10 left.
            Assert.Equal("2", account["level"]);
            Assert.Equal("10", account["xp"]);
            s.P.Do("click Won Main Menu", "wait 1");
            Assert.Equal("User Home", s.Scene);
            Assert.Equal("1050", s.P.Get<Text>("Silver Coin").text);
            Assert.Equal("2", s.P.Get<Text>("Level").text);
        }

        [Fact]
        public void DrawAfterTwentyMinutesPaysBackFifty()
        {
            using Served s = Served("30");
            // Plays up to 1500 seconds, past the 20-minute limit, until the draw or a game end.
            Play(s.P, 1500, () => Shown("Back To Main Menu") || Shown("Game Won Panel") || Shown("Game Lost Panel"), "Pass", "S", "Double", "Redouble", "No");
            // The round running at 20 minutes is played out; the next one is not dealt.
            Assert.Equal("Time remaining \n0 m 0 s", s.P.Get<Text>("Game Duration").text);
            // The draw leaves both team statuses equal.
            Assert.Equal(Game.upDownTeamStatus, Game.leftRightTeamStatus);
            Assert.Equal("The Game is drawn. The prize will be equally splitted. Thank You.", s.P.Get<Text>("Round Result Text").text);
            s.P.Do("wait 1");
            // 950 after entry plus 50 paid back gives 1000, and no win is counted.
            Assert.Equal("1000", s.Server.Account("ann@example.com")["silver_coin"]);
            Assert.Equal("0", s.Server.Account("ann@example.com")["silver_total_win"]);
            s.P.Do("key Escape");
            Assert.Equal("User Home", s.Scene);
        }

        [Fact]
        public void LeaveTheGameByEscapeOrSettings()
        {
            using Play p = Board();
            p.Do("key Escape");
            Assert.True(Shown("Quit Panel"));
            // Keep Playing closes the quit panel. Main Menu in the settings then asks again, and
            // Stay In Game below goes back to the settings.
            p.Do("click Keep Playing", "click Settings", "wait 1", "click Main Menu");
            Assert.False(Shown("Quit Panel") || Shown("Settings Board"));
            p.Do("click Stay In Game");
            Assert.True(Shown("Settings Board"));
            p.Do("click Main Menu", "click Leave Game");
            Assert.Equal("User Home", Scene);
            Assert.False(PhotonNetwork.inRoom);
            // Leaving keeps the 950 left after entry.
            Assert.Equal("950", p.Get<Text>("Silver Coin").text);
        }
    }
}
