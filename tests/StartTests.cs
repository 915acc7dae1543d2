/*
 * Checks the start of the game: a guest login lands on User Home with the first-run silver. Each
 * scene, reached by the clicks the game uses, holds the objects its scripts look up and starts
 * without an exception.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheGameStartsAtTheLoginSceneAndAGuestReachesUserHomeWithTheFirstRunSilver()
        {
            using (var play = new Play().Start())
            {
                string screen = play.Do("show");
                Assert.Contains("Login Panel", screen);
                Assert.Contains("Guest [button]", screen);

                play.Do("click Guest");

                Assert.Equal("User Home", SceneManager.GetActiveScene().name);
                Assert.Equal("1000", play.Get<Text>("Silver Coin").text);
            }
        }

        // Each scene, reached the way the code reaches it, holds the objects its scripts look up by
        // name and tag, and starts without an exception.
        [Theory]
        [InlineData("User Home", "Panel Control", "Message Panel Controller", "GameValidityChecker", "User Data")]
        [InlineData("main", "GameController", "PlayerDOWN", "PlayerRIGHT", "PlayerUP", "PlayerLEFT")]
        [InlineData("Online Menu", "OnlineMenu", "Find Opponent")]
        [InlineData("mainGameOnline", "OnlineGameController", "PlayerDOWN")]
        [InlineData("Game", "Call Controller", "Room List")]
        public void EachSceneHoldsWhatItsScriptsLookUp(string scene, params string[] names)
        {
            using (var play = new Play().Start())
            {
                // Drops any Photon connection left by earlier tests before the guest logs in.
                PhotonNetwork.Disconnect();
                play.Do("click Guest");
                switch (scene)
                {
                    case "main":
                        play.Do("click Practice Board", "click Play");
                        break;
                    case "Online Menu":
                        play.Do("click Online Board", "wait 1");
                        break;
                    case "mainGameOnline":
                        play.Do("click Online Board", "wait 1", "click Find Opponent");
                        // The board is loaded directly after the search starts, without waiting
                        // for an opponent.
                        PhotonNetwork.LoadLevel(scene);
                        play.Do("wait 0.1");
                        break;
                    case "Game":
                        play.Do("click Call Board");
                        break;
                }

                Assert.Equal(scene, SceneManager.GetActiveScene().name);
                foreach (string name in names)
                {
                    Assert.True(GameObject.Find(name) != null, scene + " has no " + name);
                }
                if (scene == "main")
                {
                    // In the practice board each seat's tag is held by the object of the same
                    // name.
                    foreach (string tag in new[] { "PlayerDOWN", "PlayerRIGHT", "PlayerUP", "PlayerLEFT" })
                    {
                        Assert.Equal(tag, GameObject.FindGameObjectWithTag(tag).name);
                    }
                }
                // Covers everything printed since this game started, through every click on the
                // way to the scene.
                Assert.DoesNotContain("Exception", play.Output.ToString());
            }
        }
    }
}
