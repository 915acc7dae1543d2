/*
 * Plays User Home and the offline board's settings panels the way a user does. Each game runs as a
 * guest, or as a Facebook user when the server is needed. Home() can write a PlayerPrefs JSON to
 * the PLAYERPREFS_FILE path before the start, which sets up saved coins, timers, counters and
 * saved games; it then clicks Guest. Board() goes on into the practice board's main scene. Waits
 * in game time let slides, tweens and timers finish before anything is checked. Shown() tests
 * presence through Host.Find, and the constructor clears UserInfo's static flags, which outlive
 * each Play.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // User Home's panels, messages, hourly coins, settings, profile, rating, rooms and animations, and the
    // boards' settings panels, played as a user does from the example.
    public class HomeTests
    {
        const string FbUid = "100000000000001";

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test.
        /// </summary>
        public HomeTests()
        {
            // A sign-in of an earlier test would carry over, as a phone keeps it.
            UserInfo.isLoggedInWithEmail = false;
            UserInfo.isLoggedInWithGoogle = false;
            UserInfo.hasInternetConnection = false;
        }

        // The game started on saved settings (PlayerPrefs JSON), a guest at User Home.
        static Play Home(string prefs = null, string seed = "29")
        {
            Play p = new Play(seed);
            if (prefs != null)
            {
                // Written before Start is called, so the game starts on these settings.
                File.WriteAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"), prefs);
            }
            p.Start().Do("click Guest");
            return p;
        }

        static string Scene()
        {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }

        static bool Shown(string name)
        {
            return Host.Find(name) != null;
        }

        [Fact]
        public void PanelsOpenOneAtATimeAndCloseByButtonOrEscape()
        {
            using Play p = Home();
            // Opening Settings also logs an interstitial ad, and the panel sits under Content.
            // While it is open the Spinner button opens nothing. Close slides it below y -100
            // within 0.5 s, and after 1.1 s in all it is gone.
            Assert.Contains("AdMediator: show interstitial ad", p.Do("click Settings"));
            Assert.Equal("Content", Host.Find("Settings Panel").transform.parent.name);
            p.Do("click Spinner");
            Assert.False(Shown("Spinner Panel"));
            p.Do("click Close", "wait 0.5");
            Assert.True(Host.Find("Settings Panel").transform.localPosition.y < -100f);
            p.Do("wait 0.6");
            Assert.False(Shown("Settings Panel"));
            // Each of these panels also closes with Escape and is gone within 1.1 s.
            foreach (var (button, panel) in new[] { ("Spinner", "Spinner Panel"), ("Shop", "Shop Panel"), ("User Info", "User Info Panel"), ("Register", "Registration Panel") })
            {
                p.Do("click " + button);
                Assert.True(Shown(panel), panel);
                p.Do("key Escape", "wait 1.1");
                Assert.False(Shown(panel), panel);
            }
        }

        [Fact]
        public void MessagePanelsShowTheirTitleImageAndButtons()
        {
            using Play p = Home();
            // Each lock or closed board opens the same Message Panel with its own title and
            // picture, and with neither Play nor Buy.
            var messages = new (string button, string title, string image)[]
            {
                ("Multiplayer Board", "MULTIPLAYER BOARD", "error"), ("Legendary Board", "Legendary Board", "maintenance"),
                ("Challenge Friend", "Challenge A Friend", "maintenance"), ("FB Lock", "OOPS ERROR!", "error"),
                ("Gold Board", "OOPS Sorry", "no coin"), ("Leaderboard", "Leaderboard", "maintenance"),
                ("Spinner Lock", "Spinner Wheel", "error"), ("Coin Lock", "Hourly Bonus", "error"),
                ("Google Sign In", "OOPS SORRY", "error"),
            };
            foreach (var m in messages)
            {
                p.Do("click " + m.button);
                Assert.Equal(m.title, p.Get<Text>("Message Panel/Board/Title").text);
                Assert.Equal(m.image, p.Get<Image>("Message Panel/Board/Picture").sprite.name);
                Assert.False(Shown("Message Panel/Board/Play") || Shown("Message Panel/Board/Buy"));
                // A board clicked while the panel is open leaves the first title in place, and Got
                // It closes the panel.
                p.Do("click Legendary Board");
                Assert.Equal(m.title, p.Get<Text>("Message Panel/Board/Title").text);
                p.Do("click Got It", "wait 1.1");
                Assert.False(Shown("Message Panel"));
            }
            p.Do("click Close Connect");
            Assert.False(Shown("Connect Profile"));
        }

        [Fact]
        public void PracticeBoardWithEnoughSilverPlays()
        {
            using Play p = Home();
            p.Do("click Practice Board");
            Assert.True(Shown("Board/Play") && Shown("Board/Cancel") && !Shown("Buy"));
            // Cancel closes the board, and playing then costs 50 silver: the guest's 1000 becomes
            // 950 on entering main.
            p.Do("click Cancel", "wait 1.1", "click Practice Board", "click Play");
            Assert.Equal("main", Scene());
            Assert.Equal(950, PlayerPrefs.GetInt("SilverCoin"));
        }

        [Fact]
        public void PracticeBoardWithoutSilverOffersTheStoreAndTheProBoardSaysSo()
        {
            using Play p = Home("{\"ints\":{\"SilverCoin\":40}}");
            // With 40 silver the practice board offers Buy instead of Play. Buy opens the store
            // page and closes the panel, and Pro Board then refuses with a message and stays on
            // User Home.
            p.Do("click Practice Board");
            Assert.True(Shown("Board/Buy") && Shown("Board/Cancel") && !Shown("Board/Play"));
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=YOUR_APP_ID", p.Do("click Buy", "wait 1.1"));
            Assert.False(Shown("Message Panel"));
            p.Do("click Pro Board");
            Assert.Equal("You Don't Have Enough Silver Coin To Play This Board.", p.Get<Text>("Board/Message").text);
            Assert.Equal("User Home", Scene());
        }

        [Fact]
        public void SavedGameLoadsOrStartsNew()
        {
            using Play p = Home("{\"ints\":{\"UpDownTeamStatus\":1}}");
            // A saved UpDownTeamStatus brings up the saved-game picture with Load Game and New
            // Game. New Game then offers Play, and playing removes the saved key.
            p.Do("click Practice Board");
            Assert.Equal("saved game", p.Get<Image>("Board/Picture").sprite.name);
            Assert.True(Shown("Load Game") && Shown("New Game") && !Shown("Board/Play"));
            p.Do("click New Game");
            Assert.True(Shown("Board/Play") && !Shown("Load Game"));
            p.Do("click Play");
            Assert.False(PlayerPrefs.HasKey("UpDownTeamStatus"));

            using Play q = Home("{\"ints\":{\"SilverCoin\":40,\"UpDownTeamStatus\":1}}");
            // With 40 silver, New Game offers Buy. Load Game still enters main and leaves the 40
            // untouched.
            q.Do("click Practice Board", "click New Game");
            Assert.True(Shown("Board/Buy") && !Shown("Board/Play"));
            q.Do("click Cancel", "wait 1.1", "click Practice Board", "click Load Game");
            Assert.Equal("main", Scene());
            Assert.Equal(40, PlayerPrefs.GetInt("SilverCoin"));
        }

        [Fact]
        public void ProBoardWithSilverGoesOnline()
        {
            using Play p = Home();
            // With the default silver the pro board opens the online scene straight away.
            p.Do("click Pro Board");
            Assert.Equal("mainGameOnline", Scene());
        }

        [Fact]
        public void HourlyCoinsAddFiftySilverSavedAndSynced()
        {
            using Served s = new Served();
            // Collecting adds 50 to the 1000 and schedules a local notification 3600 s ahead.
            // After 1.5 s the timer reads 59:58, and the collection time is saved.
            string log = s.P.Do("click Facebook Login", "wait 1", "click Collect Coin", "wait 1.5");
            Assert.Contains("LocalNotification: #1 in 3600 s: \"Hourly Bonus\"", log);
            Assert.Equal("1050", s.P.Get<Text>("Silver Coin").text);
            Assert.Equal(1050, PlayerPrefs.GetInt("SilverCoin"));
            Assert.Equal("1050", s.Server.Account(FbUid)["silver_coin"]);
            Assert.False(Shown("Collect Coin"));
            Assert.Equal("59:58", s.P.Get<Text>("Time Show/Time").text);
            Assert.True(PlayerPrefs.HasKey("LastCollectionTime"));
        }

        static Play SavedCollection(DateTime saved)
        {
            // TimerOff 0 with the last collection time written in round-trip ("o") form.
            return Home("{\"ints\":{\"TimerOff\":0},\"strings\":{\"LastCollectionTime\":\"" + saved.ToString("o") + "\"}}");
        }

        static int Effects()
        {
            // Counts the effect clones among the scene roots, so a second effect would show up as
            // 2.
            return EngineHost.SceneRoots.Count(go => go.name == "Collect Coin Effect(Clone)");
        }

        [Fact]
        public void HourlyCoinsCountDownFromTheSavedTime()
        {
            using Play p = SavedCollection(DateTime.Now.AddSeconds(-3590));
            Assert.False(Shown("Collect Coin"));
            Assert.True(p.Get<Image>("Coin Bar").fillAmount > 0.99f);
            Assert.StartsWith("00:", p.Get<Text>("Time Show/Time").text);
            p.Do("wait 12");
            Assert.True(Shown("Collect Coin") && !Shown("Time Show"));
            Assert.Equal(1, Effects());
            Assert.Equal(1, PlayerPrefs.GetInt("TimerOff"));
            // Collecting takes the one effect away.
            p.Do("click Collect Coin", "wait 0.1");
            Assert.Equal(0, Effects());
        }

        // The time of day alone would count 10 minutes from yesterday's collection, not a day.
        [Fact]
        public void HourlyCoinsCollectedOnAnEarlierDayAreReady()
        {
            using Play p = SavedCollection(DateTime.Now.AddDays(-1).AddMinutes(10));
            // After 1.5 s the coin is ready with no countdown, because the full date and time of
            // the saved collection is more than an hour ago.
            p.Do("wait 1.5");
            Assert.True(Shown("Collect Coin") && !Shown("Time Show"));
            Assert.Equal(1, PlayerPrefs.GetInt("TimerOff"));
        }

        [Fact]
        public void SoundSettingsAreSavedAndReadBackOnTheNextStart()
        {
            using Play p = Home();
            // Sound Off and Vibration off save 0 for Sound, VibrateOnTurn and SoundOnTurn, and
            // also untick Turn Alert.
            p.Do("click Settings", "click Sound Off", "set Vibration false");
            Assert.True(Shown("Sound On") && !Shown("Sound Off") && !p.Get<Toggle>("Turn Alert").isOn);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("VibrateOnTurn"), PlayerPrefs.GetInt("SoundOnTurn") });

            // Restarts in the same process, so the saved 0s come back as Sound On shown and both
            // toggles off.
            p.Start().Do("click Guest", "click Settings");
            Assert.True(Shown("Sound On") && !p.Get<Toggle>("Vibration").isOn && !p.Get<Toggle>("Turn Alert").isOn);
            // Turning both back on saves three 1s, and Turn Alert alone can then set SoundOnTurn
            // back to 0.
            p.Do("click Sound On", "set Vibration true");
            Assert.True(Shown("Sound Off") && p.Get<Toggle>("Turn Alert").isOn);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerPrefs.GetInt("Sound"), PlayerPrefs.GetInt("VibrateOnTurn"), PlayerPrefs.GetInt("SoundOnTurn") });
            p.Do("set Turn Alert false");
            Assert.Equal(0, PlayerPrefs.GetInt("SoundOnTurn"));
        }

        [Fact]
        public void ProfileShowsGamesWonAndPercentages()
        {
            using Served s = new Served();
            s.Post("/api/registerFacebook.php", "email", "test.user@example.com", "name", "Test User", "uid", FbUid);
            // Seeds 3 silver games and 1 win under account id 1. The profile shows 1 / 3 as 33.3
            // %, while no gold games give 0 / 0 and 0 %.
            s.Post("/game/updateData.php", "uid", "1", "field", "silver_total_play", "data", "3");
            s.Post("/game/updateData.php", "uid", "1", "field", "silver_total_win", "data", "1");
            s.P.Do("click Facebook Login", "wait 1", "click User Info");
            Assert.Equal("1 / 3", s.P.Get<Text>("Silver Won").text);
            Assert.Equal("33.3 %", s.P.Get<Text>("Silver Percentage").text);
            Assert.Equal("0 / 0", s.P.Get<Text>("Gold Won").text);
            Assert.Equal("0 %", s.P.Get<Text>("Gold Percentage").text);
        }

        [Fact]
        public void RatingPromptComesByThePlayCount()
        {
            // Each start counts twice (login and home scene): 6 becomes 8, even and over 7.
            using (Play p = Home("{\"ints\":{\"HowManyTimes\":6}}", "5"))
            {
                Assert.Contains("RatePlugin: rate app com.official.cards29", p.Output.ToString());
                Assert.Equal(0, PlayerPrefs.GetInt("HowManyTimes"));
            }
            // Here 7 becomes 9, which is odd, so no prompt appears and the count is kept at 9.
            using (Play p = Home("{\"ints\":{\"HowManyTimes\":7}}", "5"))
            {
                Assert.DoesNotContain("RatePlugin", p.Output.ToString());
                Assert.Equal(9, PlayerPrefs.GetInt("HowManyTimes"));
            }
        }

        [Fact]
        public void RoomBoardsAndTheBoardFlip()
        {
            using Play p = Home();
            Transform rooms = Host.Find("Rooms").transform;
            // Two rooms, the second a gold board whose CardRoom prize label reads 1000.
            Assert.Equal(2, rooms.childCount);
            Assert.Equal("1000", rooms.GetChild(1).GetComponent<CardRoom>().prizeLabel.text);
            Assert.Equal("gold board", rooms.GetChild(1).GetComponent<Image>().sprite.name);

            Transform board = Host.Find("Info Board").transform;
            // At 0.4 s the board is mid-turn and already shows its info face, with Cancel Flip in
            // place of Info. By 2.9 s it has settled back to the identity rotation.
            p.Do("click Info", "wait 0.4");
            Assert.True(board.rotation != Quaternion.identity);
            Assert.True(Shown("Board Info") && !Shown("Board Text") && Shown("Cancel Flip") && !Shown("Info"));
            Assert.Equal("info board", board.GetComponent<Image>().sprite.name);
            p.Do("wait 2.5");
            Assert.True(board.rotation == Quaternion.identity);
            // Cancel Flip turns it back to the text face and its plain board picture.
            p.Do("click Cancel Flip", "wait 2.5");
            Assert.True(Shown("Board Text") && !Shown("Board Info") && Shown("Info"));
            Assert.Equal("board", board.GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void LoadingBarFillsAndTheGoogleButtonSaysWait()
        {
            using Play p = new Play();
            p.Start();
            // At 2 s the loader is between 0.39 and 0.43 full, and by 5.1 s the loading panel is
            // gone.
            p.Do("wait 2");
            Assert.InRange(p.Get<Image>("Loader").fillAmount, 0.39f, 0.43f);
            p.Do("wait 0.5");
            Assert.Equal(".", p.Get<Text>("Loading Text").text);
            p.Do("wait 2.6");
            Assert.False(Shown("Loading Panel"));

            // Google Login answers with the maintenance message and only Got It.
            p.Do("click Google Login");
            Assert.Equal("Keep Patience!!", p.Get<Text>("Title").text);
            Assert.Equal("maintenance", p.Get<Image>("Picture").sprite.name);
            Assert.True(Shown("Got It") && !Shown("Board/Play"));
            p.Do("click Got It", "wait 1.1");
            Assert.False(Shown("Message Panel"));
        }

        [Fact]
        public void NewLabelShakesAndPlayNowGrows()
        {
            using Play p = Home();
            Transform label = Host.Find("New Label").transform;
            // At 2.1 s the label is shaking. ShakeRotation ends where it began, so by 2.7 s the
            // rotation is identity again.
            p.Do("wait 2.1");
            Assert.True(label.rotation != Quaternion.identity);
            p.Do("wait 0.6");
            Assert.True(label.rotation == Quaternion.identity);
            // After the click and 1.1 s, Play Now has scaled to 1.1 on x and y, with z left at 1.
            p.Do("click Play Now", "wait 1.1");
            Assert.Equal(new Vector3(1.1f, 1.1f, 1f), Host.Find("Play Now").transform.localScale);
        }

        // The offline board, entered from User Home's practice board.
        static Play Board(Play p)
        {
            // Uses the guest's default silver, so Play is offered and main loads.
            p.Do("click Practice Board", "click Play");
            Assert.Equal("main", Scene());
            return p;
        }

        [Fact]
        public void BoardSettingsPanelOpensOnceAndCloses()
        {
            using Play p = Board(Home());
            // A second Settings click still leaves a single clone under Content, and a guest sees
            // Signed Out. Close slides it down as on User Home, and reopening brings it back at y
            // 0.
            p.Do("click Settings", "click Settings");
            Assert.Single(Host.Find("Content").transform.Cast<Transform>(), t => t.name == "Settings Panel(Clone)");
            Assert.True(Shown("Signed Out") && !Shown("Signed In"));
            p.Do("click Close", "wait 0.5");
            Assert.True(Host.Find("Settings Panel").transform.localPosition.y < -100f);
            p.Do("wait 0.6", "click Settings");
            Assert.True(Shown("Settings Panel") && Host.Find("Settings Panel").transform.localPosition.y == 0f);
        }

        [Fact]
        public void SettingsBoardMainMenuSavesOrQuits()
        {
            using Play p = Board(Home());
            // Main Menu swaps the settings board for the quit panel, and Cancel swaps them back.
            // Save keeps UpDownTeamStatus and BatonHolder, while Quit from a loaded game removes
            // the saved status.
            p.Do("click Settings", "click Main Menu");
            Assert.True(Shown("Settings Quit Panel") && !Shown("Settings Board"));
            p.Do("click Settings Quit Panel/Cancel");
            Assert.True(Shown("Settings Board") && !Shown("Settings Quit Panel"));
            p.Do("click Main Menu", "click Settings Quit Panel/Save");
            Assert.Equal("User Home", Scene());
            Assert.True(PlayerPrefs.HasKey("UpDownTeamStatus") && PlayerPrefs.HasKey("BatonHolder"));
            p.Do("click Practice Board", "click Load Game", "click Settings", "click Main Menu", "click Settings Quit Panel/Quit");
            Assert.Equal("User Home", Scene());
            Assert.False(PlayerPrefs.HasKey("UpDownTeamStatus"));
        }

        [Fact]
        public void SettingsBoardShowsSignOutToASignedInUser()
        {
            using Served s = new Served();
            // A Facebook login makes the board's settings show Signed In.
            s.P.Do("click Facebook Login", "wait 1");
            Board(s.P).Do("click Settings");
            Assert.True(Shown("Signed In") && !Shown("Signed Out"));
        }

        [Fact]
        public void ScoreBoardSlidesAndTheActiveHandLights()
        {
            using Play p = Board(Home());
            Transform score = Host.Find("Score Board").transform;
            // After 1.1 s the score board rests at x -255. Score Out slides it to -540 and swaps
            // in Score In, which brings it back.
            p.Do("wait 1.1");
            Assert.Equal(-255f, score.localPosition.x, 2);
            p.Do("click Score Out", "wait 1.1");
            Assert.Equal(-540f, score.localPosition.x, 2);
            Assert.True(Shown("Score In") && !Shown("Score Out"));
            p.Do("click Score In", "wait 1.1");
            Assert.Equal(-255f, score.localPosition.x, 2);

            // The user's first move: the light sweeps its hand once in ten seconds.
            p.Do("click Control Button", "wait 8", "click Pass", "wait 10", "click No Double", "wait 15", "click No", "wait 2");
            Assert.InRange(p.Get<Image>("Active Hand").fillAmount, 0.19f, 0.21f);
            p.Do("wait 8.1");
            Assert.InRange(p.Get<Image>("Active Hand").fillAmount, 0f, 0.02f);
        }
    }
}
