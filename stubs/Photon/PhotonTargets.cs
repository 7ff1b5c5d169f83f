// Stands in for Photon PUN's PhotonTargets. The room is in-process: this machine is the only client
// and the master client, so every target that includes this client runs the RPC here once and the
// "Others" targets run it nowhere.
public enum PhotonTargets
{
	All,
	Others,
	MasterClient,
	AllBuffered,
	OthersBuffered,
	AllViaServer,
	AllBufferedViaServer
}
