// Stands in for Photon's ExitGames.Client.Photon.Hashtable (room and player properties). The room is
// in-process: this machine is the only client and the master client.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// A dictionary of properties; reading a missing key gives null.
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable ()
		{
		}

		public Hashtable (IDictionary<object, object> other) : base (other)
		{
		}

		public new object this [object key] {
			get {
				object value;
				return TryGetValue (key, out value) ? value : null;
			}
			set { base [key] = value; }
		}
	}
}
