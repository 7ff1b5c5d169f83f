// Stands in for Photon PUN's PhotonNetwork (connection, lobby, room, network instantiation). The room is
// in-process: this machine is the only client and the master client. Connecting succeeds at once; the
// server holds no room but the one this client creates and is in, which closes when it leaves. Every
// callback goes, as PUN sends it, to every active GameObject through SendMessage with
// DontRequireReceiver.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
	/// This client's actor number in a room (the room's creator is actor 1).
	const int LocalActor = 1;

	static bool isConnected;
	static bool inLobby;
	static Room currentRoom;
	static string nameOfPlayer = "";
	static PhotonPlayer localPlayer = new PhotonPlayer (true, -1, "");
	static int lastSceneViewId;
	static int lastPlayerViewId;
	/// What PhotonNetwork.Instantiate and InstantiateSceneObject made in the current room.
	static List<GameObject> instantiated = new List<GameObject> ();

	public static bool isMessageQueueRunning = true;
	public static int sendRate = 20;
	public static int sendRateOnSerialize = 10;

	public static bool connected {
		get { return isConnected; }
	}

	public static bool insideLobby {
		get { return inLobby; }
	}

	public static Room room {
		get { return currentRoom; }
	}

	/// True while this client is in a room: it is that room's master client. False outside a room,
	/// and when not connected.
	public static bool isMasterClient {
		get { return currentRoom != null; }
	}

	public static PhotonPlayer player {
		get { return localPlayer; }
	}

	public static string playerName {
		get { return nameOfPlayer; }
		set {
			nameOfPlayer = value ?? "";
			localPlayer.name = nameOfPlayer;
		}
	}

	/// The players in the current room (this client alone), none outside a room.
	public static PhotonPlayer[] playerList {
		get { return currentRoom != null ? new PhotonPlayer[] { localPlayer } : new PhotonPlayer[0]; }
	}

	/// Connects to the in-process server and joins its lobby: OnConnectedToPhoton, OnJoinedLobby and
	/// OnReceivedRoomListUpdate are sent.
	public static bool ConnectUsingSettings (string gameVersion)
	{
		if (isConnected) {
			Debug.LogWarning ("ConnectUsingSettings() failed. Can only connect while disconnected.");
			return false;
		}
		isConnected = true;
		SendCallback ("OnConnectedToPhoton");
		if (isConnected && currentRoom == null && !inLobby) {
			inLobby = true;
			SendCallback ("OnJoinedLobby");
			SendCallback ("OnReceivedRoomListUpdate");
		}
		return true;
	}

	/// The rooms the lobby lists: the in-process server has no room but this client's own, listed
	/// while this client is in it and it is visible.
	public static RoomInfo[] GetRoomList ()
	{
		if (!isConnected || currentRoom == null || !currentRoom.visible)
			return new RoomInfo[0];
		return new RoomInfo[] { currentRoom.ListedInfo () };
	}

	/// Creates the room and this client joins it as its master client: OnCreatedRoom, then
	/// OnJoinedRoom. A null or empty name gets a fresh one.
	public static void CreateRoom (string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
	{
		if (!isConnected) {
			Debug.LogError ("CreateRoom() failed. Not connected to Photon.");
			return;
		}
		if (currentRoom != null) {
			Debug.LogError ("CreateRoom() failed. Client is already in a room.");
			return;
		}
		if (string.IsNullOrEmpty (roomName))
			roomName = System.Guid.NewGuid ().ToString ();
		Hashtable properties = customRoomProperties != null ? new Hashtable (customRoomProperties) : new Hashtable ();
		currentRoom = new Room (roomName, isVisible, isOpen, maxPlayers, properties, propsToListInLobby);
		inLobby = false;
		localPlayer.ID = LocalActor;
		currentRoom.SetPlayerCount (1);
		SendCallback ("OnCreatedRoom");
		SendCallback ("OnJoinedRoom");
	}

	/// Joins a room by name. The in-process server has no room that this client could join (its own
	/// room is the only one, and it is already in it): OnPhotonJoinRoomFailed.
	public static void JoinRoom (string roomName)
	{
		if (!isConnected) {
			Debug.LogError ("JoinRoom() failed. Not connected to Photon.");
			return;
		}
		if (currentRoom != null) {
			Debug.LogError ("JoinRoom() failed. Client is already in a room.");
			return;
		}
		SendCallback ("OnPhotonJoinRoomFailed");
	}

	/// Leaves the room, which closes as its last player goes: OnLeftRoom. The client stays
	/// connected, back in the lobby.
	public static void LeaveRoom ()
	{
		if (currentRoom == null) {
			Debug.LogWarning ("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
			return;
		}
		CloseRoom ();
		inLobby = isConnected;
		SendCallback ("OnLeftRoom");
	}

	/// As PUN cleans up on leaving: every networked object made in the room (this client's and the
	/// room's) is destroyed on this client, also those kept with DontDestroyOnLoad.
	static void CloseRoom ()
	{
		foreach (GameObject go in instantiated)
			if (go != null)
				Object.Destroy (go);
		instantiated.Clear ();
		currentRoom.SetPlayerCount (0);
		currentRoom = null;
		localPlayer.ID = -1;
	}

	/// Instantiates the prefab Resources.Load(prefabName) for this client: its PhotonViews get new
	/// view IDs owned by this player. Needs a room. OnPhotonInstantiate is sent to the new object.
	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Instantiate (prefabName, position, rotation, group, null);
	}

	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (currentRoom == null) {
			Debug.LogError ("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		return NetworkInstantiate (prefabName, position, rotation, localPlayer.ID);
	}

	/// Instantiates the prefab as a scene object, owned by the room rather than a player (the master
	/// client controls it). Only the master client may: this client while it is in a room.
	public static GameObject InstantiateSceneObject (string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (currentRoom == null) {
			Debug.LogError ("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		if (!isMasterClient) {
			Debug.LogError ("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return NetworkInstantiate (prefabName, position, rotation, 0);
	}

	static GameObject NetworkInstantiate (string prefabName, Vector3 position, Quaternion rotation, int ownerId)
	{
		GameObject prefab = Resources.Load (prefabName, typeof(GameObject)) as GameObject;
		if (prefab == null) {
			Debug.LogError ("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView> (true);
		if (prefabViews.Length == 0) {
			Debug.LogError ("Failed to Instantiate prefab: " + prefabName + ". Prefab must have a PhotonView component.");
			return null;
		}
		// The prefab's views carry the new numbers while it is cloned, so the clone's Awake sees them.
		int[] ids = new int[prefabViews.Length];
		int[] oldIds = new int[prefabViews.Length];
		int[] oldOwners = new int[prefabViews.Length];
		for (int i = 0; i < prefabViews.Length; i++) {
			ids [i] = ownerId == 0 ? AllocateSceneViewID () : AllocatePlayerViewID (ownerId);
			oldIds [i] = prefabViews [i].viewID;
			oldOwners [i] = prefabViews [i].ownerId;
			prefabViews [i].viewID = ids [i];
			prefabViews [i].ownerId = ownerId;
		}
		GameObject go;
		try {
			go = (GameObject)Object.Instantiate (prefab, position, rotation);
		} finally {
			for (int i = 0; i < prefabViews.Length; i++) {
				prefabViews [i].viewID = oldIds [i];
				prefabViews [i].ownerId = oldOwners [i];
			}
		}
		PhotonView[] views = go.GetComponentsInChildren<PhotonView> (true);
		for (int i = 0; i < views.Length && i < ids.Length; i++) {
			views [i].viewID = ids [i];
			views [i].ownerId = ownerId;
		}
		instantiated.Add (go);
		go.SendMessage ("OnPhotonInstantiate", new PhotonMessageInfo (localPlayer, Time.time), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	/// Removes a networked GameObject (one with a PhotonView) for everyone: here, destroys it.
	public static void Destroy (GameObject targetGo)
	{
		if (targetGo == null) {
			Debug.LogError ("Destroy(targetGo) failed, cause targetGo is null.");
			return;
		}
		PhotonView view = targetGo.GetComponent<PhotonView> ();
		if (view == null) {
			Debug.LogError ("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo.name);
			return;
		}
		if (currentRoom != null && !view.isMine && !isMasterClient) {
			Debug.LogError ("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view);
			return;
		}
		Object.Destroy (targetGo);
	}

	/// The next view number of a scene view (owner 0): 1 .. MaxViewIds - 1, in turn.
	internal static int AllocateSceneViewID ()
	{
		lastSceneViewId = lastSceneViewId % (PhotonView.MaxViewIds - 1) + 1;
		return lastSceneViewId;
	}

	static int AllocatePlayerViewID (int ownerId)
	{
		lastPlayerViewId = lastPlayerViewId % (PhotonView.MaxViewIds - 1) + 1;
		return ownerId * PhotonView.MaxViewIds + lastPlayerViewId;
	}

	/// Sends a callback to every active GameObject, once each, as PUN does.
	static void SendCallback (string methodName, params object[] args)
	{
		HashSet<GameObject> sent = new HashSet<GameObject> ();
		foreach (Object found in Object.FindObjectsOfType (typeof(UnityEngine.MonoBehaviour))) {
			UnityEngine.MonoBehaviour script = found as UnityEngine.MonoBehaviour;
			if (script == null)
				continue;
			GameObject go = script.gameObject;
			if (go == null || !sent.Add (go))
				continue;
			if (args.Length == 0)
				go.SendMessage (methodName, SendMessageOptions.DontRequireReceiver);
			else
				go.SendMessage (methodName, args [0], SendMessageOptions.DontRequireReceiver);
		}
	}

	/// For the host (not PUN's API): back to the state before any connection, as when the program
	/// starts; nothing is sent.
	public static void ResetForHost ()
	{
		isConnected = false;
		inLobby = false;
		currentRoom = null;
		nameOfPlayer = "";
		localPlayer = new PhotonPlayer (true, -1, "");
		lastSceneViewId = 0;
		lastPlayerViewId = 0;
		instantiated.Clear ();
		isMessageQueueRunning = true;
		sendRate = 20;
		sendRateOnSerialize = 10;
	}
}
