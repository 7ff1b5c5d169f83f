/*
 * Holds networked per-player state in a Photon room that lasts from the lobby into the match:
 * team, spawn point and timer, kills, deaths, name, tank type, tier and skin. The owning client
 * reads tank type, tier and skin from its Account and streams its fields to the others in
 * OnPhotonSerializeView. RPCs set team, spawn data and timers, count kills and deaths, and tell
 * the owner to load the map. Game and Account are looked up lazily, because they may only exist
 * after a scene loads.
 */
using UnityEngine;

public class LobbyPlayer : Photon.MonoBehaviour {

	public bool joinRed;
	public int spectatorCamera;
	public Vector3 spawnPoint;
	public Quaternion spawnRotation;
	public float spawnTimer, lastSpawnTimer;
	private int selectedSkinId;
	private int kills, deaths;
	private string userName, tankType;
	private int playerId;
	private double lastKillTime;

	private Game game;
	private Account account;
	private bool teamAssigned = false;
	public bool joinedGame = false;
	private int tier = 0;
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		// Writes and reads nine values in one fixed order. Both sides must keep the same order and
		// types, or the casts on receive fail.
		if (stream.isWriting){
			stream.SendNext(kills);
			stream.SendNext(deaths);
			stream.SendNext(joinRed);
			stream.SendNext(userName);
			stream.SendNext(tankType);
			stream.SendNext(teamAssigned);
			stream.SendNext(joinedGame);
			stream.SendNext(tier);
			stream.SendNext(selectedSkinId);
		}
		else{
			kills = (int)stream.ReceiveNext();
			deaths = (int)stream.ReceiveNext();
			joinRed = (bool)stream.ReceiveNext();
			userName = (string)stream.ReceiveNext();
			tankType = (string)stream.ReceiveNext();
			teamAssigned = (bool)stream.ReceiveNext();
			joinedGame = (bool)stream.ReceiveNext();
			tier = (int)stream.ReceiveNext();
			selectedSkinId = (int)stream.ReceiveNext();
		}
	}

	/// <summary>
	/// After a level load, the owner marks itself as joined, but only while its Game reference is
	/// still missing.
	/// </summary>
	void OnLevelWasLoaded(){
		if (photonView.isMine && game == null){
			joinedGame = true;
			game = (Game)FindObjectOfType(typeof(Game));
		}
	}

	void Start () {
		// Non-owned copies start at zero and get tier, skin and tank type only from the stream.
		selectedSkinId = 0;
		tier = 0;
		
		if (photonView.isMine){
			game = (Game)FindObjectOfType(typeof(Game));
			account = (Account)FindObjectOfType(typeof(Account));
			tankType = account.tankType;
			tier = account.GetTankTier();
			selectedSkinId = account.skinId;
		}
		
		playerId = 0;
		
		joinedGame = false;

		userName = photonView.owner.name;

		kills = 0;
		deaths = 0;

		joinRed = false;
		teamAssigned = false;
		
		spectatorCamera = -1;

		spawnPoint = Vector3.zero;
		spawnRotation = Quaternion.identity;

		spawnTimer = 0;
		lastSpawnTimer = 0;
		
		// Keeps this object through Application.LoadLevel so the lobby state reaches the match
		// scene.
		DontDestroyOnLoad(this);
	}

	void OnDestroy(){

	}
	
	void Update () {		
		if (game == null){   
			game = (Game)FindObjectOfType(typeof(Game));	
		}
		
		// The respawn countdown runs only once Game reports gameStart, and it may go below zero.
		if (game != null && game.gameStart)
			spawnTimer -= Time.deltaTime;

		if (photonView.isMine && account == null){
			account = (Account)FindObjectOfType(typeof(Account));
			tankType = account.tankType;
			tier = account.GetTankTier();
			selectedSkinId = account.skinId;
		}
		
		// The owner copies its counters into Account every frame while a Game exists.
		if (photonView.isMine && account != null && game != null){
			account.SetKills(kills);
			account.SetDeaths(deaths);
		}
	}

	[RPC]
	public void SetTeam(bool joinRed){
		this.joinRed = joinRed;
		teamAssigned = true;
	}

	[RPC]
	public void SetSpawnPoint(Vector3 position, Quaternion rotation){
		spawnPoint = position;
		spawnRotation = rotation;
	}

	public Vector3 GetSpawnPoint(){
		return spawnPoint;
	}

	public Quaternion GetSpawnRotation(){
		return spawnRotation;
	}

	public void SetSpectatorCamera(int i){
		spectatorCamera = i;
	}

	public bool GetTeam(){
		return joinRed;
	}
	
	public bool GetTeamAssigned(){
		return teamAssigned;
	}

	public int GetSpectatorCamera(){
		return spectatorCamera;
	}

	[RPC]
	public void SetSpawnTimer(float timer){
		spawnTimer = timer;
		lastSpawnTimer = timer;
	}

	[RPC]
	public void AddKill(string userName, double killTime){
		// Every copy receives this RPC, but only the one whose owner name matches the killer
		// counts it and asks Game to refresh its stats.
		if (userName == photonView.owner.name){
			kills++;

			if (game != null){
				game.UpdateStats();
			}
			
			lastKillTime = killTime;
		}
	}

	[RPC]
	public void AddDeath(string name){
		if (photonView.owner.name == name){
			deaths++;

			if (game != null){
				game.UpdateStats();
			}
		}
	}

	public string GetUserName(){
		return userName;
	}

	public int GetKills(){
		return kills;
	}

	public int GetDeaths(){
		return deaths;
	}

	public float GetSpawnTimer(){
		return spawnTimer;
	}

	public float GetLastSpawnTimer(){
		return lastSpawnTimer;
	}
	
	public string GetTankType(){
		return tankType;
	}
	
	public double GetLastKillTime(){
		return lastKillTime;
	}

	[RPC]
	public void LoadGame(string mapName){
		if (photonView.isMine){
			// Pausing the Photon message queue holds incoming messages while the map loads.
			PhotonNetwork.isMessageQueueRunning = false;
			Application.LoadLevel(mapName);
		}
	}
	
	public void SetPlayerId(int id){
		playerId = id;
	}
	
	public int GetPlayerId(){
		return playerId;
	}
	
	public int GetTier(){
		return tier;
	}
	
	public int GetSkinId(){
		return selectedSkinId;
	}
}
