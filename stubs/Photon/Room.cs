// Stands in for Photon PUN's Room (the room this client is in). The room is in-process: this machine is
// the only client and the master client; the room exists while this client is in it.
using ExitGames.Client.Photon;

public class Room : RoomInfo
{
	string[] propsListedInLobby;

	internal Room (string name, bool visible, bool open, int maxPlayers, Hashtable properties, string[] propsListedInLobby)
		: base (name, 0, maxPlayers, open, visible, properties)
	{
		this.propsListedInLobby = propsListedInLobby ?? new string[0];
	}

	internal void SetPlayerCount (int count)
	{
		roomPlayerCount = count;
	}

	public new int maxPlayers {
		get { return roomMaxPlayers; }
		set { roomMaxPlayers = value; }
	}

	public new bool open {
		get { return roomOpen; }
		set { roomOpen = value; }
	}

	public new bool visible {
		get { return roomVisible; }
		set { roomVisible = value; }
	}

	/// The room as the lobby lists it: its counts and only the properties named when it was created.
	internal RoomInfo ListedInfo ()
	{
		Hashtable listed = new Hashtable ();
		foreach (string key in propsListedInLobby) {
			object value;
			if (key != null && roomProperties.TryGetValue (key, out value))
				listed [key] = value;
		}
		return new RoomInfo (roomName, roomPlayerCount, roomMaxPlayers, roomOpen, roomVisible, listed);
	}
}
