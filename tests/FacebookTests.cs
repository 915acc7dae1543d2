/*
 * Drives Facebook sign-in against a Served fixture and checks the scene, profile, coins and server
 * account of the signed-in user. LoggedIn seeds a server account first when it is given a field,
 * which separates a known account from a new one. The coin tests show how local and server silver
 * combine: a new account takes the local 1000, and a known one keeps its own. Further tests cover
 * the profile panel, sharing, inviting, the guest's buttons, sign-out, an e-mail already held by
 * an e-mail account, and a login without the e-mail permission.
 */
using System;
using Example;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Facebook sign-in on the Facebook stand-in's user (id 100000000000001, "Test User").
    public class FacebookTests
    {
        /// <summary>
        /// Server accounts are looked up by this uid after the login.
        /// </summary>
        const string Uid = "100000000000001";

        // Logs in with Facebook from the login scene (the account known to the server first when a field
        // of it is given); User Home fetches the profile.
        static Served LoggedIn(params string[] fields)
        {
            Served s = new Served();
            if (fields.Length > 0)
            {
                // Registers the account, then writes only fields[0] and fields[1]; any further
                // pairs are ignored.
                s.Post("/api/registerFacebook.php", "email", "test.user@example.com", "name", "Test User", "uid", Uid);
                s.Post("/game/updateData.php", "uid", s.Server.Account(Uid)["id"], "field", fields[0], "data", fields[1]);
            }
            // The one-second wait lets User Home fill the profile before the test reads it.
            s.P.Do("click Facebook Login", "wait 1");
            return s;
        }

        [Fact]
        public void LogInFromLoginScene()
        {
            using Served s = LoggedIn();
            Assert.True(FB.IsLoggedIn);
            Assert.Equal("User Home", s.Scene);
            // The login is kept: the next start goes straight to User Home, that user's name and silver.
            Assert.DoesNotContain("Facebook Logged In", s.P.Output.ToString());
            s.P.Start().Do("wait 1");
            Assert.Contains("Facebook Logged In", s.P.Output.ToString());
            Assert.Equal("User Home", s.Scene);
            Assert.Equal("Test User", s.P.Get<Text>("User Name").text);
            Assert.Equal("1000", s.P.Get<Text>("Silver Coin").text);
        }

        [Fact]
        public void ProfileOnUserHome()
        {
            using Served s = LoggedIn();
            Assert.Equal("Test User", s.P.Get<Text>("User Name").text);
            Assert.NotNull(s.P.Get<Image>("User Picture").sprite);
            Assert.Null(Host.Find("Connect Profile"));
            var account = s.Server.Account(Uid);
            Assert.Equal("facebook", account["account_type"]);
            Assert.Equal("Test User", account["name"]);
            // A new account gets the local coins (1000) added to its own (0).
            Assert.Equal("1000", account["silver_coin"]);
            Assert.Equal("1000", s.P.Get<Text>("Silver Coin").text);
        }

        [Fact]
        public void KnownAccountKeepsServerCoins()
        {
            using Served s = LoggedIn("silver_coin", "4000");
            // The server answers EMAIL_EXISTS for the seeded account. Its 4000 silver then
            // replaces the local 1000 on screen and in PlayerPrefs, and stays 4000 on the server.
            Assert.Contains("For Facebook login : EMAIL_EXISTS", s.P.Output.ToString());
            Assert.Equal("4000", s.P.Get<Text>("Silver Coin").text);
            Assert.Equal(4000, PlayerPrefs.GetInt(NativeStorageManager.SilverCoin));
            Assert.Equal("4000", s.Server.Account(Uid)["silver_coin"]);
        }

        // A Facebook user whose e-mail an e-mail account holds gets an account of its own.
        [Fact]
        public void FacebookLoginWithTheEmailOfAnEmailAccount()
        {
            using Served s = new Served();
            s.LogIn();
            s.P.Do("click Sign Out");
            // The variable is set only around this login, so the Facebook user's e-mail matches
            // the account LogIn made. The account found by the Facebook uid is still of type
            // facebook, holding 1000 silver.
            Environment.SetEnvironmentVariable("FB_USER_EMAIL", "ann@example.com");
            s.P.Do("click Facebook Login", "wait 1");
            Environment.SetEnvironmentVariable("FB_USER_EMAIL", null);
            Assert.Equal("1", s.P.Get<Text>("Level").text);
            Assert.Equal("facebook", s.Server.Account(Uid)["account_type"]);
            Assert.Equal("1000", s.Server.Account(Uid)["silver_coin"]);
        }

        // A user who declined the e-mail permission (the stand-in keeps the granted ones) gets an account too.
        [Fact]
        public void FacebookLoginWithoutTheEmailPermission()
        {
            using Served s = new Served();
            // Writes public_profile alone to the file beside PlayerPrefs with the .facebook
            // suffix. The restart then signs in with that and still gets a named account.
            System.IO.File.WriteAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") + ".facebook", "public_profile");
            s.P.Start().Do("wait 1");
            Assert.Equal("Test User", s.P.Get<Text>("User Name").text);
            Assert.Equal("facebook", s.Server.Account(Uid)["account_type"]);
            Assert.Equal("1000", s.Server.Account(Uid)["silver_coin"]);
        }

        [Fact]
        public void ProfilePanelWithInvite()
        {
            using Served s = LoggedIn();
            // The profile panel shows the Facebook name, the silver and a picture. Log In is
            // absent for a signed-in user.
            s.P.Do("click User Info");
            Assert.Equal("Test User", s.P.Get<Text>("User Info Panel/Name").text);
            Assert.Equal("1000", s.P.Get<Text>("User Info Panel/Silver").text);
            Assert.NotNull(s.P.Get<Image>("User Info Panel/Picture").sprite);
            Assert.Null(Host.Find("Log In"));
            // Do returns the printed output, where the app request shows up with its title.
            Assert.Contains("FB.AppRequest: \"Invite Friends\"", s.P.Do("click Invite Friends"));
        }

        [Fact]
        public void ShareAndInvite()
        {
            using Served s = LoggedIn();
            // Share adds 25 silver: 1000 becomes 1025 in PlayerPrefs, on the server and on the
            // label.
            s.P.Do("click Share", "wait 0.1");
            Assert.Equal(1025, PlayerPrefs.GetInt(NativeStorageManager.SilverCoin));
            Assert.Equal("1025", s.Server.Account(Uid)["silver_coin"]);
            Assert.Equal("1025", s.P.Get<Text>("Silver Coin").text);
            // Share Prize leaves the screen free to turn only between the two landscape sides.
            s.P.Do("click Share Prize");
            Assert.False(Screen.autorotateToPortrait);
            Assert.False(Screen.autorotateToPortraitUpsideDown);
            Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
            Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
            Assert.Contains("FB.AppRequest: \"Invite Friends\"", s.P.Do("click Invite"));
        }

        [Fact]
        public void GuestSeesConnectAndLogInButtons()
        {
            using Served s = new Served();
            // A guest is offered Connect Facebook and Log In, and gets neither sharing nor
            // inviting.
            s.P.Do("click Guest");
            Assert.NotNull(Host.Find("Connect Facebook"));
            Assert.Null(Host.Find("Share"));
            Assert.Null(Host.Find("Invite"));
            s.P.Do("click User Info");
            Assert.NotNull(Host.Find("Log In"));
            Assert.Null(Host.Find("Invite Friends"));
        }

        [Fact]
        public void SignOutOfFacebook()
        {
            using Served s = LoggedIn();
            // Signing out also brings back the Facebook Login button, and the restart stays on
            // Login.
            s.P.Do("click Sign Out");
            Assert.False(FB.IsLoggedIn);
            Assert.Equal("Login", s.Scene);
            Assert.NotNull(Host.Find("Facebook Login"));
            Assert.Null(Host.Find("FB Logged In"));
            s.P.Start();
            Assert.Equal("Login", s.Scene);
        }
    }
}
