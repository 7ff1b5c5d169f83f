using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The online lobby screen ("multiplayer"): LevelSelectManager hands it a map and a game mode and
/// calls Awake, which connects to Photon, joins an open room for that map and mode or creates one
/// (map and mode are the room's custom property values, which Game reads back in the map), and
/// brings in this player's LobbyPlayer. The PlayerLobbySlot rows show the room's lobby players; the
/// master's start button (a UIButtonMessage calling StartGame) loads the map on every client
/// through LobbyPlayer.LoadGame.
/// </summary>
public class MultiplayerLobby : MonoBehaviour {

	public string gameVersion = "1.0";
	public int maxPlayers = 12;
	/// <summary>
	/// The Resources / PhotonNetwork prefab of the player's lobby entry.
	/// </summary>
	public string lobbyPlayerPrefab = "LobbyPlayer";

	// rows of the lobby screen, top to bottom
	public PlayerLobbySlot[] slots;
	// shown to the master client only
	public GameObject startButton;

	public string mapName = string.Empty;
	public string gameMode = string.Empty;

	private Account account;
	/// <summary>
	/// Set by Awake, cleared once this player's LobbyPlayer is in the room: a leave from the lobby
	/// screen (ConfirmBox) does not join again by itself.
	/// </summary>
	private bool joinWanted = false;
	private string slotsShown = null;

	public void SetMapName (string _name) {
		mapName = _name;
	}

	public void SetGameMode (string _mode) {
		gameMode = _mode;
	}

	/// <summary>
	/// Public because LevelSelectManager calls it after setting map and mode; Unity calls it again
	/// when the lobby screen is first shown, so every step checks what is already done. Nothing
	/// happens before a map is chosen or in single player.
	/// </summary>
	public void Awake () {
		if (account == null) {
			account = (Account) FindObjectOfType(typeof(Account));
		}
		if (account == null || account.GetSinglePlayer() || string.IsNullOrEmpty(mapName)) {
			return;
		}

		InitializeSlots();
		joinWanted = true;

		if (!PhotonNetwork.connected) {
			PhotonNetwork.playerName = account.userName;
			// OnJoinedLobby joins the room when this object hears it; the check below covers a
			// screen that is still hidden while the connection comes up.
			PhotonNetwork.ConnectUsingSettings(gameVersion);
		}
		else if (PhotonNetwork.room != null && !IsRoomFor(PhotonNetwork.room.customProperties)) {
			// still in the room of another map or mode
			PhotonNetwork.LeaveRoom();
		}

		if (PhotonNetwork.connected && PhotonNetwork.room == null && PhotonNetwork.insideLobby) {
			JoinOrCreateRoom();
		}
		if (PhotonNetwork.room != null) {
			BringInLobbyPlayer();
		}
		UpdateSlots();
	}

	void Update () {
		UpdateSlots();
	}

	/// <summary>
	/// Each row takes its team colour from the mode: yellow in a death match, red and blue in turn
	/// (red first, as Game counts the teams) in a team battle.
	/// </summary>
	private void InitializeSlots () {
		if (slots == null) {
			return;
		}
		for (int i = 0; i < slots.Length; i++) {
			if (slots[i] == null) {
				continue;
			}
			if (gameMode == "TeamBattle") {
				slots[i].team = (i % 2 == 0) ? 1 : 0;
			}
			else {
				slots[i].team = -1;
			}
			slots[i].Initialize();
		}
		slotsShown = null;
	}

	private bool IsRoomFor (ExitGames.Client.Photon.Hashtable properties) {
		return properties != null && properties.ContainsValue(mapName) && properties.ContainsValue(gameMode);
	}

	/// <summary>
	/// Joins the first listed room of this map and mode that has space, otherwise creates one named
	/// after map, mode and player.
	/// </summary>
	private void JoinOrCreateRoom () {
		if (!joinWanted || PhotonNetwork.room != null) {
			return;
		}
		RoomInfo[] rooms = PhotonNetwork.GetRoomList();
		if (rooms != null) {
			for (int i = 0; i < rooms.Length; i++) {
				if (IsRoomFor(rooms[i].customProperties) && rooms[i].open && (rooms[i].maxPlayers == 0 || rooms[i].playerCount < rooms[i].maxPlayers)) {
					PhotonNetwork.JoinRoom(rooms[i].name);
					return;
				}
			}
		}
		CreateRoom();
	}

