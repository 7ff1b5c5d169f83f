// Stands in for Photon PUN's PhotonMessageInfo (who sent an RPC or a serialized view, and when). The
// room is in-process: this machine is the only client and the master client, so the sender is always
// this machine's player.
public class PhotonMessageInfo
{
	/// Seconds, as Time.time when the message was sent.
	public double timestamp { get; private set; }

	public PhotonPlayer sender { get; private set; }

	public PhotonMessageInfo (PhotonPlayer sender, double timestamp)
	{
		this.sender = sender;
		this.timestamp = timestamp;
	}

	public override string ToString ()
	{
		return string.Format ("[PhotonMessageInfo: sender={0} timestamp={1}]", sender, timestamp);
	}
}
