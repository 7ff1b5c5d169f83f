// Stands in for Photon PUN's PhotonStream (the values that OnPhotonSerializeView writes or reads). The
// room is in-process: this machine is the only client and the master client, so no view is ever
// serialized and no stream is made here; the members the scripts call keep a stream's rules
// (a plain queue of values, written or read).
using System.Collections.Generic;

public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int readIndex;

	public bool isWriting {
		get { return write; }
	}

	public bool isReading {
		get { return !write; }
	}

	public void SendNext (object value)
	{
		if (!write)
			throw new System.InvalidOperationException ("Error: you cannot write/send to a stream that is being read.");
		data.Add (value);
	}

	public object ReceiveNext ()
	{
		if (write)
			throw new System.InvalidOperationException ("Error: you cannot read this stream that you are writing.");
		object value = data [readIndex];
		readIndex++;
		return value;
	}

	/// Writes value when writing; when reading, replaces it with the next value.
	public void Serialize<T> (ref T value)
	{
		if (write)
			data.Add (value);
		else if (readIndex < data.Count)
			value = (T)ReceiveNext ();
	}
}
