// Stands in for Photon PUN classic's Room and PhotonPlayer: the room this client is in (it alone)
// and a client in it.
public class Room
{
    internal Room(string name)
    {
        this.name = name;
        playerCount = 1;
        visible = true;
    }

    public string name { get; private set; }

    public int playerCount { get; private set; }

    public bool visible { get; set; }
}

public class PhotonPlayer
{
    internal PhotonPlayer()
    {
        ID = -1;
    }

    public int ID { get; internal set; }

    public string name { get; set; }
}
