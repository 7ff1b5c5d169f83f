// Stands in for Photon PUN's RoomInfo (a room as the lobby lists it). The room is in-process: this
// machine is the only client and the master client.
using ExitGames.Client.Photon;

public class RoomInfo
{
	protected string roomName;
	protected int roomPlayerCount;
	protected int roomMaxPlayers;
	protected bool roomOpen;
	protected bool roomVisible;
	protected Hashtable roomProperties;

	internal RoomInfo (string name, int playerCount, int maxPlayers, bool open, bool visible, Hashtable properties)
	{
		roomName = name;
		roomPlayerCount = playerCount;
		roomMaxPlayers = maxPlayers;
		roomOpen = open;
		roomVisible = visible;
		roomProperties = properties ?? new Hashtable ();
	}

	public string name {
		get { return roomName; }
	}

	public int playerCount {
		get { return roomPlayerCount; }
	}

	/// 0 means no limit.
	public int maxPlayers {
		get { return roomMaxPlayers; }
	}

	public bool open {
		get { return roomOpen; }
	}

	public Hashtable customProperties {
		get { return roomProperties; }
	}

	public override string ToString ()
	{
		return string.Format ("Room: '{0}' {1}/{2} players{3}{4}", roomName, roomPlayerCount, roomMaxPlayers,
			roomVisible ? "" : " hidden", roomOpen ? "" : " closed");
	}
}