	private void CreateRoom () {
		ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
		properties["map"] = mapName;
		properties["mode"] = gameMode;
		string roomName = mapName + " " + gameMode + " " + PhotonNetwork.playerName;
		PhotonNetwork.CreateRoom(roomName, true, true, maxPlayers, properties, new string[] {"map", "mode"});
	}

	/// <summary>
	/// One LobbyPlayer per player: it is made through Photon so every client sees it, and it stays
	/// across the map load (it keeps itself with DontDestroyOnLoad).
	/// </summary>
	private void BringInLobbyPlayer () {
		joinWanted = false;
		if (FindOwnLobbyPlayer() == null) {
			PhotonNetwork.Instantiate(lobbyPlayerPrefab, Vector3.zero, Quaternion.identity, 0);
		}
		slotsShown = null;
	}

	private LobbyPlayer FindOwnLobbyPlayer () {
		LobbyPlayer[] lobbyPlayers = (LobbyPlayer[]) FindObjectsOfType(typeof(LobbyPlayer));
		for (int i = 0; i < lobbyPlayers.Length; i++) {
			if (lobbyPlayers[i].photonView.isMine) {
				return lobbyPlayers[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Lobby players in joining order (view id); a row is written again only when what it shows
	/// has changed.
	/// </summary>
	private void UpdateSlots () {
		List<LobbyPlayer> lobbyPlayers = new List<LobbyPlayer>();
		if (PhotonNetwork.room != null) {
			lobbyPlayers.AddRange((LobbyPlayer[]) FindObjectsOfType(typeof(LobbyPlayer)));
			lobbyPlayers.Sort((x, y) => x.photonView.viewID.CompareTo(y.photonView.viewID));
		}

		string shown = string.Empty;
		for (int i = 0; i < lobbyPlayers.Count; i++) {
			shown += lobbyPlayers[i].photonView.viewID + ":" + PlayerName(lobbyPlayers[i]) + ":" + lobbyPlayers[i].GetTankType() + ";";
		}
		shown += PhotonNetwork.isMasterClient;
		if (shown == slotsShown) {
			return;
		}
		slotsShown = shown;

		if (slots != null) {
			for (int i = 0; i < slots.Length; i++) {
				if (slots[i] == null) {
					continue;
				}
				if (i < lobbyPlayers.Count) {
					string tankType = lobbyPlayers[i].GetTankType();
					slots[i].Set(i, PlayerName(lobbyPlayers[i]), string.IsNullOrEmpty(tankType) ? "..." : tankType);
					slots[i].Activate(true, lobbyPlayers[i].photonView.isMine);
				}
				else {
					slots[i].Activate(false, false);
				}
			}
		}

		if (startButton != null) {
			bool canStart = PhotonNetwork.room != null && PhotonNetwork.isMasterClient;
			if (startButton.activeSelf != canStart) {
				startButton.SetActive(canStart);
			}
		}
	}

	private string PlayerName (LobbyPlayer lobbyPlayer) {
		return lobbyPlayer.photonView.owner != null ? lobbyPlayer.photonView.owner.name : string.Empty;
	}

	/// <summary>
	/// The start button's message. Only the master starts: each LobbyPlayer's LoadGame runs on
	/// every client and loads the map on the client that owns it.
	/// </summary>
	public void StartGame () {
		if (PhotonNetwork.room == null || !PhotonNetwork.isMasterClient) {
			return;
		}
		SoundManager.GetSoundManager().Play2DSound("Menu_Confirm", 1, 1, false, false);
		// a started match takes no one else from the lobby list
		PhotonNetwork.room.open = false;
		LobbyPlayer[] lobbyPlayers = (LobbyPlayer[]) FindObjectsOfType(typeof(LobbyPlayer));
		for (int i = 0; i < lobbyPlayers.Length; i++) {
			lobbyPlayers[i].photonView.RPC("LoadGame", PhotonTargets.All, mapName);
		}
	}

	void OnJoinedLobby () {
		JoinOrCreateRoom();
	}

	void OnPhotonJoinRoomFailed () {
		// the room filled up or closed since the list was read
		if (joinWanted && PhotonNetwork.room == null) {
			CreateRoom();
		}
	}

	void OnJoinedRoom () {
		if (joinWanted) {
			BringInLobbyPlayer();
		}
	}

	void OnLeftRoom () {
		slotsShown = null;
	}

	void OnMasterClientSwitched (PhotonPlayer newMasterClient) {
		slotsShown = null;
	}
}
