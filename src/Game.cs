/*
 * Runs a tank match round by round in two modes, team battle and death match, either online
 * through Photon or offline with locally created bot tanks. Awake reads the mode, builds the spawn
 * lists and, offline, creates one BotDummy record per tank. Each frame Update gives a spawn point
 * to every lobby player or dummy whose point is zero and whose timer has run out, then calls
 * SpawnPlayer or SpawnBot, which create the tanks after a 2 s delay. SpectatorUpdate moves the
 * camera and audio listener among living teammates and handles death match spawn reservations,
 * while CaptureUpdate or DeathMatchWin end the round through Win or DMWin, EndRound and, 5 s
 * later, ResetScene. The master client streams round time, start flags and win counts to the other
 * clients in OnPhotonSerializeView.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Game : Bs {
	public bool hq = false;
	public bool capturePointsToWin = false;
	internal bool showKeys = false;
	internal bool localRot = false;
	public float moveToPointCurveScale = 1f;
	public AnimationCurve moveToPointCurve;
	public GameObject fire;
	public Ball bulletObject;
	/// <summary>
	/// Offline only: one record per tank, made in Awake, holding team, model, name, spawn point and
	/// timer. In team battle singlePlayerId restarts at 0 for each team, so SpawnBot and the spawn
	/// code match a dummy to its tank by id and team together.
	/// </summary>
	public List<BotDummy> botDummys = new List<BotDummy>();
	/// <summary>
	/// Online only: the room's LobbyPlayer objects, gathered from the scene in Start and rebuilt by
	/// UpdateLobbyPlayers; a null entry is dropped in SpectatorUpdate.
	/// </summary>
	public List<LobbyPlayer> lobbyPlayers = new List<LobbyPlayer>();
	/// <summary>
	/// Tanks present in the scene; the spectator cameras store an index into this list, so its
	/// order matters while someone is spectating.
	/// </summary>
	public List<Shared> players = new List<Shared>();
	public List<Node> Nodes = new List<Node>();
	public List<CapturePoint> CapturePoints = new List<CapturePoint>();
	/// <summary>
	/// In team battle these are the red and blue team spawns. In death match redSpawns holds spawns
	/// ready for use and blueSpawns holds spawns cooling down, and Update moves spawns between the
	/// two lists.
	/// </summary>
	public List<Spawn> redSpawns = new List<Spawn>();
	public List<Spawn> blueSpawns = new List<Spawn>();
	/// <summary>
	/// The local tank; null while not spawned, which is how Update decides to show the spawn
	/// countdown.
	/// </summary>
	internal Player player = null;
	public Player playerPrefab;
	public BotDummy botDummyPrefab;
	public GameObject mainCamera;
	/// <summary>
	/// Pose of the main camera saved at the end of Awake, so offline spectating can put the camera
	/// back when nobody is watched.
	/// </summary>
	private Vector3 mainCameraPos;
	private Quaternion mainCameraRot;
	public bool spectatorModeOn = true;
	public GameObject cameraObject;
	/// <summary>
	/// Tank count for the match: the room's player count online (refreshed every Update), 12
	/// offline in Awake, and botDummys.Count after a round reset.
	/// </summary>
	public int playersCount;
	/// <summary>
	/// Filled in Awake by dealing playersCount alternately to red and blue.
	/// </summary>
	public int redTeamCount;
	public int blueTeamCount;
	private bool redTeam = false;
	public UILabel winText;
	public UILabel captureText;
	public UILabel capturingText;
	/// <summary>
	/// Fade and display timers of the two capture warning labels, reset in CapturePointWarning when
	/// a warning starts.
	/// </summary>
	private float captureFadeTimer = 0f, captureShownTimer = 0f;
	private float capturingFadeTimer = 0f, capturingShownTimer = 0f;
	private bool captureWarning = false, capturingWarning = false, enemyBaseAttacked = false, ownBaseAttacked = false;
	/// <summary>
	/// Set by EndRound; Win and DMWin return at once while it is set, so a round can end only once.
	/// </summary>
	public bool win = false;
	/// <summary>
	/// Cleared after a capture-based or single-player win so CaptureUpdate stops checking.
	/// </summary>
	public bool winCheck = false;
	public bool playerFound = false;
	internal int errors = 0;
	public bool Mobile = false;
	public bool enableSound = false;
	internal UISlicedSprite crossHairCenter;
	internal UISlicedSprite crossHair;
	internal UISlicedSprite crossHairCircle;
	public AudioClip[] clipMove, clipMoveTrack, clipIdle;
	public AudioClip clipStart, clipDeathFire;
	public AudioClip[] clipShoot;
	public AudioClip clipShoot2;
	public AudioClip[] clipHit, clipHitArmor;
	public RotationState rotationState;
	private float mouseClick = 0f;
	private int roundsPlayed = 0;
	public Texture[] trackTextures = new Texture[4];
	/// <summary>
	/// Seconds since the first tank of the round appeared. Only the master or an offline game
	/// advances it; other clients receive it in OnPhotonSerializeView.
	/// </summary>
	private double timeSinceRoundStart = 0;
	/// <summary>
	/// Remaining round time in seconds, recomputed in Update as 240 minus the elapsed time and
	/// clamped at 0.
	/// </summary>
	public double gameEndTimer = 240;
	/// <summary>
	/// Set when a tank is first created by SpawnPlayer (master) or SpawnBot; the round clock runs
	/// only while it is true.
	/// </summary>
	private bool roundStarted = false;
	/// <summary>
	/// Online, the master sets this once every lobby player reports joinedGame; no spawn points are
	/// handed out before that.
	/// </summary>
	public bool gameStart = false;
	/// <summary>
	/// Gate checked by the delayed lambda in SpawnPlayer before it creates a tank.
	/// </summary>
	public bool spawning = false;
	/// <summary>
	/// Smallest lobby size for the master to begin handing out spawns: 2 in team battle, 1 in death
	/// match, 0 if neither mode was found.
	/// </summary>
	private int minPlayers;
	private bool roundStartSent = false;
	/// <summary>
	/// Swaps two values through a temporary copy.
	/// </summary>
	public void Switch<T>(ref T a, ref T b) {
		T c = b;
		b = a;
		a = c;
	}
	/// <summary>
	/// Flag read through GetStatsUpdate; set whenever the lobby list is rebuilt or a round is
	/// reset, and flipped by UpdateStats.
	/// </summary>
	private bool needToUpdateScores = false;
	/// <summary>
	/// Round wins per team, compared when the clock reaches 0 in team battle. This class only
	/// resets them and syncs them from the master.
	/// </summary>
	public int RedWinCount = 0, BlueWinCount = 0;
	Account playerAccount;
	// Cloud
	public float cloudSpeed = 10f;

	/// <summary>
	/// Finds the Account object on first use and caches it in playerAccount, so later reads skip
	/// the scene search.
	/// </summary>
	public Account account {
        get {
            return playerAccount == null ? playerAccount = (Account)FindObjectOfType (typeof(Account)) : playerAccount;
        }
	}

	/// <summary>
	/// The FPS average is recomputed every 10 frames in Update.
	/// </summary>
	private float fps = 0;
    private int fpsCount = 0;
    private float fpsTime = 0;

	/// <summary>
	/// Registered in Awake as Unity's log callback; it counts only exceptions, and Update logs the
	/// total each frame.
	/// </summary>
	public void LogCallback(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception) {
			errors++;
		}
	}
	
	/// <summary>
	/// After a level load, turns Photon's message queue back on while connected, so queued network
	/// messages are dispatched again.
	/// </summary>
	void OnLevelWasLoaded(){
		if(PhotonNetwork.connected){
			PhotonNetwork.isMessageQueueRunning = true;
		}
	}

	/// <summary>
	/// On resuming from pause, outside single player, calls account.GetMoney.
	/// </summary>
	void OnApplicationPause(bool paused){
		if(paused == false){
			if(!account.GetSinglePlayer()){
				account.GetMoney();
			}
		}
	}

	public bool deathMatch = false;
	public bool teamBattle = false;
	private bool someOneSpawned = false;
    private bool spawnReseted = false;
    private bool firstUpdate = true;
	
	/// <summary>
	/// Death match spawn markers; on the master they are replaced by networked copies in Awake and
	/// looked up again in OnMasterClientSwitched.
	/// </summary>
	private GameObject[] dmSpawns;
	/// <summary>
	/// lobbyPlayerUpdateTimer counts down in Update; when it reaches 0 the lobby list is rebuilt
	/// and the timer is set back to 3 s.
	/// </summary>
	float spawnQueryTimer = 0.5f;
	float lobbyPlayerUpdateTimer = 3f;
	
	/// <summary>
	/// Resets all match state, picks the mode, sizes the teams and builds the spawn lists. It has
	/// three branches: the online master replaces scene spawn markers with networked scene objects,
	/// other online clients destroy their local markers, and an offline game sorts the markers and
	/// creates the bot dummies.
	/// </summary>
	void Awake(){
		playerAccount = (Account)FindObjectOfType (typeof(Account));
		needToUpdateScores = false;
		// Loads the TestScene1 level on top of the current one rather than replacing it.
		Application.LoadLevelAdditive ("TestScene1");
		timeSinceRoundStart = 0;
		RedWinCount = BlueWinCount = 0;
		// 4 * 60 = 240 s round length, the same constant Update counts down from.
		gameEndTimer = 4*60;
		// Each base's capture countdown starts at 40 s.
		capturePoint1 = capturePoint2 = 40;
		showCaptureTimer = redCaptured = blueCaptured = false;
		someOneSpawned = false;
		spawnReseted = false;
		deathMatch = false;
		teamBattle = false;
		firstUpdate = true;
		spawnQueryTimer = 0.5f;
		lobbyPlayerUpdateTimer = 3f;
		// The mode is found among the room's custom property values, not its keys; if both values
		// are present, death match wins.
		if(PhotonNetwork.connected && PhotonNetwork.room.customProperties.ContainsValue("DeathMatch")){
			deathMatch = true;
		}
		else if(PhotonNetwork.connected && PhotonNetwork.room.customProperties.ContainsValue("TeamBattle")){
			teamBattle = true;
		}
		else if(!PhotonNetwork.connected){
			Account acc = (Account)FindObjectOfType(typeof(Account));
			if(acc.gameMode == "DeathMatch"){
				deathMatch = true;
			}
			else if(acc.gameMode == "TeamBattle"){
				teamBattle = true;
			}
		}
		
		spectatorModeOn = true;
        cameraObject = mainCamera;
		// A minimum of 2 players online for team battle, 1 for death match.
		if(teamBattle){
			minPlayers = 2;
		}
		else if(deathMatch){
			minPlayers = 1;
		}
		if(PhotonNetwork.connected){
			PhotonNetwork.isMessageQueueRunning = true;
			// Photon sends and serializes 15 times per second.
			PhotonNetwork.sendRate = 15;
			PhotonNetwork.sendRateOnSerialize = 15;
			playersCount = PhotonNetwork.room.playerCount;
		}
		else{
			// An offline match always has 12 tanks, one of them the local player.
			playersCount = 12;
		}
		
		// Alternate dealing, starting with red: 12 tanks give 6 red and 6 blue, and 5 tanks would
		// give 3 red and 2 blue.
		if(teamBattle){
			for(int i = 0; i < playersCount; i++){
				if(i%2 == 0){
					redTeamCount++;
				}
				else{
					blueTeamCount++;
				}
			}
		}
		captureWarning = capturingWarning = false;
		ownBaseAttacked = enemyBaseAttacked = false;
		captureFadeTimer = captureShownTimer = capturingFadeTimer = capturingShownTimer = 0f;
		capturePointsToWin = false;
		
		playerFound = false;
		roundStarted = false;
		gameStart = false;
		
		spawning = true;

		winCheck = true;

		enableSound = true;
		
		roundStartSent = false;
		roundsPlayed = 0;
		
		// Routes every log message through LogCallback, which counts the exceptions.
		Application.RegisterLogCallback(new Application.LogCallback(LogCallback));
		
		Mobile = base.Mobile;
		winCheck = true;
		redTeam = true;
		
		GameObject[] teamSpawns = GameObject.FindGameObjectsWithTag("spawn");
		dmSpawns = GameObject.FindGameObjectsWithTag("DeathMatchSpawn");
		
		// The master turns each spawn marker into a room scene object through Photon, so the
		// copies appear on every client and belong to the room rather than to this client.
		if(PhotonNetwork.connected && PhotonNetwork.isMasterClient){
			GameObject[] netTeamSpawns = new GameObject[teamSpawns.Length];
			GameObject[] netDmSpawns = new GameObject[dmSpawns.Length];
			if(teamBattle){
				for(int i = 0; i < teamSpawns.Length; i++){
					// The networked prefab copies the team flag from the local marker, and the
					// marker is then destroyed, leaving teamSpawns pointing at the networked
					// copies.
					netTeamSpawns[i] = PhotonNetwork.InstantiateSceneObject("spawn2", teamSpawns[i].transform.position, teamSpawns[i].transform.rotation, 0, null);
					netTeamSpawns[i].GetComponent<Spawn>().red = teamSpawns[i].GetComponent<Spawn>().red;
					Destroy(teamSpawns[i]);
				}
				teamSpawns = netTeamSpawns;
			}
			else if(deathMatch){
				for(int i = 0; i < dmSpawns.Length; i++){
					netDmSpawns[i] = PhotonNetwork.InstantiateSceneObject("DeathMatchSpawn2", dmSpawns[i].transform.position, dmSpawns[i].transform.rotation, 0, null);
					Destroy(dmSpawns[i]);
				}
				dmSpawns = netDmSpawns;
			}
			
			
			// Spawns are sorted into the team lists by their red flag; in death match every spawn
			// starts in redSpawns, the ready list.
			if(teamBattle){
				for(int i = teamSpawns.Length - 1; i >= 0; i--){
					if(teamSpawns[i].GetComponent<Spawn>().red){
						redSpawns.Add(teamSpawns[i].GetComponent<Spawn>());
					}
					else{
						blueSpawns.Add(teamSpawns[i].GetComponent<Spawn>());
					}
				}
			}
			else if(deathMatch){
				for(int i = dmSpawns.Length - 1; i >= 0; i--){
					redSpawns.Add(dmSpawns[i].GetComponent<Spawn>());
				}
			}
			// Spawn markers stay in the scene but are never drawn. The same index covers the
			// networked copy because netTeamSpawns matches teamSpawns in length.
			for(int i = teamSpawns.Length - 1; i >= 0; i--){
				teamSpawns[i].renderer.enabled = false;
				if(teamBattle){
					netTeamSpawns[i].renderer.enabled = false;
				}
			}
			for(int i = dmSpawns.Length - 1; i >= 0; i--){
				dmSpawns[i].renderer.enabled = false;
				if(deathMatch){
					netDmSpawns[i].renderer.enabled = false;
				}
			}
		}
		else if(PhotonNetwork.connected && !PhotonNetwork.isMasterClient){
			for(int i = 0; i < teamSpawns.Length; i++){
				teamSpawns[i].renderer.enabled = false;
				Destroy(teamSpawns[i]);
			}
			for(int i = 0; i < dmSpawns.Length; i++){
				dmSpawns[i].renderer.enabled = false;
				Destroy(dmSpawns[i]);
			}
		}
		else{
			// Pool of bot names. Each pick is set to null so no two bots share a name, and the
			// while loop below redraws when it hits a null. At most 11 of the 20 names are drawn,
			// so a free name is always left.
			string[] names = new string[] {"Luke", "Jake", "John", "Peter", "Poindexter", "Lucas", "Caleb", "Bob", "Homer", "Neil",
										   "Patrick", "Harris", "Ron", "Cleverbot", "NoBrainer", "YourMom", "Germs", "Duke", "Himself", "HerpDerp"};
			// Random.Range with int bounds excludes the top, so this is 0 or 1: 0 puts the player
			// first on red, 1 first on blue.
			int playerOrder = UnityEngine.Random.Range(0, 2);
			String botName = null;
			if(teamBattle){
				for(int i = teamSpawns.Length - 1; i >= 0; i--){
					if(teamSpawns[i].GetComponent<Spawn>().red){
						redSpawns.Add(teamSpawns[i].GetComponent<Spawn>());
					}
					else{
						blueSpawns.Add(teamSpawns[i].GetComponent<Spawn>());
					}
				}
				
				// tankModel cycles 0, 1, 2 over botModelNames, so teammates alternate models.
				int tankModel = 0;
				
				for(int i = 0; i < redTeamCount; i++){
					BotDummy dummy = (BotDummy)Instantiate(botDummyPrefab, Vector3.zero, Quaternion.identity);
					dummy.red = true;
					dummy.singlePlayerId = i;
					// The player's dummy takes the model matching the account's tank name. If no
					// name matches, the account is reset to the first name in botModelNames and
					// tankModel stays 0. The bots after it continue the cycle from the player's
					// model: a player on index 2 is followed by bots on 0, 1, 2.
					if(playerOrder == 0 && i == 0){
						for(int t = 0; t < botModelNames.Length; t++){
							if(account.GetTankName() == botModelNames[t]){
								tankModel = t;
								break;
							}
							else if(t == botModelNames.Length - 1){
								account.SetTankName("T-70");
							}
						}
						dummy.isPlayer = true;
						dummy.name = "Player";
					}
					dummy.modelName = botModelNames[tankModel];
					dummy.teamSet = true;
					dummy.spawning = false;
					if(dummy.isPlayer == false){
						int nameIndex = 0;
						while(botName == null){
							nameIndex = UnityEngine.Random.Range(0, names.Length);
							botName = names[nameIndex];
						}
						dummy.name = botName;
						// Null the chosen name so later draws skip it.
						names[nameIndex] = null;
						botName = null;
					}
					botDummys.Add(dummy);
					tankModel++;
					// Wrap after the third model, so the index never leaves botModelNames.
					if(tankModel > 2){
						tankModel = 0;
					}
				}
				// The blue team restarts the model cycle at 0.
				tankModel = 0;
				for(int i = 0; i < blueTeamCount; i++){
					BotDummy dummy = (BotDummy)Instantiate(botDummyPrefab, Vector3.zero, Quaternion.identity);
					dummy.red = false;
					dummy.singlePlayerId = i;
					if(playerOrder == 1 && i == 0){
						for(int t = 0; t < botModelNames.Length; t++){
							if(account.GetTankName() == botModelNames[t]){
								tankModel = t;
								break;
							}
							else if(t == botModelNames.Length - 1){
								account.SetTankName("T-70");
							}
						}
						dummy.isPlayer = true;
						dummy.name = "Player";
					}
					dummy.modelName = botModelNames[tankModel];
					dummy.teamSet = true;
					dummy.spawning = false;
					if(dummy.isPlayer == false){
						int nameIndex = 0;
						while(botName == null){
							nameIndex = UnityEngine.Random.Range(0, names.Length);
							botName = names[nameIndex];
						}
						dummy.name = botName;
						names[nameIndex] = null;
						botName = null;
					}
					botDummys.Add(dummy);
					tankModel++;
					if(tankModel > 2){
						tankModel = 0;
					}
				}
			}
			else if(deathMatch){
				// In death match every spawn starts in the ready list and every dummy is on red.
				// Dummy 0 is always the player, so the 11 bots get names from the pool.
				for(int i = dmSpawns.Length-1; i >= 0; i--){
					redSpawns.Add(dmSpawns[i].GetComponent<Spawn>());
				}
				int tankModel = 0;
				for(int i = 0; i < playersCount; i++){
					BotDummy dummy = (BotDummy)Instantiate(botDummyPrefab, Vector3.zero, Quaternion.identity);
					dummy.red = true;
					dummy.singlePlayerId = i;
					if(i == 0){
						for(int t = 0; t < botModelNames.Length; t++){
							if(account.GetTankName() == botModelNames[t]){
								tankModel = t;
								break;
							}
							else if(t == botModelNames.Length - 1){
								account.SetTankName("T-70");
							}
						}
						dummy.isPlayer = true;
						dummy.name = "Player";
					}
					dummy.modelName = botModelNames[tankModel];
					dummy.teamSet = true;
					dummy.spawning = false;
					if(dummy.isPlayer == false){
						int nameIndex = 0;
						while(botName == null){
							nameIndex = UnityEngine.Random.Range(0, names.Length);
							botName = names[nameIndex];
						}
						dummy.name = botName;
						names[nameIndex] = null;
						botName = null;
					}
					botDummys.Add(dummy);
					tankModel++;
					if(tankModel > 2){
						tankModel = 0;
					}
				}
			}
			// Markers stay in the scene as spawn anchors but are not drawn.
			for(int i = teamSpawns.Length - 1; i >= 0; i--){
				teamSpawns[i].renderer.enabled = false;
			}
			for(int i = dmSpawns.Length - 1; i >= 0; i--){
				dmSpawns[i].renderer.enabled = false;
			}
		}

		// Online, tanks that already exist when this component wakes are collected into players.
		if(PhotonNetwork.connected){
			Player[] tempPlayers = (Player[])FindObjectsOfType(typeof(Player));
			for(int i = tempPlayers.Length - 1; i >= 0; i--){
				players.Add(tempPlayers[i]);
			}
		}
		
		// Saved after the scene is set up, for SpectatorUpdate to restore the camera.
		mainCameraPos = mainCamera.transform.position;
		mainCameraRot = mainCamera.transform.rotation;
	}
	
	/// <summary>
	/// The master writes five values and every other client reads them back in the same order and
	/// types: double, bool, bool, int, int. Changing one side without the other breaks the stream.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if(stream.isWriting && PhotonNetwork.isMasterClient){
			stream.SendNext(timeSinceRoundStart);
			stream.SendNext(roundStarted);
			stream.SendNext(gameStart);
			stream.SendNext(RedWinCount);
			stream.SendNext(BlueWinCount);
		}
		else{
			timeSinceRoundStart = (double)stream.ReceiveNext();
			roundStarted = (bool)stream.ReceiveNext();
			gameStart = (bool)stream.ReceiveNext();
			RedWinCount = (int)stream.ReceiveNext();
			BlueWinCount = (int)stream.ReceiveNext();
		}
	}
	
	/// <summary>
	/// Takes the crosshair sprites from the HUD and gathers lobby players, capture points and
	/// nodes. Capture points are kept only in team battle and deactivated in death match; nodes are
	/// listed and then deactivated. Music is picked by level name.
	/// </summary>
	void Start () {
		crossHair = _Hud.crossHair;
		crossHairCenter = _Hud.crossHairCenter;
		crossHairCircle = _Hud.crossHairCircle;
		// Collected in reverse scene-search order, as in UpdateLobbyPlayers.
		LobbyPlayer[] sceneLobbyPlayers = (LobbyPlayer[])FindObjectsOfType(typeof(LobbyPlayer));
		for(int i = sceneLobbyPlayers.Length - 1; i >= 0; i--){
			lobbyPlayers.Add(sceneLobbyPlayers[i]);
		}
		// Every capture point also goes into Nodes; only team battle fills CapturePoints, which
		// CaptureUpdate and CaptureToggle index as [0] and [1].
		GameObject[] capturePointObjects = GameObject.FindGameObjectsWithTag("CapturePoint");
		for(int i = capturePointObjects.Length - 1; i >= 0; i--){
			Nodes.Add(capturePointObjects[i].GetComponent<CapturePoint>());
			if(teamBattle){
				CapturePoints.Add(capturePointObjects[i].GetComponent<CapturePoint>());
			}
			else if(deathMatch){
				capturePointObjects[i].SetActive(false);
			}
		}
		GameObject[] nodeObjects = GameObject.FindGameObjectsWithTag("Node");
		for(int i = nodeObjects.Length - 1; i >= 0; i--){
			Nodes.Add(nodeObjects[i].GetComponent<Node>());
			nodeObjects[i].SetActive(false);
		}
		
		winText.enabled = false;
		captureText.enabled = false;
		capturingText.enabled = false;
		
		// Death match has no bases, so both capture labels are made fully transparent.
		if(deathMatch){
			_Hud.redCapturePoint.color = Vector4.zero;
			_Hud.blueCapturePoint.color = Vector4.zero;
		}
		Color counterColor = _Hud.spawnTimeCounter.color;
		counterColor.a = 1f;
		_Hud.spawnTimeCounter.color = counterColor;

		if(Application.loadedLevelName.Contains("TB_HillSide")){
			SoundManager.GetSoundManager().PlayMusic("Ardo - Tank Battle One Loop", 0.2f, 1f);
		}
		else if(Application.loadedLevelName.Contains("TB_DesertSquare")){
			SoundManager.GetSoundManager().PlayMusic("Ardo - Tank Battle Two Loop", 0.2f, 1f);
		}
	}
	
	public string nextTankModel;
	
	/// <summary>
	/// Called every frame from Update. It moves the spectating camera and listener between living
	/// teammates, reserves cooling death match spawns for players who have no free spawn, and frees
	/// reservations whose owners have already been placed.
	/// </summary>
	private void SpectatorUpdate(){
		if(PhotonNetwork.connected && PhotonNetwork.isMasterClient && deathMatch){
			// The master sorts lobby players by spawn timer, largest first, and the loop below
			// walks the list backwards, so the shortest timer is handled first. Offline dummies
			// are sorted smallest first and walked forwards, which gives the same order. The first
			// handled entry claims the first free cooling spawn.
			lobbyPlayers.Sort((x, y) => y.GetSpawnTimer().CompareTo(x.GetSpawnTimer()));
		}
		else if(!PhotonNetwork.connected && deathMatch){
			botDummys.Sort((x, y) => x.spawnTimer.CompareTo(y.spawnTimer));
		}
		
		if(PhotonNetwork.connected){
			// Walked backwards so RemoveAt of a destroyed entry does not skip the next one.
			for(int c = lobbyPlayers.Count - 1; c >= 0; c--){
				if(lobbyPlayers[c] == null){
					lobbyPlayers.RemoveAt(c);
				}
				else{
					if(spectatorModeOn){
						if(lobbyPlayers[c].photonView.isMine && lobbyPlayers[c] != null){
							{
								// Turns off every other enabled camera that has an AudioListener.
								// For a tank camera the listener switched off is the one on the
								// root of its hierarchy; for the main camera it is the one on the
								// camera itself.
								Camera[] cameras = (Camera[])FindObjectsOfType(typeof(Camera));
								for (int i = 0; i < cameras.Length; i++) {
									GameObject obj = cameras[i].gameObject;
									if (obj != cameraObject && obj != null && cameraObject != null && cameras[i].enabled && obj.GetComponent<AudioListener>() != null) {
										if (obj != mainCamera) {
											AudioListener listener = cameras[i].transform.root.GetComponent<AudioListener>();
											if (listener != null) {
												listener.enabled = false;
											}
										}
										else{
											cameras[i].GetComponent<AudioListener>().enabled = false;
										}
										cameras[i].enabled = false;;
									}
								}
							}
							// A new touch counts only outside the left 150 px strip and the top
							// 150 px band (screen y grows upwards); a lost camera object also
							// forces a new pick.
							if(Mobile) {
								if (((Input.touchCount != 0 && Input.touches[0].position.x > 150 && Input.touches[0].position.y < Screen.height-150 && Input.touches[0].phase == TouchPhase.Began) ||
								     cameraObject == null)) {
									// Advances to the next living teammate after the current
									// index; from -1 the search starts at 0. Reaching
									// players.Count resets to -1, the main camera. With 4 tanks,
									// the watched index 1 and a living teammate at 3, a click
									// picks 3, and the next click runs off the end and returns to
									// -1.
									for(int i = lobbyPlayers[c].GetSpectatorCamera() + 1; i <= players.Count; i++){
										if(i >= players.Count){
											lobbyPlayers[c].SetSpectatorCamera(-1);
											break;
										}
										else if(i < 0){
											continue;
										}
										if(players[i] != null && players[i].alive == true && players[i].red == lobbyPlayers[c].GetTeam()){
											lobbyPlayers[c].SetSpectatorCamera(i);
											break;
										}
									}
								}
								// Any out-of-range index, a missing tank or a tank on the other
								// team falls back to the main camera with its listener, turning
								// off whatever camera was active.
								if (lobbyPlayers[c] == null ||	
								    players.Count == 0 || 
								    lobbyPlayers[c].GetSpectatorCamera() >= players.Count ||
								    cameraObject == null ||
								    lobbyPlayers[c].GetSpectatorCamera() < 0 ||
								    (lobbyPlayers[c].GetSpectatorCamera() != -1 && lobbyPlayers[c].GetSpectatorCamera() < players.Count && players[lobbyPlayers[c].GetSpectatorCamera()] == null) ||
								    (lobbyPlayers[c].GetSpectatorCamera() != -1 && lobbyPlayers[c].GetSpectatorCamera() < players.Count && players[lobbyPlayers[c].GetSpectatorCamera()].red != lobbyPlayers[c].GetTeam())) {
									_Game.mainCamera.GetComponent<Camera>().enabled = true;
									_Game.mainCamera.GetComponent<AudioListener>().enabled = true;
									if(cameraObject != mainCamera && cameraObject != null){
										cameraObject.GetComponent<Camera>().enabled = false;
										AudioListener listener = cameraObject.transform.root.GetComponent<AudioListener>();
										if(listener != null){
											listener.enabled = false;
										}
									}
									cameraObject = mainCamera;
								}
								else{
									// Enables the watched tank's own camera and listener and turns
									// off the main camera and the previous one; cameraObject
									// records the active camera for the next frame.
									Player watched = players[lobbyPlayers[c].GetSpectatorCamera()] as Player;
									watched.camera.enabled = true;
									watched.GetComponent<AudioListener>().enabled = true;
									_Game.mainCamera.GetComponent<Camera>().enabled = false;
									_Game.mainCamera.GetComponent<AudioListener>().enabled = false;
									if(cameraObject != null && cameraObject != watched.camera.gameObject){
										cameraObject.GetComponent<Camera>().enabled = false;
										AudioListener listener = cameraObject.transform.root.GetComponent<AudioListener>();
										if(listener != null){
											listener.enabled = false;
										}
									}
									cameraObject = watched.camera.gameObject;
								}
							}//End Mobile
							else {
								// The desktop path is the same as the touch path, with the left
								// mouse button press as the trigger.
								if ((Input.GetMouseButtonDown(0) || cameraObject == null)) {
									for(int i = lobbyPlayers[c].GetSpectatorCamera() + 1; i <= players.Count; i++){
										if(i >= players.Count){
											lobbyPlayers[c].SetSpectatorCamera(-1);
											break;
										}
										else if(i < 0){
											continue;
										}
										if(players[i] != null && players[i].alive == true && players[i].red == lobbyPlayers[c].GetTeam()){
											lobbyPlayers[c].SetSpectatorCamera(i);
											break;
										}
									}
								}
								if (lobbyPlayers[c] == null ||	
								    players.Count == 0 || 
								    lobbyPlayers[c].GetSpectatorCamera() >= players.Count ||
								    cameraObject == null ||
								    lobbyPlayers[c].GetSpectatorCamera() < 0 ||
								    (lobbyPlayers[c].GetSpectatorCamera() != -1 && lobbyPlayers[c].GetSpectatorCamera() < players.Count && players[lobbyPlayers[c].GetSpectatorCamera()] == null) ||
								    (lobbyPlayers[c].GetSpectatorCamera() != -1 && lobbyPlayers[c].GetSpectatorCamera() < players.Count && players[lobbyPlayers[c].GetSpectatorCamera()].red != lobbyPlayers[c].GetTeam())) {
									_Game.mainCamera.GetComponent<Camera>().enabled = true;
									_Game.mainCamera.GetComponent<AudioListener>().enabled = true;
									if(cameraObject != mainCamera && cameraObject != null){
										cameraObject.GetComponent<Camera>().enabled = false;
										AudioListener listener = cameraObject.transform.root.GetComponent<AudioListener>();
										if(listener != null){
											listener.enabled = false;
										}
									}
									cameraObject = mainCamera;
								}
								else{
									Debug.Log("SPECTATE SOMEONE: " + players[lobbyPlayers[c].GetSpectatorCamera()].name);
									Player watched = players[lobbyPlayers[c].GetSpectatorCamera()] as Player;
									watched.camera.enabled = true;
									watched.GetComponent<AudioListener>().enabled = true;
									_Game.mainCamera.GetComponent<Camera>().enabled = false;
									_Game.mainCamera.GetComponent<AudioListener>().enabled = false;
									if(cameraObject != null && cameraObject != watched.camera.gameObject){
										cameraObject.GetComponent<Camera>().enabled = false;
										AudioListener listener = cameraObject.transform.root.GetComponent<AudioListener>();
										if(listener != null){
											listener.enabled = false;
										}
									}
									cameraObject = watched.camera.gameObject;
								}
							}//End Mobile Check
						} // End Spectator Mode On
					}
					
					// The master reserves a spawn for a waiting player (spawn point zero) only
					// when no ready spawn is free. The first unreserved cooling spawn goes to that
					// player's viewID, and the player's spawn timer is raised to the spawn's
					// remaining cooldown, so both run out together. Update then moves the spawn
					// back to the ready list with its reservation kept, and the death match spawn
					// loop picks it for that viewID first.
					if(deathMatch && PhotonNetwork.isMasterClient){
						bool freeSpawnExists = false;
						for(int t = 0; t < redSpawns.Count; t++){
							if(redSpawns[t].spawnerId == -1){
								freeSpawnExists = true;
							}
						}
						if(c < lobbyPlayers.Count && lobbyPlayers[c] != null && lobbyPlayers[c].GetSpawnPoint() == Vector3.zero){
							// The test reads: the ready list is empty, or every ready spawn is
							// already reserved.
							if(!(redSpawns.Count > 0 && freeSpawnExists)){
								bool haveSpawn = false;
								for(int t = 0; t < blueSpawns.Count; t++){
									if(blueSpawns[t].spawnerId == lobbyPlayers[c].photonView.viewID){
										haveSpawn = true;
										break;
									}
								}
								if(!haveSpawn){
									for(int t = 0; t < blueSpawns.Count; t++){
										if(blueSpawns[t].spawnerId == -1){
											blueSpawns[t].spawnerId = lobbyPlayers[c].photonView.viewID;
											if(lobbyPlayers[c].GetSpawnTimer() < blueSpawns[t].SpawnResetTimer){
												lobbyPlayers[c].photonView.RPC("SetSpawnTimer", PhotonTargets.All, blueSpawns[t].SpawnResetTimer);
											}
											break;
										}
									}
								}
							}
						}
					}
				}
			}
			
		}// End has photon
		else{
			// Offline, every other enabled camera with a listener is turned off, leaving the one
			// in cameraObject.
			if(spectatorModeOn){
				Camera[] cameras = (Camera[])FindObjectsOfType(typeof(Camera));
				for (int i = 0; i < cameras.Length; i++) {
					GameObject obj = cameras[i].gameObject;
					if (obj != cameraObject && obj != null && cameraObject != null && cameras[i].enabled && obj.GetComponent<AudioListener>() != null) {
						cameras[i].GetComponent<AudioListener>().enabled = false;
						cameras[i].enabled = false;;
					}
				}
			}
			if(spectatorModeOn){
				// Offline, only the player's dummy drives spectating, and the one main camera is
				// moved instead of switching between tank cameras.
				for(int c = 0; c < botDummys.Count; c++){
					if(botDummys[c].isPlayer){
						if(Mobile) {
							if (((Input.touchCount != 0 && Input.touches[0].position.x > 150 && Input.touches[0].position.y < Screen.height-150 && Input.touches[0].phase == TouchPhase.Began) ||
							     cameraObject == null)) {
								for(int i = botDummys[c].spectatorCamera + 1; i <= players.Count; i++){
									if(i >= players.Count){
										botDummys[c].spectatorCamera = -1;
										break;
									}
									else if(i < 0){
										continue;
									}
									if(players[i] != null && players[i].alive == true && players[i].red == botDummys[c].red){
										botDummys[c].spectatorCamera = i;
										break;
									}
								}
							}
							if (botDummys[c] == null ||	
							    players.Count == 0 || 
							    botDummys[c].spectatorCamera >= players.Count ||
							    botDummys[c].spectatorCamera < 0 ||
							    players[botDummys[c].spectatorCamera] == null ||
							    players[botDummys[c].spectatorCamera].red != botDummys[c].red) {
								// Nobody valid to watch: restore the saved main camera pose and
								// leave only the main camera's listener enabled.
								mainCamera.transform.position = mainCameraPos;
								mainCamera.transform.rotation = mainCameraRot;
								_Game.mainCamera.GetComponent<Camera>().enabled = true;
								_Game.mainCamera.GetComponent<AudioListener>().enabled = true;
								AudioListener[] listeners = (AudioListener[])FindObjectsOfType(typeof(AudioListener));
								for(int d = 0; d < listeners.Length; d++){
									if(listeners[d] != mainCamera.GetComponent<AudioListener>()){
										listeners[d].enabled = false;
									}
								}
								cameraObject = mainCamera;
							}else{
								_Game.mainCamera.GetComponent<AudioListener>().enabled = false;
								Bot watched = players[botDummys[c].spectatorCamera] as Bot;
								watched.GetComponent<AudioListener>().enabled = true;
								AudioListener[] listeners = (AudioListener[])FindObjectsOfType(typeof(AudioListener));
								for(int d = 0; d < listeners.Length; d++){
									if(listeners[d] != watched.GetComponent<AudioListener>()){
										listeners[d].enabled = false;
									}
								}
								// Places the camera 11.25 units behind and 1.875 above the watched
								// turret, looking at a point 10 units ahead of it. A turret at the
								// origin facing +z gives a camera at (0, 1.875, -11.25) looking at
								// (0, 0, 10).
								mainCamera.transform.position = watched.turret.position - watched.turret.forward * 11.25f + Vector3.up * 1.875f;
								mainCamera.transform.LookAt(watched.turret.position + watched.turret.forward * 10);
								cameraObject = mainCamera;
							}
						} // End Mobile
						else {
							if ((Input.GetMouseButtonDown(0) || cameraObject == null)) {
								for(int i = botDummys[c].spectatorCamera + 1; i <= players.Count; i++){
									if(i >= players.Count){
										botDummys[c].spectatorCamera = -1;
										break;
									}
									else if(i < 0){
										continue;
									}
									if(players[i] != null && players[i].alive == true && players[i].red == botDummys[c].red){
										botDummys[c].spectatorCamera = i;
										break;
									}
								}
							}
							if (botDummys[c] == null ||	
							    players.Count == 0 || 
							    botDummys[c].spectatorCamera >= players.Count ||
							    botDummys[c].spectatorCamera < 0 ||
							    players[botDummys[c].spectatorCamera] == null ||
							    players[botDummys[c].spectatorCamera].red != botDummys[c].red) {
								mainCamera.transform.position = mainCameraPos;
								mainCamera.transform.rotation = mainCameraRot;
								_Game.mainCamera.GetComponent<Camera>().enabled = true;
								_Game.mainCamera.GetComponent<AudioListener>().enabled = true;
								AudioListener[] listeners = (AudioListener[])FindObjectsOfType(typeof(AudioListener));
								for(int d = 0; d < listeners.Length; d++){
									if(listeners[d] != mainCamera.GetComponent<AudioListener>()){
										listeners[d].enabled = false;
									}
								}
								cameraObject = mainCamera;
							}else{
								_Game.mainCamera.GetComponent<AudioListener>().enabled = false;
								Bot watched = players[botDummys[c].spectatorCamera] as Bot;
								watched.GetComponent<AudioListener>().enabled = true;
								AudioListener[] listeners = (AudioListener[])FindObjectsOfType(typeof(AudioListener));
								for(int d = 0; d < listeners.Length; d++){
									if(listeners[d] != watched.GetComponent<AudioListener>()){
										listeners[d].enabled = false;
									}
								}
								mainCamera.transform.position = watched.turret.position - watched.turret.forward * 11.25f + Vector3.up * 1.875f;
								mainCamera.transform.LookAt(watched.turret.position + watched.turret.forward * 10);
								cameraObject = mainCamera;
							}
						}
					}
					// The offline counterpart of the master's reservation step, keyed by
					// singlePlayerId and setting the dummy's timer directly.
					if(deathMatch){
						bool freeSpawnExists = false;
						for(int t = 0; t < redSpawns.Count; t++){
							if(redSpawns[t].spawnerId == -1){
								freeSpawnExists = true;
							}
						}
						if(c < botDummys.Count && botDummys[c] != null && botDummys[c].spawnPoint == Vector3.zero){
							if(!(redSpawns.Count > 0 && freeSpawnExists)){
								bool haveSpawn = false;
								for(int t = 0; t < blueSpawns.Count; t++){
									if(blueSpawns[t].spawnerId == botDummys[c].singlePlayerId){
										haveSpawn = true;
										break;
									}
								}
								if(!haveSpawn){
									for(int t = 0; t < blueSpawns.Count; t++){
										if(blueSpawns[t].spawnerId == -1){
											blueSpawns[t].spawnerId = botDummys[c].singlePlayerId;
											if(botDummys[c].spawnTimer < blueSpawns[t].SpawnResetTimer){
												botDummys[c].spawnTimer = blueSpawns[t].SpawnResetTimer;
											}
											break;
										}
									}
								}
							}
						}
					}
				}
			} // End Spectator Mode on
		} //End Spectator
		
		// With spectating off, the active camera and its listener are switched off.
		if(!spectatorModeOn){
			if(cameraObject != null && cameraObject.GetComponent<Camera>() != null){
				cameraObject.GetComponent<Camera>().enabled = false;
				AudioListener listener = cameraObject.GetComponent<AudioListener>();
				if(listener != null){
					listener.enabled = false;
				}
			}
		}
		
		// A reservation is kept only while its owner still has no spawn point. Once the owner has
		// been placed, or is no longer in the list, the spawn's spawnerId goes back to -1 in both
		// lists.
		if(deathMatch && PhotonNetwork.isMasterClient){
			for(int i = 0; i < blueSpawns.Count; i++){
				bool keepClaim = false;
				for(int b = 0; b < lobbyPlayers.Count; b++){
					if(blueSpawns[i].spawnerId == lobbyPlayers[b].photonView.viewID){
						if(lobbyPlayers[b].GetSpawnPoint() == Vector3.zero){
							keepClaim = true;
							break;		
						}
					}
				}
				if(keepClaim == false){
					blueSpawns[i].spawnerId = -1;
				}
			}
			for(int i = 0; i < redSpawns.Count; i++){
				bool keepClaim = false;
				for(int b = 0; b < lobbyPlayers.Count; b++){
					if(redSpawns[i].spawnerId == lobbyPlayers[b].photonView.viewID){
						if(lobbyPlayers[b].GetSpawnPoint() == Vector3.zero){
							keepClaim = true;
							break;		
						}
					}
				}
				if(keepClaim == false){
					redSpawns[i].spawnerId = -1;
				}
			}
		}
		else if(deathMatch && !PhotonNetwork.connected){
			// The offline release works the same way, matching on the dummies' singlePlayerId.
			for(int i = 0; i < blueSpawns.Count; i++){
				bool keepClaim = false;
				for(int b = 0; b < botDummys.Count; b++){
					if(blueSpawns[i].spawnerId == botDummys[b].singlePlayerId){
						if(botDummys[b].spawnPoint == Vector3.zero){
							keepClaim = true;
							break;		
						}
					}
				}
				if(keepClaim == false){
					blueSpawns[i].spawnerId = -1;
				}
			}
			for(int i = 0; i < redSpawns.Count; i++){
				bool keepClaim = false;
				for(int b = 0; b < botDummys.Count; b++){
					if(redSpawns[i].spawnerId == botDummys[b].singlePlayerId){
						if(botDummys[b].spawnPoint == Vector3.zero){
							keepClaim = true;
							break;		
						}
					}
				}
				if(keepClaim == false){
					redSpawns[i].spawnerId = -1;
				}
			}
		}
		
		// The spectate buttons follow the mode unless the menu is open.
		if(!_Hud.GetMenuSystemActive()){
			_Hud.SetSpectateButtons(spectatorModeOn);
		}
	}

	/// <summary>
	/// Capture countdowns in seconds: capturePoint1 is red's base, capturePoint2 is blue's,
	/// whichever of CapturePoints holds them.
	/// </summary>
	public float capturePoint1 = 40, capturePoint2 = 40;
	/// <summary>
	/// Positions of the red and blue base in CapturePoints, set in CaptureUpdate from
	/// CapturePoints[0].red.
	/// </summary>
	public int redPointIndex = 0, bluePointIndex = 0;
	public bool showCaptureTimer = false;
	public bool redCaptured = false, blueCaptured = false;

	/// <summary>
	/// m_red is the team whose base is involved. A capture starting on the local player's base
	/// raises captureWarning, and one on the enemy base raises capturingWarning, each resetting its
	/// fade timers only when the flag was off. A false captured clears the flag, and CaptureUpdate
	/// then lets the text fade out.
	/// </summary>
	[RPC]
	public void CapturePointWarning(bool m_red, bool captured){
		if(player != null){
			if(captured && player.red == m_red && captureWarning == false){
				captureFadeTimer = captureShownTimer = 0f;
				captureWarning = true;
			}
			else if(captured && player.red != m_red && capturingWarning == false){
				capturingFadeTimer = capturingShownTimer = 0f;
				capturingWarning = true;
			}
			else if(!captured && player.red == m_red){
				captureWarning = false;
			}
			else if(!captured && player.red != m_red){
				capturingWarning = false;
			}
		}
	}

	/// <summary>
	/// Sets or clears the captured flag of m_red's base and shows the capture timer while either
	/// base is captured. The given time becomes the health of CapturePoints[0] when its red flag
	/// equals m_red, and of CapturePoints[1] otherwise.
	/// </summary>
	[RPC]
	public void CaptureToggle(bool m_red, bool enable, float time){
		if(enable == true && m_red == true){
			redCaptured = true;
		}
		else if(enable == false && m_red == true){
			redCaptured = false;
		}
		else if(enable == true && m_red == false){
			blueCaptured = true;
		}
		else if(enable == false && m_red == false){
			blueCaptured = false;
		}
		if(redCaptured == true || blueCaptured == true){
			showCaptureTimer = true;
		}
		else{
			showCaptureTimer = false;
		}
		if(m_red == CapturePoints[0].red){
			CapturePoints[0].health = time;
		}
		else {
			CapturePoints[1].health = time;
		}
	}

	/// <summary>
	/// Each frame in team battle: counts down each captured base, places and fades the HUD labels,
	/// and then checks the three ways a round ends.
	/// </summary>
	private void CaptureUpdate(){
		//Entered showCaptureTimer
		if(showCaptureTimer == true){
			// Maps red and blue to list positions by CapturePoints[0].red and copies both healths
			// into the countdowns.
			if(CapturePoints[0].red == true){
				capturePoint1 = CapturePoints[0].health;
				capturePoint2 = CapturePoints[1].health;
				redPointIndex = 0;
				bluePointIndex = 1;
			}
			else{
				capturePoint1 = CapturePoints[1].health;
				capturePoint2 = CapturePoints[0].health;
				redPointIndex = 1;
				bluePointIndex = 0;
			}
			if(redCaptured == true){
				Color tempColor = _Hud.redCapturePoint.color;
				tempColor.a = 1f;
				_Hud.redCapturePoint.color = tempColor;
				// The label shows whole seconds truncated by the int cast: 12.7 s left reads 12.
				_Hud.redCapturePoint.text = "Base captured in [b22222]" + ((int)capturePoint1).ToString() + "[-] seconds";
				if(_Hud.blueCapturePoint.color.a > 0){
					// With the blue label visible, the red label goes up to twice its own height,
					// or three times if the spawn counter is also shown, so the labels stack
					// instead of overlapping.
					if(_Hud.blueCapturePoint.transform.localPosition.y >= _Hud.blueCapturePoint.transform.localScale.y * 2 - 0.1f || 
					   _Hud.blueCapturePoint.transform.localPosition.y <= _Hud.blueCapturePoint.transform.localScale.y * 2 + 0.1f){
						if(_Hud.spawnTimeCounter.color.a > 0){
							_Hud.redCapturePoint.transform.localPosition = new Vector3(0, _Hud.redCapturePoint.transform.localScale.y * 3, _Hud.redCapturePoint.transform.localPosition.z);
						}
						else{
							_Hud.redCapturePoint.transform.localPosition = new Vector3(0, _Hud.redCapturePoint.transform.localScale.y * 2, _Hud.redCapturePoint.transform.localPosition.z);
						}
					}
				}
				else if(_Hud.blueCapturePoint.color.a > 0 || _Hud.spawnTimeCounter.color.a > 0){
					if(_Hud.blueCapturePoint.transform.localPosition.y >= _Hud.blueCapturePoint.transform.localScale.y - 0.1f || 
					   _Hud.spawnTimeCounter.transform.localPosition.y >= _Hud.spawnTimeCounter.transform.localScale.y - 0.1f || 
					   _Hud.blueCapturePoint.transform.localPosition.y <= _Hud.blueCapturePoint.transform.localScale.y + 0.1f || 
					   _Hud.spawnTimeCounter.transform.localPosition.y <= _Hud.spawnTimeCounter.transform.localScale.y + 0.1f){
						_Hud.redCapturePoint.transform.localPosition = new Vector3(0, _Hud.redCapturePoint.transform.localScale.y * 2, _Hud.redCapturePoint.transform.localPosition.z);
					}
					else{
						_Hud.redCapturePoint.transform.localPosition = new Vector3(0, _Hud.redCapturePoint.transform.localScale.y, _Hud.redCapturePoint.transform.localPosition.z);
					}
				}
				else{
					_Hud.redCapturePoint.transform.localPosition = new Vector3(0, _Hud.redCapturePoint.transform.localScale.y, _Hud.redCapturePoint.transform.localPosition.z);
				}
				// The countdown runs only while enemies and no allies are in the base area, so a
				// contested or empty base pauses. The value is written back to the point's health:
				// 40 s at 60 frames per second loses about 0.0167 s each frame.
				if(CapturePoints[redPointIndex].enemiesInArea && !CapturePoints[redPointIndex].alliesInArea){
					capturePoint1 -= Time.deltaTime;
					CapturePoints[redPointIndex].health = capturePoint1;
				}
			}
			if(blueCaptured == true){
				Color tempColor = _Hud.blueCapturePoint.color;
				tempColor.a = 1f;
				_Hud.blueCapturePoint.color = tempColor;
				_Hud.blueCapturePoint.text = "Base captured in [4682b4]" + ((int)capturePoint2).ToString() + "[-] seconds";
				if(_Hud.redCapturePoint.color.a > 0){
					if(_Hud.redCapturePoint.transform.localPosition.y >= _Hud.redCapturePoint.transform.localScale.y * 2 - 0.1f || 
					   _Hud.redCapturePoint.transform.localPosition.y <= _Hud.redCapturePoint.transform.localScale.y * 2 + 0.1f){
						if(_Hud.spawnTimeCounter.color.a > 0){
							_Hud.blueCapturePoint.transform.localPosition = new Vector3(0, _Hud.blueCapturePoint.transform.localScale.y * 3, _Hud.blueCapturePoint.transform.localPosition.z);
						}
						else{
							_Hud.blueCapturePoint.transform.localPosition = new Vector3(0, _Hud.blueCapturePoint.transform.localScale.y * 2, _Hud.blueCapturePoint.transform.localPosition.z);
						}
					}
				}
				else if(_Hud.redCapturePoint.color.a > 0 || _Hud.spawnTimeCounter.color.a > 0){
					if(_Hud.redCapturePoint.transform.localPosition.y >= _Hud.redCapturePoint.transform.localScale.y - 0.1f || 
					   _Hud.spawnTimeCounter.transform.localPosition.y >= _Hud.spawnTimeCounter.transform.localScale.y - 0.1f || 
					   _Hud.redCapturePoint.transform.localPosition.y <= _Hud.redCapturePoint.transform.localScale.y + 0.1f || 
					   _Hud.spawnTimeCounter.transform.localPosition.y <= _Hud.spawnTimeCounter.transform.localScale.y + 0.1f){
						_Hud.blueCapturePoint.transform.localPosition = new Vector3(0, _Hud.blueCapturePoint.transform.localScale.y * 2, _Hud.blueCapturePoint.transform.localPosition.z);
					}
					else{
						_Hud.blueCapturePoint.transform.localPosition = new Vector3(0, _Hud.blueCapturePoint.transform.localScale.y, _Hud.blueCapturePoint.transform.localPosition.z);
					}
				}
				else{
					_Hud.blueCapturePoint.transform.localPosition = new Vector3(0, _Hud.blueCapturePoint.transform.localScale.y, _Hud.blueCapturePoint.transform.localPosition.z);
				}
				if(CapturePoints[bluePointIndex].enemiesInArea && !CapturePoints[bluePointIndex].alliesInArea){
					capturePoint2 -= Time.deltaTime;
					CapturePoints[bluePointIndex].health = capturePoint2;
				}
			}
		}
		// An inactive capture hides its label with alpha 0, and that alpha is what the other
		// label's stacking test reads.
		if(redCaptured == false){
			Color tempColor = _Hud.redCapturePoint.color;
			tempColor.a = 0f;
			_Hud.redCapturePoint.color = tempColor;
		}
		if(blueCaptured == false){
			Color tempColor = _Hud.blueCapturePoint.color;
			tempColor.a = 0f;
			_Hud.blueCapturePoint.color = tempColor;
		}
		
		//Check if player is in game
		if(player != null){
			// A warning latches the attacked flag, which stays on until its text has faded out
			// with the warning cleared.
			if(win == false){
				if(captureWarning == true){
					ownBaseAttacked = true;
				}
			}
			if(win == false){
				if(capturingWarning == true){
					enemyBaseAttacked = true;
				}
			}

			//Enemy capture point is being attacked
			if(enemyBaseAttacked == true)
			{
				// The text is written at full alpha each frame, then after 2 s shown it fades
				// linearly over 3 s: alpha = (3 - fadeTimer) / 3, so 1.5 s into the fade gives
				// 0.5.
				capturingText.enabled = true;
				if(player.red == true){
					capturingText.text = "Capturing [4682b4]Blue[-] Base";
				}
				else{
					capturingText.text = "Capturing [b22222]Red[-] Base";
				}
				capturingText.color = new Vector4(capturingText.color.r, capturingText.color.g, capturingText.color.b, 1);
				// The text is hidden and the latch cleared only when alpha has reached 0 and
				// CapturePointWarning has cleared the warning.
				if(capturingShownTimer > 2){
					float alpha = ((3 - capturingFadeTimer) / 3);
					if(alpha <= 0){
						alpha = 0;
					}
					capturingText.color = new Vector4(capturingText.color.r, capturingText.color.g, capturingText.color.b, (alpha));
					capturingFadeTimer += Time.deltaTime;
					if(alpha <= 0 && capturingWarning == false){
						enemyBaseAttacked = false;
						capturingText.enabled = false;
						capturingText.color = new Vector4(capturingText.color.r, capturingText.color.g, capturingText.color.b, 1);
					}
				}
				capturingShownTimer += Time.deltaTime;
			}
			//Own capture point is being attacked
			if(ownBaseAttacked == true)
			{
				captureText.enabled = true;
				if(player.red == true){
					captureText.text = "[b22222]Your Base Is Being Captured[-]";
				}
				else{
					captureText.text = "[4682b4]Your Base Is Being Captured[-]";
				}
				captureText.color = new Vector4(captureText.color.r, captureText.color.g, captureText.color.b, 1);
				if(captureShownTimer > 2){
					float alpha = ((3 - captureFadeTimer) / 3);
					if(alpha <= 0){
						alpha = 0;
					}
					captureText.color = new Vector4(captureText.color.r, captureText.color.g, captureText.color.b, (alpha));
					captureFadeTimer += Time.deltaTime;
					if(alpha <= 0 && captureWarning == false){
						ownBaseAttacked = false;
						captureText.enabled = false;
						captureText.color = new Vector4(captureText.color.r, captureText.color.g, captureText.color.b, 1);
					}
				}
				captureShownTimer += Time.deltaTime;
			}
		}
		//Win condition
		if(win == false && winCheck == true && timeSinceRoundStart >= 10 && ((players.Count >= 1 && PhotonNetwork.isMasterClient) || !PhotonNetwork.connected)){
			// Checked only 10 s into the round, on the master with at least one tank or offline. A
			// single-tank match goes to the local player's team; Win sets win, which stops further
			// checks.
			if(playersCount == 1){
				if(_Game.player.red == true){
					if(PhotonNetwork.connected){
						photonView.RPC("Win", PhotonTargets.All, 1);
					}
					else{
						Win(1);
					}
					winCheck = false;
				}
				else{
					if(PhotonNetwork.connected){
						photonView.RPC("Win", PhotonTargets.All, 0);
					}
					else{
						Win(0);
					}
					winCheck = false;
				}
			}
			else if(playersCount > 1 && gameEndTimer <= 0){
				// When time runs out, more round wins takes the match: 1 for red, 0 for blue, 2
				// for a draw. The call goes by RPC online and locally offline.
				if(PhotonNetwork.connected){
					if(RedWinCount > BlueWinCount){
						photonView.RPC("Win", PhotonTargets.All, 1);
					}
					else if(BlueWinCount > RedWinCount){
						photonView.RPC("Win", PhotonTargets.All, 0);
					}
					else if(BlueWinCount == RedWinCount){
						photonView.RPC("Win", PhotonTargets.All, 2);
					}
				}
				else{
					if(RedWinCount > BlueWinCount){
						Win(1);
					}
					else if(BlueWinCount > RedWinCount){
						Win(0);
					}
					else if(BlueWinCount == RedWinCount){
						Win(2);
					}
				}
			}
			// When both capture points report the same red flag, that team has both bases and wins
			// the round.
			if(CapturePoints[0].red == CapturePoints[1].red){
				if(CapturePoints[0].red){
					if(PhotonNetwork.connected){
						photonView.RPC("Win", PhotonTargets.All, 1);
					}
					else{
						Win(1);
					}
					winCheck = false;
				}
				else{
					if(PhotonNetwork.connected){
						photonView.RPC("Win", PhotonTargets.All, 0);
					}
					else{
						Win(0);
					}
					winCheck = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Deathmatch ends when time runs out, or online when only one player is left after 10 s. The
	/// winner has the most kills, then the fewest deaths, then the latest last kill (a kill time is
	/// the clock's remaining gameEndTimer, so the smallest). With no kills at all, index 0 wins
	/// unless a later entry has fewer deaths.
	/// </summary>
	private void DeathMatchWin(){
		if((gameEndTimer <= 0 && !win)
			|| (PhotonNetwork.connected && timeSinceRoundStart > 10 && !win && PhotonNetwork.room.playerCount == 1)){
			// The master picks the winner from lobbyPlayers and broadcasts the owner's name;
			// otherwise the bot dummies are ranked the same way.
			if(PhotonNetwork.connected && PhotonNetwork.isMasterClient){
				int index = 0;
				int currentMaxKills = 0;
				int currentMaxDeaths = lobbyPlayers[0].GetDeaths();
				
				// currentMaxDeaths starts at index 0's deaths, so a zero-kill player with fewer
				// deaths replaces index 0.
				for(int i = lobbyPlayers.Count - 1; i >= 0; i--){
					// Example: A with 3 kills, 2 deaths and last kill at 50, and B with 3 kills, 2
					// deaths and last kill at 30. B wins, because 30 < 50 means less time was left
					// when B scored. With all three equal, the entry reached first, the later
					// index, is kept.
					if(lobbyPlayers[i].GetKills() > currentMaxKills){
						currentMaxKills = lobbyPlayers[i].GetKills();
						currentMaxDeaths = lobbyPlayers[i].GetDeaths();
						index = i;
					}
					else if(lobbyPlayers[i].GetKills() == currentMaxKills){
						if(lobbyPlayers[i].GetDeaths() < currentMaxDeaths){
							currentMaxKills = lobbyPlayers[i].GetKills();
							currentMaxDeaths = lobbyPlayers[i].GetDeaths();
							index = i;
						}
						else if(lobbyPlayers[i].GetDeaths() == currentMaxDeaths){
							if(lobbyPlayers[i].GetLastKillTime() < lobbyPlayers[index].GetLastKillTime()){
								currentMaxKills = lobbyPlayers[i].GetKills();
								currentMaxDeaths = lobbyPlayers[i].GetDeaths();
								index = i;
							}
						}
					}
				}
				
				photonView.RPC("DMWin", PhotonTargets.All, lobbyPlayers[index].photonView.owner.name);
			}
			else{
				int index = 0;
				int currentMaxKills = 0;
				int currentMaxDeaths = botDummys[0].GetDeaths();
				
				for(int i = botDummys.Count - 1; i >= 0; i--){
					if(botDummys[i].GetKills() > currentMaxKills){
						currentMaxKills = botDummys[i].GetKills();
						currentMaxDeaths = botDummys[i].GetDeaths();
						index = i;
					}
					else if(botDummys[i].GetKills() == currentMaxKills){
						if(botDummys[i].GetDeaths() < currentMaxDeaths){
							currentMaxKills = botDummys[i].GetKills();
							currentMaxDeaths = botDummys[i].GetDeaths();
							index = i;
						}
						else if(botDummys[i].GetDeaths() == currentMaxDeaths){
							if(botDummys[i].GetLastKillTime() < botDummys[index].GetLastKillTime()){
								currentMaxKills = botDummys[i].GetKills();
								currentMaxDeaths = botDummys[i].GetDeaths();
								index = i;
							}
						}
					}
				}
				
				DMWin(botDummys[index].name);
			}
		}
	}

	/// <summary>
	/// Ends a team round: 1 red wins, 0 blue, 2 draw.
	/// </summary>
	[RPC]
	public void Win(int team){
		// Team battle can send Win to all clients and also call it locally, so only the first call
		// counts.
		if(win){
			return;
		}
		if(team == 1){
			winText.text = "[b22222]Red[-] Team Wins";
		}
		else if(team == 0){
			winText.text = "[4682b4]Blue[-] Team Wins";
		}
		else{
			winText.text = "Draw";
		}
		EndRound();
	}

	/// <summary>
	/// Ends a death match round, won by the tank of that name.
	/// </summary>
	[RPC]
	public void DMWin(string winner){
		if(win){
			return;
		}
		winText.text = "[F5CD49]" + winner + "[-] Wins";
		EndRound();
	}

	/// <summary>
	/// Shows the result for 5 s and counts the round, then ResetScene starts the next round or,
	/// at the end of the match, goes back to the menu, which then opens the rewards screen.
	/// </summary>
	private void EndRound(){
		win = true;
		winText.enabled = true;
		roundsPlayed++;
		// The match ends after one death match round or after five team rounds. The account flags
		// are set now, before ResetScene loads scene 0.
		if((deathMatch || roundsPlayed >= 5) && account != null){
			account.comingFromGame = true;
			account.rewardScreen = true;
		}
		StartCoroutine(AddMethod(5f, () => {
			// Every tank's record is freed so that every tank spawns again next round: the bots'
			// offline, the lobby players' online.
			for(int i = 0; i < botDummys.Count; i++){
				botDummys[i].spawning = false;
				botDummys[i].spawnPoint = Vector3.zero;
				botDummys[i].spectatorCamera = -1;
			}
			for(int i = 0; i < lobbyPlayers.Count; i++){
				lobbyPlayers[i].SetSpawnPoint(Vector3.zero, Quaternion.identity);
			}
			ResetScene();
		}));
	}
	
	/// <summary>
	/// Runs on every client when the master changes; only the new master rebuilds, since only the
	/// master hands out spawns.
	/// </summary>
	void OnMasterClientSwitched(PhotonPlayer newMasterClient){
		if(PhotonNetwork.isMasterClient && deathMatch){
			dmSpawns = GameObject.FindGameObjectsWithTag("DeathMatchSpawn");
			redSpawns.Clear();
			blueSpawns.Clear();
			
			for(int i = 0; i < dmSpawns.Length; i++){
				if(dmSpawns[i].GetComponent<Spawn>().SpawnResetTimer <= 0){
					redSpawns.Add(dmSpawns[i].GetComponent<Spawn>());
				}
				else{
					blueSpawns.Add(dmSpawns[i].GetComponent<Spawn>());
				}
			}
			// A new master cannot trust the old lists, so they are rebuilt from the scene. Spawns
			// with no cooldown left are available (redSpawns), and the rest count as cooling
			// (blueSpawns), as Update and the spawn code treat the two lists.
			lobbyPlayers.Sort((x, y) => y.GetSpawnTimer().CompareTo(x.GetSpawnTimer()));
            blueSpawns.Sort((x, y) => x.SpawnResetTimer.CompareTo(y.SpawnResetTimer));
		}
		else if(PhotonNetwork.isMasterClient && teamBattle){
			// In team battle the lists are rebuilt from the markers' red flags, as in ResetScene.
			GameObject[] teamSpawns = GameObject.FindGameObjectsWithTag("spawn");
			redSpawns.Clear();
			blueSpawns.Clear();
			for(int i = 0; i < teamSpawns.Length; i++){
				if(!teamSpawns[i].GetComponent<Spawn>().red){
					blueSpawns.Add(teamSpawns[i].GetComponent<Spawn>());
				}
				else{
					redSpawns.Add(teamSpawns[i].GetComponent<Spawn>());
				}
			}
		}
	}
	
	/// <summary>
	/// After joining, the lobby list is rebuilt and the scoreboard flag set.
	/// </summary>
	void OnJoinedRoom(){
		UpdateLobbyPlayers();
		needToUpdateScores = true;
	}
	
	/// <summary>
	/// Rebuilds lobbyPlayers from the scene. In team battle players with a team come first, since
	/// true sorts above false in this descending comparison.
	/// </summary>
	private void UpdateLobbyPlayers() {
		lobbyPlayers.Clear();
		LobbyPlayer[] sceneLobbyPlayers = (LobbyPlayer[])FindObjectsOfType(typeof(LobbyPlayer));
		for(int i = sceneLobbyPlayers.Length - 1; i >= 0; i--){
			lobbyPlayers.Add(sceneLobbyPlayers[i]);
		}
		if(teamBattle){
			lobbyPlayers.Sort((x,y)=> y.GetTeamAssigned().CompareTo(x.GetTeamAssigned()));
		}
	}
	
	void OnConnectionFail(DisconnectCause cause){
	}
	
	/// <summary>
	/// Leaving the room returns to scene 0.
	/// </summary>
	void OnLeftRoom(){
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Each frame: starts the game once everyone has joined, runs the clock, recycles spawns, shows
	/// the spawn countdown, runs spectating and the mode's end check, hands out spawn points, and
	/// handles keypad keys.
	/// </summary>
	void Update () {
		// The result and warning labels are pinned to the screen center every frame.
		winText.transform.localPosition = new Vector3(0, 0);
		capturingText.transform.localPosition = new Vector3(0, 0);
		captureText.transform.localPosition = new Vector3(0, 0);
		
		// The master starts the game once no lobby player lacks joinedGame; an empty list starts
		// it at once.
		if(PhotonNetwork.connected && PhotonNetwork.isMasterClient && !gameStart){
			int playersNotJoined = 0;
			for(int i = 0; i < lobbyPlayers.Count; i++){
				if(!lobbyPlayers[i].joinedGame){
					playersNotJoined++;
				}
			}
			if(playersNotJoined == 0){
				gameStart = true;
			}
		}
		
		spawnQueryTimer -= Time.deltaTime;
		lobbyPlayerUpdateTimer -= Time.deltaTime;
		
		if(roundStarted){
			// Example: 75.4 s elapsed leaves 164.6 s, shown as 2:44.
			gameEndTimer = 4*60-timeSinceRoundStart;
			if(gameEndTimer <= 0){
				gameEndTimer = 0;
			}
			_Hud.gameEndTimer.text = ((int)(gameEndTimer / 60)) + ":" + ((int)(gameEndTimer % 60)).ToString("D2");
		}
		
		// && binds before ||, so this reads (online master in death match) or (offline death
		// match). Cooled spawns move back to the ready list with their spawnerId kept, which is
		// how a reservation from SpectatorUpdate carries over.
		if(PhotonNetwork.connected && deathMatch && PhotonNetwork.isMasterClient || !PhotonNetwork.connected && deathMatch){
            for (int i = blueSpawns.Count - 1; i >= 0; i--) {
                if (blueSpawns[i].SpawnResetTimer <= 0) {
                    redSpawns.Add(blueSpawns[i]);
                    blueSpawns.RemoveAt(i);
                    spawnReseted = true;
                }
            }
		}
		else if(PhotonNetwork.connected && teamBattle && PhotonNetwork.isMasterClient || !PhotonNetwork.connected && teamBattle){
			// In team battle a cooled spawn loses its reservation and can be picked again.
			for (int i = blueSpawns.Count - 1; i >= 0; i--) {
                if (blueSpawns[i].SpawnResetTimer <= 0) {
                    blueSpawns[i].spawnerId = -1;
                }
            }
			for(int i = redSpawns.Count - 1; i >= 0; i--) {
                if (redSpawns[i].SpawnResetTimer <= 0) {
                    redSpawns[i].spawnerId = -1;
                }
            }
		}
		
		//Check if player or dummy
		if(player == null && PhotonNetwork.connected){
			// Online with no local tank, the countdown shows the lobby timer plus the 2 s that
			// SpawnPlayer waits: a timer of 3.0 reads 5.0. Once that sum drops below 0 the text is
			// no longer updated.
			for(int i = lobbyPlayers.Count - 1; i >= 0; i--){
				if(lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine){
					float spawnDelay = 2f;
					if(!gameStart){
						_Hud.spawnTimeCounter.text = "Waiting for other players";
					}
					else if(lobbyPlayers[i].GetSpawnTimer() + spawnDelay >= 0){
						Color counterColor = _Hud.spawnTimeCounter.color;
						counterColor.a = 1f;
						_Hud.spawnTimeCounter.color = counterColor;
						_Hud.spawnTimeCounter.text = "Spawning in [7cfc00]" + (lobbyPlayers[i].GetSpawnTimer() + spawnDelay).ToString("F1") + "[-] seconds";
						_Hud.spawnTimeCounter.transform.localPosition = new Vector3(0, _Hud.spawnTimeCounter.transform.localScale.y, _Hud.spawnTimeCounter.transform.localPosition.z);
					}
				}
			}
		}
		else{
			// Online, this branch means the local tank exists, so the countdown is hidden; offline
			// the connected check skips the player dereference.
			if(PhotonNetwork.connected && player.photonView.isMine){
				if(_Hud.spawnTimeCounter.color.a > 0){
					Color counterColor = _Hud.spawnTimeCounter.color;
					counterColor.a = 0;
					_Hud.spawnTimeCounter.color = counterColor;
				}
			}
			
			if(player == null && !PhotonNetwork.connected){
				float spawnDelay = 2f;
				for(int i = 0; i < botDummys.Count; i++){
					if(botDummys[i].isPlayer && botDummys[i].spawnTimer + spawnDelay >= 0){
						Color counterColor = _Hud.spawnTimeCounter.color;
						counterColor.a = 1f;
						_Hud.spawnTimeCounter.color = counterColor;
						_Hud.spawnTimeCounter.text = "Spawning in [7cfc00]" + (botDummys[i].spawnTimer + spawnDelay).ToString("F1") + "[-] seconds";
						_Hud.spawnTimeCounter.transform.localPosition = new Vector3(0, _Hud.spawnTimeCounter.transform.localScale.y, _Hud.spawnTimeCounter.transform.localPosition.z);
					}
				}
			}
			else if(player != null && !PhotonNetwork.connected){
				if(_Hud.spawnTimeCounter.color.a > 0){
					Color counterColor = _Hud.spawnTimeCounter.color;
					counterColor.a = 0;
					_Hud.spawnTimeCounter.color = counterColor;
				}
			}
		}
		
		// Spectating runs before the mode's end check, every frame.
		SpectatorUpdate();
		
		if(teamBattle){
			CaptureUpdate();
		}
		else if(deathMatch){
			DeathMatchWin();
		}
		
		// The keypad divide key creates a networked chat input object.
		if(Input.GetKeyDown(KeyCode.KeypadDivide)){
			PhotonNetwork.Instantiate("ChatInputPrefab", Vector3.zero, Quaternion.identity, 0);
		}
		
		if(teamBattle){
			// The lobby list refreshes every 3 s, or at once when the room count and list count
			// differ.
			if(lobbyPlayerUpdateTimer <= 0 || (PhotonNetwork.connected && PhotonNetwork.room.playerCount != lobbyPlayers.Count)){
				// Rebuilding also raises the scoreboard flag.
				UpdateLobbyPlayers();
				lobbyPlayerUpdateTimer = 3;
				needToUpdateScores = true;
			}
			// Spawn points are handed out by the online master once enough players are in and the
			// game has started, or offline while fewer tanks exist than dummies.
			if((PhotonNetwork.connected && lobbyPlayers != null && lobbyPlayers.Count >= minPlayers && PhotonNetwork.isMasterClient && gameStart
				|| !PhotonNetwork.connected && botDummys.Count != players.Count)){
				// spawnRed flips after each player handled in this pass, so players without a team
				// are dealt alternately, starting with red. rejectedSpawns collects the picks the
				// search threw out.
				bool spawnRed = true, spawned = false;
				List<Spawn> rejectedSpawns = new List<Spawn>();
				if(PhotonNetwork.connected){
					for(int i = 0; i < lobbyPlayers.Count; i++){
						if(lobbyPlayers[i].GetSpawnPoint() == Vector3.zero && lobbyPlayers[i].GetSpawnTimer() <= 0){
							int ranSpawn = 0;
							int counter = 0;
							// Four cases pick the list to search: unassigned players by spawnRed,
							// assigned players by their team.
							if(lobbyPlayers[i].GetTeamAssigned() == false && spawnRed == true){
								// The loop picks a random spawn of the team. Each rejected pick is
								// moved out to rejectedSpawns, so the next draw cannot repeat it. The
								// loop ends on the first unclaimed, enemy-free spawn or when the
								// list runs empty. The list is restored further down.
								do{
									if(counter != 0){
										rejectedSpawns.Add(redSpawns[ranSpawn]);
										redSpawns.RemoveAt(ranSpawn);
									}
									if(redSpawns.Count != 0){
										ranSpawn = UnityEngine.Random.Range(0, redSpawns.Count);
									}
									counter++;
									if(redSpawns.Count != 0 && redSpawns[ranSpawn].spawnerId == -1 && IsEnemyFreeSpot(redSpawns[ranSpawn], ranSpawn)){
										break;
									}
								} while(redSpawns.Count != 0);
							}
							else if(lobbyPlayers[i].GetTeamAssigned() == false && spawnRed == false){
								do{
									if(counter != 0){
										rejectedSpawns.Add(blueSpawns[ranSpawn]);
										blueSpawns.RemoveAt(ranSpawn);
									}
									if(blueSpawns.Count != 0){
										ranSpawn = UnityEngine.Random.Range(0, blueSpawns.Count);
									}
									counter++;
									if(blueSpawns.Count != 0 && blueSpawns[ranSpawn].spawnerId == -1 && IsEnemyFreeSpot(blueSpawns[ranSpawn], ranSpawn)){
										break;
									}
								} while(blueSpawns.Count != 0);
							}
							else if(lobbyPlayers[i].GetTeamAssigned() == true && lobbyPlayers[i].GetTeam() == true){
								do{
									if(counter != 0){
										rejectedSpawns.Add(redSpawns[ranSpawn]);
										redSpawns.RemoveAt(ranSpawn);
									}
									if(redSpawns.Count != 0){
										ranSpawn = UnityEngine.Random.Range(0, redSpawns.Count);
									}
									counter++;
									if(redSpawns.Count != 0 && redSpawns[ranSpawn].spawnerId == -1 && IsEnemyFreeSpot(redSpawns[ranSpawn], ranSpawn)){
										break;
									}
								} while(redSpawns.Count != 0);
							}
							else if(lobbyPlayers[i].GetTeamAssigned() == true && lobbyPlayers[i].GetTeam() == false){
								do{
									if(counter != 0){
										rejectedSpawns.Add(blueSpawns[ranSpawn]);
										blueSpawns.RemoveAt(ranSpawn);
									}
									if(blueSpawns.Count != 0){
										ranSpawn = UnityEngine.Random.Range(0, blueSpawns.Count);
									}
									counter++;
									if(blueSpawns.Count != 0 && blueSpawns[ranSpawn].spawnerId == -1 && IsEnemyFreeSpot(blueSpawns[ranSpawn], ranSpawn)){
										break;
									}
								} while(blueSpawns.Count != 0);
							}
							// The chosen spawn is sent to every client, gets a 2 s cooldown and is
							// reserved for this viewID. If the search emptied the list, nothing is
							// assigned, and the player tries again on a later frame once the
							// rejected spawns are back.
							if(lobbyPlayers[i].GetTeam() == true && lobbyPlayers[i].GetTeamAssigned() == true && redSpawns.Count != 0){
								lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, redSpawns[ranSpawn].transform.position, redSpawns[ranSpawn].transform.rotation);
								redSpawns[ranSpawn].SpawnResetTimer = 2f;
								redSpawns[ranSpawn].spawnerId = lobbyPlayers[i].photonView.viewID;
								spawned = true;
							}
							else if(lobbyPlayers[i].GetTeam() == false && lobbyPlayers[i].GetTeamAssigned() == true && blueSpawns.Count != 0){
								lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, blueSpawns[ranSpawn].transform.position, blueSpawns[ranSpawn].transform.rotation);
								blueSpawns[ranSpawn].SpawnResetTimer = 2f;
								blueSpawns[ranSpawn].spawnerId = lobbyPlayers[i].photonView.viewID;
								spawned = true;
							}
							else if(lobbyPlayers[i].GetTeamAssigned() == false && spawnRed == true && redSpawns.Count != 0) {
								lobbyPlayers[i].photonView.RPC("SetTeam", PhotonTargets.All, spawnRed);
								lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, redSpawns[ranSpawn].transform.position, redSpawns[ranSpawn].transform.rotation);
								redSpawns[ranSpawn].SpawnResetTimer = 2f;
								redSpawns[ranSpawn].spawnerId = lobbyPlayers[i].photonView.viewID;
								spawned = true;
							}
							else if(lobbyPlayers[i].GetTeamAssigned() == false && spawnRed == false && blueSpawns.Count != 0){
								lobbyPlayers[i].photonView.RPC("SetTeam", PhotonTargets.All, spawnRed);
								lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, blueSpawns[ranSpawn].transform.position, blueSpawns[ranSpawn].transform.rotation);
								blueSpawns[ranSpawn].SpawnResetTimer = 2f;
								blueSpawns[ranSpawn].spawnerId = lobbyPlayers[i].photonView.viewID;
								spawned = true;
							}
							// Rejected spawns go back to the list they came from.
							if((lobbyPlayers[i].GetTeamAssigned() == true && lobbyPlayers[i].GetTeam() == true) || (lobbyPlayers[i].GetTeamAssigned() == false && spawnRed == true)){
								
								for(int c = rejectedSpawns.Count - 1; c >= 0; c--){
									redSpawns.Add(rejectedSpawns[c]);
									rejectedSpawns.RemoveAt(c);
								}
							}
							else if((lobbyPlayers[i].GetTeamAssigned() == true && lobbyPlayers[i].GetTeam() == false) || (lobbyPlayers[i].GetTeamAssigned() == false && spawnRed == false)){
								for(int c = rejectedSpawns.Count - 1; c >= 0; c--){
									blueSpawns.Add(rejectedSpawns[c]);
									rejectedSpawns.RemoveAt(c);
								}
							}
							// Flipped only for players who needed a spawn this frame.
							spawnRed = !spawnRed;
						}
					}
				}
				else{
					
					// The offline pass mirrors the online one, with singlePlayerId as the
					// reservation key and !spawning skipping dummies that already have a tank.
					for(int i = 0; i < botDummys.Count; i++){
						if(botDummys[i].spawnPoint == Vector3.zero && botDummys[i].spawnTimer <= 0 && !botDummys[i].spawning){
							int ranSpawn = 0;
							int counter = 0;
							if(botDummys[i].teamSet && botDummys[i].red == true){
								do{
									if(counter != 0){
										rejectedSpawns.Add(redSpawns[ranSpawn]);
										redSpawns.RemoveAt(ranSpawn);
									}
									if(redSpawns.Count != 0){
										ranSpawn = UnityEngine.Random.Range(0, redSpawns.Count);
									}
									counter++;
									if(redSpawns.Count != 0 && redSpawns[ranSpawn].spawnerId == -1 && IsEnemyFreeSpot(redSpawns[ranSpawn], ranSpawn)){
										break;
									}
								} while(redSpawns.Count != 0);
							}
							else if(botDummys[i].teamSet && botDummys[i].red == false){
								do{
									if(counter != 0){
										rejectedSpawns.Add(blueSpawns[ranSpawn]);
										blueSpawns.RemoveAt(ranSpawn);
									}
									if(blueSpawns.Count != 0){
										ranSpawn = UnityEngine.Random.Range(0, blueSpawns.Count);
									}
									counter++;
									if(blueSpawns.Count != 0 && blueSpawns[ranSpawn].spawnerId == -1 && IsEnemyFreeSpot(blueSpawns[ranSpawn], ranSpawn)){
										break;
									}
								} while(blueSpawns.Count != 0);
							}
							if(botDummys[i].red == true && botDummys[i].teamSet && redSpawns.Count != 0){
								botDummys[i].spawnPoint = redSpawns[ranSpawn].transform.position;
								botDummys[i].spawnRotation = redSpawns[ranSpawn].transform.rotation;
								redSpawns[ranSpawn].SpawnResetTimer = 2f;
								redSpawns[ranSpawn].spawnerId = botDummys[i].singlePlayerId;
								spawned = true;
							}
							else if(botDummys[i].red == false && botDummys[i].teamSet && blueSpawns.Count != 0){
								botDummys[i].spawnPoint = blueSpawns[ranSpawn].transform.position;
								botDummys[i].spawnRotation = blueSpawns[ranSpawn].transform.rotation;
								blueSpawns[ranSpawn].SpawnResetTimer = 2f;
								blueSpawns[ranSpawn].spawnerId = botDummys[i].singlePlayerId;
								spawned = true;
							}
							if(botDummys[i].red == true && botDummys[i].teamSet){
								for(int c = rejectedSpawns.Count - 1; c >= 0; c--){
									redSpawns.Add(rejectedSpawns[c]);
									rejectedSpawns.RemoveAt(c);
								}
							}
							else if(botDummys[i].red == false && botDummys[i].teamSet){
								for(int c = rejectedSpawns.Count - 1; c >= 0; c--){
									blueSpawns.Add(rejectedSpawns[c]);
									rejectedSpawns.RemoveAt(c);
								}
							}
						} 
					}
				}
				// Online, every client runs SpawnPlayer and creates only its own tank; offline
				// SpawnBot creates all the bots.
				if(spawned){
					if(PhotonNetwork.connected){
						photonView.RPC("SpawnPlayer", PhotonTargets.All);
					}
					else{
						SpawnBot();
					}
				}
			}
		}// End TeamBattle
		else if(deathMatch){
			if(lobbyPlayerUpdateTimer <= 0 || (PhotonNetwork.connected && PhotonNetwork.room.playerCount != lobbyPlayers.Count)){
				UpdateLobbyPlayers();
				lobbyPlayerUpdateTimer = 3;
				needToUpdateScores = true;
			}
            // Precedence again: (online master, enough players, a ready spawn and the game
            // started) or (offline, missing tanks and a ready spawn).
            if (PhotonNetwork.connected && lobbyPlayers != null && lobbyPlayers.Count >= minPlayers && PhotonNetwork.isMasterClient
                && redSpawns.Count > 0 && gameStart || !PhotonNetwork.connected && botDummys.Count != players.Count
                && redSpawns.Count > 0) {
				if(PhotonNetwork.connected){
					for (int c = 0; c < lobbyPlayers.Count; c++) {
                        bool useParkedSpawn = false;
                        var parkedSpawns = new List<Spawn>();
						if(lobbyPlayers[c].GetSpawnPoint() == Vector3.zero && redSpawns.Count > 0 && lobbyPlayers[c].GetSpawnTimer() <= 0){
							// The scan runs from the end so the RemoveAt calls here and inside
							// IsEnemyFreeSpot do not shift the indices still to be visited. The
							// first choice is a spawn already reserved for this player's viewID.
							// Free, unreserved spawns are parked in parkedSpawns as fallbacks.
							for(int i = redSpawns.Count - 1; i >= 0; i--){
								if(IsEnemyFreeSpot(redSpawns[i], i)){
									if(!useParkedSpawn && redSpawns[i].spawnerId == lobbyPlayers[c].photonView.viewID){
										if(!lobbyPlayers[c].GetTeamAssigned()){
											lobbyPlayers[c].photonView.RPC("SetTeam", PhotonTargets.All, true);
										}
										lobbyPlayers[c].photonView.RPC("SetSpawnPoint", PhotonTargets.All, redSpawns[i].transform.position, redSpawns[i].transform.rotation);
										// A used spawn cools down for 15 s in blueSpawns with its
										// reservation cleared.
										redSpawns[i].SpawnResetTimer = 15f;
										redSpawns[i].spawnerId = -1;
										blueSpawns.Add(redSpawns[i]);
										redSpawns.RemoveAt(i);
										someOneSpawned = true;
										break;
									}
									else if(!useParkedSpawn && redSpawns[i].spawnerId == -1){
										parkedSpawns.Add(redSpawns[i]);
										redSpawns.RemoveAt(i);
									}
									// Reaching index 0 without a break means no reserved spawn was
									// found, so useParkedSpawn turns on the random
									// pick from the parked spawns below.
									if(!useParkedSpawn && i == 0){
										useParkedSpawn = true;
									}
								}
							}
							// No reserved spawn was found, so a random free spawn is taken from
							// the parked ones.
							if(useParkedSpawn == true && parkedSpawns.Count > 0){
								if(!lobbyPlayers[c].GetTeamAssigned()){
									lobbyPlayers[c].photonView.RPC("SetTeam", PhotonTargets.All, true);
								}
								int ranSpawn = UnityEngine.Random.Range(0, parkedSpawns.Count);
								lobbyPlayers[c].photonView.RPC("SetSpawnPoint", PhotonTargets.All, parkedSpawns[ranSpawn].transform.position, parkedSpawns[ranSpawn].transform.rotation);
								parkedSpawns[ranSpawn].SpawnResetTimer = 15f;
								parkedSpawns[ranSpawn].spawnerId = -1;
								
								blueSpawns.Add(parkedSpawns[ranSpawn]);
								parkedSpawns.RemoveAt(ranSpawn);
								someOneSpawned = true;
							}
							// Parked spawns that were not used go back to the ready list.
							if(parkedSpawns.Count > 0){
								for(int i = parkedSpawns.Count - 1; i>=0; i--){
									redSpawns.Add(parkedSpawns[i]);
									parkedSpawns.RemoveAt(i);
								}
							}
						}
					}
				}
				else{
					// The offline death match pass mirrors the online one, keyed by
					// singlePlayerId, and puts every dummy on red.
					for (int c = 0; c < botDummys.Count; c++) {
                        bool useParkedSpawn = false;
                        var parkedSpawns = new List<Spawn>();
						if(botDummys[c].spawnPoint == Vector3.zero && redSpawns.Count > 0 && botDummys[c].spawnTimer <= 0){
							for(int i = redSpawns.Count - 1; i >= 0; i--){
								if(IsEnemyFreeSpot(redSpawns[i], i)){
									if(!useParkedSpawn && redSpawns[i].spawnerId == botDummys[c].singlePlayerId){
										botDummys[c].red = true;
										botDummys[c].spawnPoint = redSpawns[i].transform.position;
										botDummys[c].spawnRotation = redSpawns[i].transform.rotation;
										redSpawns[i].SpawnResetTimer = 15f;
										redSpawns[i].spawnerId = -1;
										blueSpawns.Add(redSpawns[i]);
										redSpawns.RemoveAt(i);
										someOneSpawned = true;
										break;
									}
									else if(!useParkedSpawn && redSpawns[i].spawnerId == -1){
										parkedSpawns.Add(redSpawns[i]);
										redSpawns.RemoveAt(i);
									}
									if(!useParkedSpawn && i == 0){
										useParkedSpawn = true;
									}
								}
							}
							if(useParkedSpawn == true && parkedSpawns.Count > 0){
								botDummys[c].red = true;
								int ranSpawn = UnityEngine.Random.Range(0, parkedSpawns.Count);
								botDummys[c].spawnPoint = parkedSpawns[ranSpawn].transform.position;
								botDummys[c].spawnRotation = parkedSpawns[ranSpawn].transform.rotation;
								parkedSpawns[ranSpawn].SpawnResetTimer = 15f;
								parkedSpawns[ranSpawn].spawnerId = -1;
								
								blueSpawns.Add(parkedSpawns[ranSpawn]);
								parkedSpawns.RemoveAt(ranSpawn);
								someOneSpawned = true;
							}
							if(parkedSpawns.Count > 0){
								for(int i = parkedSpawns.Count - 1; i>=0; i--){
									redSpawns.Add(parkedSpawns[i]);
									parkedSpawns.RemoveAt(i);
								}
							}
						}
					}
				}
				if(someOneSpawned){
					// Cooling spawns are kept soonest-ready first, so the reservation step in
					// SpectatorUpdate takes the spawn that frees up next.
					blueSpawns.Sort((x,y)=> x.SpawnResetTimer.CompareTo(y.SpawnResetTimer));
					someOneSpawned = false;
					if(PhotonNetwork.connected){
						photonView.RPC("SpawnPlayer", PhotonTargets.All);
					}
					else{
						SpawnBot();
					}
				}
			}
		}//End Deathmatch
		
		// Keypad keys: period and 0 set minPlayers to 4 or 1, 1 to 5 store a ModelName preference,
		// and 9 ends the round locally as a red win.
		if(Input.GetKeyDown(KeyCode.KeypadPeriod)){
			minPlayers = 4;
		}
		if(Input.GetKeyDown(KeyCode.Keypad0)){
			minPlayers = 1;
		}
		if(Input.GetKeyDown(KeyCode.Keypad1)){
			PlayerPrefs.SetString("ModelName", "MKVI");
		}
		if(Input.GetKeyDown(KeyCode.Keypad2)){
			PlayerPrefs.SetString("ModelName", "M15_42");
		}
		if(Input.GetKeyDown(KeyCode.Keypad3)){
			PlayerPrefs.SetString("ModelName", "KV-1");
		}
		if(Input.GetKeyDown(KeyCode.Keypad4)){
			PlayerPrefs.SetString("ModelName", "Tiger I");
		}
		if(Input.GetKeyDown(KeyCode.Keypad5)){
			PlayerPrefs.SetString("ModelName", "Panzerjager I");
		}
		
		if(Input.GetKeyDown (KeyCode.Keypad9)) {
			Win (1);
		}

		// The room count is copied each frame, so SpawnBot's comparison and the single-player win
		// test see the current size.
		if(PhotonNetwork.connected){
			playersCount = PhotonNetwork.room.playerCount;
		}


		//FPS Count
		fpsTime += Time.deltaTime;
		// FPS is averaged over 10 frames: 10 frames in 0.2 s gives 50.
		fpsCount++;
		if(fpsCount >= 10) {
			fps = fpsCount / fpsTime;
			fpsCount = 0;
			fpsTime = 0;
		}
		Log ("Errors:", errors);
		// Only the master or an offline game advances the round clock; the others take it from the
		// stream.
		if(roundStarted){
			if(PhotonNetwork.connected && PhotonNetwork.isMasterClient || !PhotonNetwork.connected){
				timeSinceRoundStart += Time.deltaTime;
			}
		}
	}
	/// <summary>
	/// A spawn is taken when any tank is within 10 units (squared distance under 100) or, in team
	/// battle, while it is still cooling down. With no tanks the spawn counts as free. In death
	/// match a taken spawn gets a 5 s cooldown and moves from redSpawns at spawnIndex to
	/// blueSpawns, so spawnIndex must be its index in redSpawns. In team battle it only gets a 2 s
	/// cooldown and stays in its list.
	/// </summary>
	bool IsEnemyFreeSpot(Spawn spawn, int spawnIndex){
		bool isFree = true;
		for (int c = players.Count - 1; c >= 0; c --) {
			if ((spawn.transform.position - players[c].position).sqrMagnitude < 100f || (teamBattle && spawn.SpawnResetTimer > 0)) {
				if(deathMatch){
					spawn.spawnerId = -1;
					spawn.SpawnResetTimer = 5;
					blueSpawns.Add(spawn);
					redSpawns.RemoveAt(spawnIndex);
				}
				else if(teamBattle){
					spawn.spawnerId = -1;
					spawn.SpawnResetTimer = 2f;
				}
				isFree = false;
				break;
			}
		}
		return isFree;
	}
	
	
	
	/// <summary>
	/// Rebuilds players from every Player object in the scene, in reverse search order.
	/// </summary>
	public void PopulatePlayerList() {
		players.Clear();
		Player[] tempPlayers = (Player[])FindObjectsOfType(typeof(Player));
		for(int i = tempPlayers.Length - 1; i >= 0; i--){
			players.Add(tempPlayers[i]);
		}
	}
	
	/// <summary>
	/// Between team rounds, removes the tanks, resets round state and rebuilds the spawn lists.
	/// After the fifth round, or after any death match round, it leaves the room and loads scene 0.
	/// EndRound has already counted the round, so the fifth round's end sees roundsPlayed at 5.
	/// </summary>
	public void ResetScene(){
		if(!deathMatch){
			if(roundsPlayed < 5){
				if(PhotonNetwork.connected && player != null){
					PhotonNetwork.Destroy(player.gameObject);
				}
				// Offline tanks are destroyed here; online the list is only emptied, since each
				// client removes its own tank through Photon.
				if(players.Count != 0){
				for(int i = players.Count - 1; i >= 0; i--){
						if(!PhotonNetwork.connected){
							Destroy(players[i].gameObject);
						}
						players.RemoveAt(i);
					}
				}
				// Round state is reset before the spawn lists are rebuilt from the "spawn" tag, as
				// in Awake's team branch.
				ResetRoundVariables ();
				
				blueSpawns.Clear();
				redSpawns.Clear();
				
				GameObject[] teamSpawns = GameObject.FindGameObjectsWithTag ("spawn");
		
				for (int i = teamSpawns.Length - 1; i >= 0; i--) {
					if(teamSpawns[i].GetComponent<Spawn>().red){
						redSpawns.Add(teamSpawns[i].GetComponent<Spawn>());
					}
					else{
						blueSpawns.Add(teamSpawns[i].GetComponent<Spawn>());
					}
				}
				for (int i = teamSpawns.Length - 1; i >= 0; i--) {
					teamSpawns[i].renderer.enabled = false;
				}
				// Online, any Player objects still in the scene are collected again.
				if(PhotonNetwork.connected) {					
					Player[] tempPlayers = (Player[])FindObjectsOfType(typeof(Player));
					for(int i = tempPlayers.Length - 1; i >= 0; i--){
						players.Add(tempPlayers[i]);
					}
				}
			}
			else{
				if(PhotonNetwork.connected){
					PhotonNetwork.LeaveRoom();
				}
				Application.LoadLevel(0);
			}
		}
		else{
			if(PhotonNetwork.connected){
				PhotonNetwork.LeaveRoom();
			}
			Application.LoadLevel(0);
		}
	}
	public bool GetSpectatorMode(){
		return spectatorModeOn;
	}

	/// <summary>
	/// Sends every spectator back to the main camera, clears the warnings, the round flags and the
	/// clock, and refills the capture points.
	/// </summary>
	private void ResetRoundVariables() {
		roundStartSent = false;
		for(int i = lobbyPlayers.Count - 1; i >= 0; i--){
			lobbyPlayers[i].SetSpectatorCamera(-1);
		}
		spectatorModeOn = true;

		captureWarning = capturingWarning = false;
		ownBaseAttacked = enemyBaseAttacked = false;
		captureFadeTimer = captureShownTimer = capturingFadeTimer = capturingShownTimer = 0f;
		capturePointsToWin = false;
		
		playerFound = false;
		// Offline this is 12; online the next Update replaces it with the room count.
		playersCount = botDummys.Count;
		win = false;
		ResetCapturePoints ();
		winCheck = true;
		
		winText.enabled = false;
		captureText.enabled = false;
		capturingText.enabled = false;
		
		spawning = true;
		roundStarted = false;
		timeSinceRoundStart = 0;
		
		showCaptureTimer = redCaptured = blueCaptured = false;
		needToUpdateScores = true;
	}

	/// <summary>
	/// Calls ResetHealth on each capture point.
	/// </summary>
	private void ResetCapturePoints() {
		for (int i = 0; i < CapturePoints.Count; i++) {
			CapturePoints[i].ResetHealth();
		}
	}
	
	/// <summary>
	/// Runs on every client. After 2 s each client looks for its own lobby player with a spawn
	/// point and an expired timer, and creates a networked tank only if no tank of its own is in
	/// players. The team comes from the lobby player in team battle; death match tanks are always
	/// marked red. The master also starts the round clock.
	/// </summary>
	[RPC]
	void SpawnPlayer(){
		if(teamBattle){
			StartCoroutine(AddMethod(2f, () => {
				if(spawning){
					for(int i = lobbyPlayers.Count - 1; i >= 0; i--) {
						if(lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine && lobbyPlayers[i].GetSpawnPoint() != Vector3.zero
						   && lobbyPlayers[i].GetSpawnTimer() <= 0){
							int found = -1;
							for(int c = players.Count - 1; c >= 0; c--){
								if(players[c].photonView.isMine){
									found = c;
								}
							}
							if(found == -1){
								GameObject tankObject;
								if(lobbyPlayers[i].GetTeam()){
									tankObject = PhotonNetwork.Instantiate(playerPrefab.name, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation(), 0);
									player = tankObject.GetComponent<Player>();
									player.red = true;
								}
								else{
									tankObject = PhotonNetwork.Instantiate(playerPrefab.name, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation(), 0);
									player = tankObject.GetComponent<Player>();
									player.red = false;
								}
								if(PhotonNetwork.isMasterClient){
									roundStarted = true;
								}
							}
						}
					}
				}
			}));
		}
		else if(deathMatch){
			StartCoroutine(AddMethod(2f, () => {
				if(spawning){
					for(int i = lobbyPlayers.Count - 1; i >= 0; i--) {
						if(lobbyPlayers[i] != null && lobbyPlayers[i].photonView.isMine && lobbyPlayers[i].GetSpawnPoint() != Vector3.zero
						   && lobbyPlayers[i].GetSpawnTimer() <= 0){
							int found = -1;
							for(int c = players.Count - 1; c >= 0; c--){
								if(players[c].photonView.isMine){
									found = c;
								}
							}
							if(found == -1){
								GameObject tankObject = PhotonNetwork.Instantiate(playerPrefab.name, lobbyPlayers[i].GetSpawnPoint(), lobbyPlayers[i].GetSpawnRotation(), 0);
								player = tankObject.GetComponent<Player>();
								player.red = true;
								if(PhotonNetwork.isMasterClient){
									roundStarted = true;
								}
							}
						}
					}
				}
			}));
		}
	}
	
	/// <summary>
	/// Model names cycled by index 0, 1, 2 in Awake.
	/// </summary>
	private string[] botModelNames = new string[] {"T-70", "Panzer IV", "IS-1"};

	/// <summary>
	/// Offline only. Runs when fewer tanks exist than playersCount; after 2 s it creates a tank for
	/// each dummy that has a spawn point and an expired timer and is not yet spawning.
	/// </summary>
	private void SpawnBot(){
		if(teamBattle && players.Count != playersCount){
			StartCoroutine(AddMethod(2f, () => {
				for(int i = 0; i < botDummys.Count; i++) {
					if(botDummys[i] != null && botDummys[i].spawnPoint != Vector3.zero
					   && botDummys[i].spawnTimer <= 0 && !botDummys[i].spawning){
						int found = -1;
						for(int c = players.Count - 1; c >= 0; c--){
							if(players[c].singlePlayerID == botDummys[i].singlePlayerId && players[c].red == botDummys[i].red || 
							   botDummys[i].spawning){
								found = c;
							}
						}
						if(found == -1){
							// nextTankModel is set to this dummy's model right before its tank is
							// instantiated.
							nextTankModel = botDummys[i].modelName;
							if(botDummys[i].isPlayer){
								playerFound = true;
							}
							Player tank = (Player)Instantiate(playerPrefab, botDummys[i].spawnPoint, botDummys[i].spawnRotation);
							tank.singlePlayerID = botDummys[i].singlePlayerId;
							// Bots get their id and are converted after their fields are set; the
							// player's dummy stays a normal tank.
							if(!botDummys[i].isPlayer) {
								tank.SetBotID(botDummys[i].singlePlayerId);
							}
							tank.botName = botDummys[i].name;
							tank.name = botDummys[i].name;
							tank.red = botDummys[i].red;
							players.Add(tank);
							if(!botDummys[i].isPlayer){
								tank.ConvertToBot();
							}
							// Marking the dummy as spawning stops Update's spawn pass and this
							// loop from handling it again until EndRound clears it.
							botDummys[i].spawning = true;
							roundStarted = true;
						}
					}
				}
			}));
		}
		else if(deathMatch && players.Count != playersCount){
			StartCoroutine(AddMethod(2f, () => {
				for(int i = 0; i < botDummys.Count; i++) {
					if(botDummys[i] != null && botDummys[i].spawnPoint != Vector3.zero
					   && botDummys[i].spawnTimer <= 0 && !botDummys[i].spawning){
						int found = -1;
						for(int c = players.Count - 1; c >= 0; c--){
							// Death match ids are unique across all dummies, so the match is by id
							// alone.
							if(players[c].singlePlayerID == botDummys[i].singlePlayerId || botDummys[i].spawning){
								found = c;
							}
						}
						if(found == -1){
							nextTankModel = botDummys[i].modelName;
							if(botDummys[i].isPlayer){
								playerFound = true;
							}
							Player tank = (Player)Instantiate(playerPrefab, botDummys[i].spawnPoint, botDummys[i].spawnRotation);
							tank.singlePlayerID = botDummys[i].singlePlayerId;
							if(!botDummys[i].isPlayer) {
								tank.SetBotID(botDummys[i].singlePlayerId);
							}
							tank.botName = botDummys[i].name;
							tank.name = botDummys[i].name;
							tank.red = botDummys[i].red;
							players.Add(tank);
							if(!botDummys[i].isPlayer){
								tank.ConvertToBot();
							}
							botDummys[i].spawning = true;
							roundStarted = true;
						}
					}
				}
			}));
		}
	}
	
	/// <summary>
	/// Flips the scoreboard flag rather than setting it.
	/// </summary>
	public void UpdateStats() {
		if (needToUpdateScores == false) {
			needToUpdateScores = true;
		}
		else {
			needToUpdateScores = false;
		}
	}
	
	/// <summary>
	/// Returns the flag that UpdateStats flips.
	/// </summary>
	public bool GetStatsUpdate() {
		return needToUpdateScores;
	}
}
