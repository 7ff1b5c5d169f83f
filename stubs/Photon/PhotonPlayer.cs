// Stands in for Photon PUN's PhotonPlayer. The room is in-process: this machine is the only client and
// the master client, so the only player there is is this machine's own (PhotonNetwork.player).
public class PhotonPlayer
{
	/// The actor number in the room: 1 while in a room, -1 outside one.
	public int ID { get; internal set; }

	public bool isLocal { get; private set; }

	string playerName;

	internal PhotonPlayer (bool isLocal, int id, string name)
	{
		this.isLocal = isLocal;
		ID = id;
		playerName = name;
	}

	public string name {
		get { return playerName; }
		set {
			// Only the local player's name may be changed (as PUN has it); PhotonNetwork.playerName follows.
			if (!isLocal)
				return;
			playerName = value;
		}
	}

	/// The player with that actor number in the current room, or null.
	public static PhotonPlayer Find (int id)
	{
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
			if (p.ID == id)
				return p;
		return null;
	}

	public override string ToString ()
	{
		return string.IsNullOrEmpty (playerName) ? "#" + ID.ToString ("00") : playerName;
	}
}
