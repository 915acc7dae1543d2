// Stands in for Photon PUN classic's PhotonNetwork, the client of the game's realtime server: one
// in-process client with no server and no other client. Connecting takes a frame; a random join
// finds no room; a created room holds this player alone, as its master client. Answers go, as
// PUN sends them, as messages to every active object of the scene.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting
}

public enum PeerState
{
    PeerCreated,
    ConnectingToMasterserver,
    JoinedLobby,
    Joined,
    Disconnecting
}

public class RoomOptions
{
    public int maxPlayers;
}

public class TypedLobby
{
}

public static class PhotonNetwork
{
    private static PeerState state = PeerState.PeerCreated;
    private static int connectFrame, disconnectFrame;

    public static bool automaticallySyncScene { get; set; }

    public static PhotonPlayer player { get; private set; } = new PhotonPlayer();

    public static Room room { get; private set; }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    // Connecting lasts through the next whole frame, then ends in the lobby of the master server.
    public static PeerState connectionStateDetailed
    {
        get
        {
            if (state == PeerState.ConnectingToMasterserver && (Time.frameCount > connectFrame + 1 || Time.frameCount < connectFrame))
            {
                state = PeerState.JoinedLobby;
            }
            if (state == PeerState.Disconnecting && Time.frameCount != disconnectFrame)
            {
                state = PeerState.PeerCreated;
            }
            return state;
        }
    }

    public static ConnectionState connectionState
    {
        get
        {
            PeerState now = connectionStateDetailed;
            return now == PeerState.PeerCreated ? ConnectionState.Disconnected
                : now == PeerState.ConnectingToMasterserver ? ConnectionState.Connecting
                : now == PeerState.Disconnecting ? ConnectionState.Disconnecting : ConnectionState.Connected;
        }
    }

    public static bool connected
    {
        get { return connectionState == ConnectionState.Connected; }
    }

    public static bool connecting
    {
        get { return connectionState == ConnectionState.Connecting; }
    }

    public static string ServerAddress
    {
        get { return state == PeerState.PeerCreated ? "<not connected>" : "in-process"; }
    }

    public static bool inRoom
    {
        get { return room != null; }
    }

    // Alone in any room it is in, this client is that room's master client.
    public static bool isMasterClient
    {
        get { return inRoom; }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return new PhotonPlayer[0]; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != PeerState.PeerCreated)
        {
            Debug.Log("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        state = PeerState.ConnectingToMasterserver;
        connectFrame = Time.frameCount;
        return true;
    }

    // Disconnecting lasts until the next frame, as PUN's waits for the server, then the peer is new.
    public static void Disconnect()
    {
        room = null;
        player.ID = -1;
        state = PeerState.Disconnecting;
        disconnectFrame = Time.frameCount;
    }

    public static bool JoinRandomRoom()
    {
        if (!Ready("JoinRandomRoom"))
        {
            return false;
        }
        Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!Ready("CreateRoom"))
        {
            return false;
        }
        room = new Room(roomName ?? Guid.NewGuid().ToString());
        player.ID = 1;
        state = PeerState.Joined;
        Send("OnCreatedRoom", null);
        Send("OnJoinedRoom", null);
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom)
        {
            Debug.Log("PhotonNetwork.LeaveRoom() failed: not in a room.");
            return false;
        }
        room = null;
        player.ID = -1;
        state = PeerState.JoinedLobby;
        Send("OnLeftRoom", null);
        return true;
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    private static bool Ready(string operation)
    {
        if (connectionStateDetailed != PeerState.JoinedLobby)
        {
            Debug.Log(operation + " failed. Client is not on Master Server or not yet ready to call operations. State: " + state);
            return false;
        }
        return true;
    }

    private static void Send(string message, object arg)
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
