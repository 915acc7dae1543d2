/*
 * Runs the e-mail account flows end to end. Each test builds a Served fixture, which starts a
 * GameServer.Server with port 0, points WWW_BASE_URL at the port it reports and starts a Play. The
 * test then drives the login and User Home scenes with scripted steps and checks the on-screen
 * texts, the PlayerPrefs keys and the account rows the server stores. Served.Post sends forms
 * straight to the server, so a test can seed accounts and fields before the game sees them. LogIn
 * combines that seeding with a sign-in from the login scene. Dispose resets the static sign-in
 * state and the environment variable, which outlive any one fixture.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The game server stand-in in-process and the game started against it, as the README runs them.
    public sealed class Served : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the server is up and its Port is
        /// known by the time the constructor sets WWW_BASE_URL.
        /// </summary>
        public readonly GameServer.Server Server = GameServer.Server.Start(0);
        public readonly Play P;

        public Served()
        {
            // Set before the Play is created and started, so the address is already in place when
            // the game starts. The variable is process-wide, which is why Dispose clears it again.
            Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:" + Server.Port);
            P = new Play();
            P.Start();
        }

        /// <summary>
        /// Read fresh on each access, so a test can check which screen the game is on after any
        /// step.
        /// </summary>
        public string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        // Posts a form to the server stand-in, as the game's scripts do.
        public string Post(string path, params string[] pairs)
        {
            // Pairs come as name, value, name, value; an odd count makes pairs[i + 1] run past the
            // end and throw on the last name.
            var form = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < pairs.Length; i += 2)
            {
                form.Add(new KeyValuePair<string, string>(pairs[i], pairs[i + 1]));
            }
            // Blocks on both .Result calls, so the test waits for the reply and its body. The
            // status code is not checked, so an error reply's body comes back like any other.
            using var client = new HttpClient();
            return client.PostAsync("http://127.0.0.1:" + Server.Port + path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        // An e-mail account on the server, logged in from the login scene, User Home fetched.
        public void LogIn(string email = "ann@example.com", string password = "secret1", params string[] fields)
        {
            // The display name is always the same and the reply is not checked, so the caller
            // learns nothing here if the address already exists.
            Post("/api/register.php", "email", email, "name", "Ann", "password", password);
            for (int i = 0; i < fields.Length; i += 2)
            {
                // Each extra field is written under the account's server id, looked up by e-mail
                // after the registration above. For example, "level", "2" sets that row's level to
                // 2 before the game reads it.
                Post("/game/updateData.php", "uid", Server.Account(email)["id"], "field", fields[i], "data", fields[i + 1]);
            }
            // The closing one-second wait gives User Home game time to fill its labels, which
            // callers read straight after LogIn returns.
            P.Do("type Email " + email, "type Password " + password, "click Sign In", "wait 1");
        }

        /// <summary>
        /// Static state outlives the fixture: the Facebook login and the UserInfo flags are reset
        /// before the Play and the server are disposed, so the next test starts signed out and
        /// offline.
        /// </summary>
        public void Dispose()
        {
            FB.LogOut();
            UserInfo.isLoggedInWithEmail = false;
            UserInfo.hasInternetConnection = false;
            P.Dispose();
            Server.Dispose();
            Environment.SetEnvironmentVariable("WWW_BASE_URL", null);
        }
    }

    public class AccountTests
    {
        [Fact]
        public void RegisterEmailAccount()
        {
            // Signs up through the form and checks every place the new account lands: the message,
            // the switch to User Home, the e-mail and password saved in PlayerPrefs, a starting
            // silver balance of 1500, and the server row.
            using var s = new Served();
            s.P.Do("click Sign Up");
            Text msg = s.P.Get<Text>("Sign Up Message");
            s.P.Do("type New Email ann@example.com", "type New Name Ann", "type New Password secret1",
                "type Retype Password secret1", "click Submit");
            Assert.Equal("Congratulation! Your account has been created successfully.", msg.text);
            Assert.Equal("User Home", s.Scene);
            Assert.Equal("ann@example.com", PlayerPrefs.GetString(NativeStorageManager.userEmail));
            Assert.Equal("secret1", PlayerPrefs.GetString(NativeStorageManager.userHash));
            Assert.Equal(1500, PlayerPrefs.GetInt(NativeStorageManager.SilverCoin));
            // The name is read only after a second of game time, giving User Home time to fill the
            // label after the scene switch.
            s.P.Do("wait 1");
            Assert.Equal("Ann", s.P.Get<Text>("User Name").text);
            var account = s.Server.Account("ann@example.com");
            Assert.Equal("29cards", account["account_type"]);
            Assert.Equal("1500", account["silver_coin"]);
        }

        [Fact]
        public void SignUpChecksAndReplies()
        {
            using var s = new Served();
            // Seeds an existing account so the duplicate-address reply can be reached later.
            s.Post("/api/register.php", "email", "ann@example.com", "name", "Ann", "password", "secret1");
            s.P.Do("click Sign Up");
            Text msg = s.P.Get<Text>("Sign Up Message");
            // Fills all four fields and submits, then returns the one Sign Up Message Text; each
            // reply overwrites the last, so only the latest reply is read.
            string Submit(string email, string password, string again)
            {
                s.P.Do("type New Email " + email, "type New Name Bo", "type New Password " + password,
                    "type Retype Password " + again, "click Submit");
                return msg.text;
            }
            Assert.Equal("* Please Enter All The Field.", Submit("", "secret1", "secret1"));
            Assert.Equal("* Password must be at least 6 characters long. ", Submit("bo@example.com", "abc", "abc"));
            Assert.Equal("* Invalid Email Pattern! Try Again.", Submit("bo@example", "secret1", "secret1"));
            Assert.Equal("* Your Password Does Not Match! ", Submit("bo@example.com", "secret1", "secret2"));
            Assert.Equal("* Email already taken. Please give another Email ID.", Submit("ann@example.com", "secret1", "secret1"));
            // Points the Accounts Database at another endpoint so that registration gets a failure
            // answer. The url is then restored, so the next submit reaches the real endpoint.
            Database database = s.P.Get<Database>("Accounts");
            string url = database.url;
            database.url = url.Replace("register.php", "incrementData.php"); // answers FAILED
            Assert.Equal("* Failed to write database.", Submit("bo@example.com", "secret1", "secret1"));
            database.url = url;
            // With the server gone the request cannot connect: the message starts with "* Error ",
            // a connection error is logged, and the game stays on Login.
            s.Server.Dispose();
            Assert.StartsWith("* Error ", Submit("bo@example.com", "secret1", "secret1"));
            Assert.Contains("Connection Error: ", s.P.Output.ToString());
            Assert.Equal("Login", s.Scene);
        }

        [Fact]
        public void LogInWithEmail()
        {
            using var s = new Served();
            // The account exists on the server before the game signs in with it.
            s.Post("/api/register.php", "email", "ann@example.com", "name", "Ann", "password", "secret1");
            Text msg = s.P.Get<Text>("Login Message");
            s.P.Do("type Email ann@example.com", "type Password secret1", "click Sign In");
            Assert.Equal("Login Successful. ", msg.text);
            Assert.Equal("User Home", s.Scene);
            Assert.Equal("ann@example.com", PlayerPrefs.GetString(NativeStorageManager.userEmail));
            Assert.Equal("secret1", PlayerPrefs.GetString(NativeStorageManager.userHash));
        }

        [Fact]
        public void LogInChecksAndReplies()
        {
            using var s = new Served();
            s.Post("/api/register.php", "email", "ann@example.com", "name", "Ann", "password", "secret1");
            Text msg = s.P.Get<Text>("Login Message");
            string SignIn(string email, string password)
            {
                s.P.Do("type Email " + email, "type Password " + password, "click Sign In");
                return msg.text;
            }
            // Trailing spaces in the expected texts are part of the messages, and the texts must
            // match exactly.
            Assert.Equal("* Please Enter All The Field. ", SignIn("ann@example.com", ""));
            Assert.Equal("* Invalid Email Pattern! Try Again. ", SignIn("ann", "secret1"));
            Assert.Equal("* Invalid Email or Password", SignIn("ann@example.com", "secret2"));
            s.Server.Dispose();
            Assert.StartsWith("* Error ", SignIn("ann@example.com", "secret1"));
            Assert.Equal("Login", s.Scene);
        }

        [Fact]
        public void UserHomeAfterEmailLogin()
        {
            using var s = new Served();
            // Seeds server fields before the login, so User Home shows server values: gold 20,
            // level 2, 150 xp of the 600 that level 2 needs, and 3 spins.
            s.LogIn("ann@example.com", "secret1", "gold_coin", "20", "level", "2", "xp", "150", "spin", "3", "silver_coin", "700");
            Assert.Equal(1, PlayerPrefs.GetInt(NativeStorageManager.LoggedInWithEmail));
            Assert.Equal("Ann", s.P.Get<Text>("User Name").text);
            Assert.Equal("20", s.P.Get<Text>("Gold Coin").text);
            Assert.Equal("2", s.P.Get<Text>("Level").text);
            Assert.Equal("150 / 600", s.P.Get<Text>("XP").text);
            Assert.Equal("3", s.P.Get<Text>("Spin").text);
            // A signed-in user gets the spinner panel, and neither the spinner lock nor the
            // connect-profile prompt.
            Assert.NotNull(Example.Host.Find("Spinner Panel"));
            Assert.Null(Example.Host.Find("Spinner Lock"));
            Assert.Null(Example.Host.Find("Connect Profile"));
            // The local coins win and go back to the server.
            Assert.Equal("1000", s.P.Get<Text>("Silver Coin").text);
            Assert.Equal("1000", s.Server.Account("ann@example.com")["silver_coin"]);
        }

        [Fact]
        public void AutoLoginOnNextStart()
        {
            using var s = new Served();
            s.LogIn();
            // Restarts in the same process, so the PlayerPrefs saved by the login carry over, and
            // the login scene sends the user straight to User Home.
            s.P.Start();
            Assert.Contains("Redirecting to home page...", s.P.Output.ToString());
            Assert.Equal("User Home", s.Scene);
            s.P.Do("wait 1");
            Assert.Equal("Ann", s.P.Get<Text>("User Name").text);
        }

        [Fact]
        public void SignOut()
        {
            using var s = new Served();
            s.LogIn();
            // Sign-out clears the flag and the saved e-mail and password, so the restart below
            // stays on Login.
            s.P.Do("click Sign Out");
            Assert.Equal("Login", s.Scene);
            Assert.Equal(0, PlayerPrefs.GetInt(NativeStorageManager.LoggedInWithEmail));
            Assert.False(PlayerPrefs.HasKey(NativeStorageManager.userEmail));
            Assert.False(PlayerPrefs.HasKey(NativeStorageManager.userHash));
            s.P.Start();
            Assert.Equal("Login", s.Scene);
        }

        [Fact]
        public void ServerSyncAndLevelUp()
        {
            using var s = new Served();
            s.LogIn("ann@example.com", "secret1", "xp", "100");
            NativeStorageManager storage = s.P.Get<NativeStorageManager>("NativeStorageManager");
            // A bare object carries the controller. Setting totalXp and calling UpdateXP adds to
            // the 100 xp seeded on the server.
            XpController xp = new GameObject("Xp").AddComponent<XpController>();
            // Level 1 needs 100 + 200 = 300 XP: 100 + 250 levels up to 2 with 50 left.
            xp.totalXp = 250;
            xp.UpdateXP();
            // The short wait lets the request reach the server before its row is read.
            s.P.Do("wait 0.1");
            var account = s.Server.Account("ann@example.com");
            Assert.Equal("2", account["level"]);
            Assert.Equal("50", account["xp"]);
            Assert.Equal("50", s.P.Get<Text>("XP").text);
            Assert.Equal(2, PlayerPrefs.GetInt(NativeStorageManager.UserLevel));
            // Level 2 needs 600: 250 more gives 300, still level 2.
            xp.UpdateXP();
            s.P.Do("wait 0.1");
            Assert.Equal("2", s.Server.Account("ann@example.com")["level"]);
            Assert.Equal("300", s.Server.Account("ann@example.com")["xp"]);
            // Each counter goes from 0 to 1. SyncSilverCoin sends UserInfo.SilverCoin, which then
            // shows on both the server and the label.
            storage.IncrementGamePlayData("silver_total_play");
            storage.IncrementGamePlayData("silver_total_win");
            UserInfo.SilverCoin = 1234;
            storage.SyncSilverCoin();
            s.P.Do("wait 0.1");
            account = s.Server.Account("ann@example.com");
            Assert.Equal("1", account["silver_total_play"]);
            Assert.Equal("1", account["silver_total_win"]);
            Assert.Equal("1234", account["silver_coin"]);
            Assert.Equal("1234", s.P.Get<Text>("Silver Coin").text);
        }

        [Fact]
        public void InternetCheckAndLocks()
        {
            using var s = new Served();
            // Each 4.1-second wait gives the connection check time to run before the flag is read.
            // After the server goes away, the second wait turns the flag off and brings back both
            // locks.
            s.P.Do("wait 4.1");
            Assert.True(UserInfo.hasInternetConnection);
            Assert.Null(Example.Host.Find("FB Lock"));
            Assert.Null(Example.Host.Find("Email Lock"));
            s.Server.Dispose();
            s.P.Do("wait 4.1");
            Assert.False(UserInfo.hasInternetConnection);
            Assert.NotNull(Example.Host.Find("FB Lock"));
            Assert.NotNull(Example.Host.Find("Email Lock"));
        }

        [Fact]
        public void LicenceForgotPasswordAndJsonGet()
        {
            using var s = new Served();
            // One Do call returns everything printed across the clicks. Carriage returns are
            // removed before the OK match, so the line endings of the output don't matter.
            string printed = s.P.Do("click Forgot Password", "click Sign Up", "click License Agreement", "click Guest", "wait 0.1");
            Assert.Contains("OpenURL: https://www.playhub.example/forgot-password.html", printed);
            Assert.Contains("OpenURL: https://www.playhub.example/license.html", printed);
            Assert.Contains("\nOK\n", printed.Replace("\r", ""));
        }
    }
}
