/*
 * Plays the call-bidding board in the Game scene, reached as a guest from User Home. After each
 * call or pass it checks whose turn it is and who called last. Game() builds a fresh board for
 * each test, and Turn() reads the two turn labels. Other tests cover the room list, the Back
 * button and the mesh whose normals face inward.
 */
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The "Game" scene reached from User Home: the call-bidding board, the room list, the scene changes and
    // the inward-facing mesh.
    public class CallBoardTests
    {
        static Play Game()
        {
            Play p = new Play().Start();
            p.Do("click Guest", "click Call Board");
            return p;
        }

        static void Turn(Play p, string current, string last)
        {
            Assert.Equal(current, p.Get<Text>("Current Player").text);
            Assert.Equal(last, p.Get<Text>("Last Player").text);
        }

        [Fact]
        public void ACallMovesTheTurnAndNamesTheLastCaller()
        {
            using Play p = Game();
            // The call controller starts with players 1 to 4 in order, stored as boxed objects.
            Assert.Equal(new object[] { 1, 2, 3, 4 }, p.Get<global::InputField>("Call Controller").player_arr);
            p.Do("type Call Input 17", "click Call");
            Assert.Equal("17", p.Get<Text>("Call Display").text);
            Turn(p, "Player2", "Player1");
            p.Do("type Call Input 18", "click Call");
            Turn(p, "Player1", "Player2");
        }

        // Calls typed one after another on a new board (an empty entry empties the field before its call).
        [Theory]
        [InlineData("", "Player2", "Player1")]
        [InlineData("15", "Player1", "Invalid")]
        [InlineData("29", "Player1", "Invalid")]
        [InlineData("20 19", "Player2", "Invalid")]
        [InlineData("20 20", "Player1", "Player2")]
        [InlineData("17 abc", "Player2", "Invalid")]
        [InlineData("99999999999", "Player1", "Invalid")]
        public void CallRules(string calls, string current, string last)
        {
            using Play p = Game();
            // Splitting an empty string gives one empty call, and that call still moves the turn.
            // Worked cases: 15 and 29 are refused, leaving Player1 on turn; 20 then 19 refuses the
            // lower call; 20 then 20 accepts the equal call; abc and 99999999999 (beyond int) are
            // refused.
            foreach (string call in calls.Split(' '))
            {
                p.Do("type Call Input " + call, "click Call");
            }
            Turn(p, current, last);
        }

        [Fact]
        public void PassesMoveOnAndTheThirdBringsTheTrumpBoard()
        {
            using Play p = Game();
            // After Player1 calls 17, each pass moves the turn on while Player1 stays the last
            // caller. The third pass closes the call board and opens the trump board.
            p.Do("type Call Input 17", "click Call", "click Pass");
            Turn(p, "Player3", "Player1");
            p.Do("click Pass");
            Turn(p, "Player4", "Player1");
            Assert.Null(Host.Find("Trump Board"));
            p.Do("click Pass");
            Assert.Null(Host.Find("Call Board"));
            Assert.NotNull(Host.Find("Trump Board"));
        }

        // A pass hands the turn on at the current bid, whatever the field holds.
        [Theory]
        [InlineData("")]
        [InlineData("20")]
        public void APassIsNoCall(string field)
        {
            using Play p = Game();
            p.Do("type Call Input 17", "click Call", "type Call Input " + field, "click Pass");
            Turn(p, "Player3", "Player1");
            // Player3's 18 is accepted and names Player3, so the 20 left in the field at the pass
            // was never taken as a bid.
            p.Do("type Call Input 18", "click Call");
            Turn(p, "Player1", "Player3");
        }

        [Fact]
        public void TheRoomListHasABoardPerItem()
        {
            using Play p = Game();
            Transform rooms = Host.Find("Rooms").transform;
            // There are two rooms. The one at index 1 is the gold room, with 1000 on its first
            // child and 4 on its fourth, and Cancel Info stays hidden.
            Assert.Equal(2, rooms.childCount);
            Transform gold = rooms.GetChild(1);
            Assert.Equal("gold room", gold.GetComponent<Image>().sprite.name);
            Assert.Equal("1000", gold.GetChild(0).GetComponent<Text>().text);
            Assert.Equal("4", gold.GetChild(3).GetComponent<Text>().text);
            Assert.Null(Host.Find("Cancel Info"));
        }

        [Fact]
        public void TheCallBoardButtonOpensGameAndBackReturns()
        {
            using Play p = Game();
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            p.Do("click Back");
            Assert.Equal("User Home", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ReverseNormalsTurnsTheQuadInward()
        {
            using Play p = Game();
            GameObject quad = Host.Find("Inside Quad");
            Mesh mesh = quad.GetComponent<MeshFilter>().sharedMesh;
            // All four normals face +z, and the triangle indices come in the order 2,0,1,3,2,1.
            // The collider holds the very same Mesh instance.
            Vector3 inward = new Vector3(0, 0, 1);
            Assert.Equal(new[] { inward, inward, inward, inward }, mesh.normals);
            Assert.Equal(new[] { 2, 0, 1, 3, 2, 1 }, mesh.GetTriangles(0));
            Assert.Same(mesh, quad.GetComponent<MeshCollider>().sharedMesh);
        }
    }
}
