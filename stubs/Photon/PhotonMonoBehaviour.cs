// Stands in for Photon PUN's Photon.MonoBehaviour (a MonoBehaviour with its object's PhotonView). The
// room is in-process: this machine is the only client and the master client.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		/// The PhotonView on this script's GameObject, or null when it has none.
		public PhotonView photonView {
			get { return GetComponent<PhotonView> (); }
		}
	}
}
