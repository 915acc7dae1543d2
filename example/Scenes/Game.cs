extern alias game;

using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        // "Game": the call-bidding board, the room list, the score-board slider and an inward-facing mesh.
        static void Game()
        {
            Transform canvas = Make.Object("Canvas").transform;

            // The call board: the number typed is the call; Call and Pass hand it to the game's InputField.
            global::InputField calls = Make.Object<global::InputField>("Call Controller", canvas);
            calls.callBoard = Make.Image("Call Board", canvas, "call board").gameObject;
            Transform board = calls.callBoard.transform;
            calls.inputField = Make.Object<UnityEngine.UI.InputField>("Call Input", board);
            calls.callDisplay = Make.Text("Call Display", board);
            calls.currActivePlayer = Make.Text("Current Player", board, "Player1");
            calls.lastPlayerCalled = Make.Text("Last Player", board);
            Make.Button("Call", board, () => calls.CallFunc(0));
            Make.Button("Pass", board, () => calls.CallFunc(1));
            calls.trampBoard = Make.Prefab(Make.Image("Trump Board", null, "trump board").gameObject);

            // The room list: one board per item.
            ScrollList29 rooms = Make.Object<ScrollList29>("Room List", canvas);
            rooms.contentPanel = Make.Object("Rooms", canvas).transform;
            rooms.cancelInfo = Make.Object("Cancel Info", canvas);
            rooms.gameRoom = CallRoomBoard();
            rooms.itemList = new Items[]
            {
                new Items { prizeMoney = "100", entryFee = "50", gameTime = "10 min", playersOnline = "12", roomBoard = Make.Sprite("silver room") },
                new Items { prizeMoney = "1000", entryFee = "500", gameTime = "20 min", playersOnline = "4", roomBoard = Make.Sprite("gold room") },
            };

            // The score board slides in when the scene starts; In and Out move it.
            TestSceneScript score = Make.Object<TestSceneScript>("Score Control", canvas);
            score.slider = Make.Image("Score Board", canvas, "score board").gameObject;
            score.slider.transform.localPosition = new Vector3(-560f, 245.5f, 0f);
            score.inBtn = Make.Button("Score In", canvas, score.ScoreBoardSliderIn).gameObject;
            score.outBtn = Make.Button("Score Out", canvas, score.ScoreBoardSliderOut).gameObject;

            Make.Object<QuitGame>("QuitGame", canvas);
            SceneLoader loader = Make.Object<SceneLoader>("SceneLoader", canvas);
            Make.Button("Back", canvas, () => loader.LoadScene("User Home"));

            // A quad whose faces ReverseNormals turns inward.
            GameObject inside = Make.Object("Inside Quad");
            inside.AddComponent<MeshFilter>().mesh = Quad();
            inside.AddComponent<MeshCollider>();
            inside.AddComponent<ReverseNormals>();
        }

        // The room board prefab of ScrollList29.
        static GameObject CallRoomBoard()
        {
            GameObject root = Make.Object("Game Room");
            // The game's Room, not Photon's (both are global names).
            game::Room room = root.AddComponent<game::Room>();
            room.room = root.AddComponent<Button>();
            room.roomImage = root.AddComponent<Image>();
            room.prizeLabel = Make.Text("Prize", root.transform);
            room.entryFeeLabel = Make.Text("Entry Fee", root.transform);
            room.timeLabel = Make.Text("Time", root.transform);
            room.playerLabel = Make.Text("Players", root.transform);
            return Make.Prefab(root);
        }

        // A unit quad facing -z: two triangles.
        static Mesh Quad()
        {
            Mesh mesh = new Mesh();
            mesh.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
            mesh.normals = new Vector3[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back };
            mesh.SetTriangles(new int[] { 0, 2, 1, 2, 3, 1 }, 0);
            return mesh;
        }
    }
}
