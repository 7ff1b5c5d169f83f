/*
 * Draws a minimap. Update finds the Game, the terrain and the local player lazily, then keeps one
 * Radarpoint marker per player name in radarID. Markers are added when the player count changes or
 * when a player becomes visible. Each in-range player is placed relative to the local player's
 * position and camera heading. A dead player's marker freezes at its death position, switches to
 * the death texture, and is destroyed by Update or CleanRadar once its Radarpoint countdown ends.
 * CalculateTextureRect scrolls and rotates the map texture under the markers so it shows a window
 * twice radarWorldRange wide.
 */
using UnityEngine;
using System.Collections.Generic;

public class Radar : MonoBehaviour {

	public UIAtlas radarAtlas;
	private UISlicedSprite radarSprite;
	
	public Texture currentMapTexture;
	
	private Terrain terrain;
	private TerrainData terrainData;
	
	public Material desertMaterial;
	public Material hillsideMaterial;
	
	private Shared myPlayer;
	private Game game;
	
	private int lastPlayerCount;
	private bool deathMatch;
	
	private bool onRedTeam;

	/// <summary>
	/// A horizontal world distance. Start overrides any Inspector value with 120, which sets both
	/// the detection radius and a 240-unit-wide map window.
	/// </summary>
	public float radarWorldRange;
	
	// Holds the radar point of each player
	private Dictionary<string, Radarpoint> radarID;
	/// <summary>
	/// Names whose marker is pinned at a death position. A name leaves this list when its player is
	/// alive again in range, or when CleanRadar destroys the marker.
	/// </summary>
	private List<string> deadPlayerNames;
	
	public GameObject radarSpritePrefab;
	
	/// <summary>
	/// Markers are parented under the first child and scaled to 16 by 16. Dictionary.Add throws on
	/// a duplicate name, so every caller checks ContainsKey first. Team 0 gets the blue texture; 1,
	/// the deathmatch value -1 and anything else get red.
	/// </summary>
	public void AddRadarPoint(string userName, int team){
		GameObject spritePoint = (GameObject)Instantiate(radarSpritePrefab, Vector3.zero, Quaternion.identity);
		spritePoint.transform.parent = transform.GetChild(0);
		spritePoint.transform.localScale = new Vector3 (16f, 16f, 1f);
		spritePoint.transform.localPosition = Vector3.zero;
		
		radarID.Add(userName, spritePoint.GetComponent<Radarpoint>());
		
		if (team == 1){
			radarID[userName].SetTexture("RadarRedPlayer");
		}else if(team == 0){
			radarID[userName].SetTexture("RadarBluePlayer");
		}else{
			radarID[userName].SetTexture("RadarRedPlayer");
		}
	}
	
	// Use this for initialization
	void Start () {
		terrain = (Terrain)FindObjectOfType(typeof(Terrain));
		
		if (terrain != null) {
			terrainData = terrain.terrainData;
		}
		
		radarID = new Dictionary<string, Radarpoint>();
		deadPlayerNames = new List<string>();
		
		lastPlayerCount = 0;
		
		radarWorldRange = 120;
		
		radarSprite = (UISlicedSprite)gameObject.transform.GetComponentInChildren(typeof(UISlicedSprite));
		
		// Any scene whose name contains "TB_HillSide" uses the hillside material; every other
		// scene uses desert. The material is assigned on the shared atlas.
		if (Application.loadedLevelName.Contains("TB_HillSide")){
			radarSprite.atlas.spriteMaterial = hillsideMaterial;
		}else{
			radarSprite.atlas.spriteMaterial = desertMaterial;
		}
		
		onRedTeam = false;
		
		game = (Game)FindObjectOfType(typeof(Game));
		
		if (game != null) {
			deathMatch = game.deathMatch;
		}
		else{
			deathMatch = false;
		}
		
		if (terrainData == null){
			terrainData = (TerrainData)FindObjectOfType(typeof(TerrainData));
		}
	}
	
	// Update is called once per frame
	void Update () {	
		
		// Until a Game exists nothing else runs, because every later step reads game.
		if (game == null){
			
			game = (Game)FindObjectOfType(typeof(Game));
			
			if (game != null) {
				deathMatch = game.deathMatch;
			}else{ 
				return;
			}
			
		}
		
		if (terrain == null){
			terrain = (Terrain)FindObjectOfType(typeof(Terrain));
			if (terrain != null) {
				terrainData = terrain.terrainData;
			}
		}

		// Calculate the texture rectangle
		if (terrainData != null && myPlayer != null) {
			// Needs both terrain data and the local player's position.
			CalculateTextureRect();
		}
		
		// Find the local player, if not found
		if (game != null && myPlayer == null && game.player != null) {
			myPlayer = game.player;
			
			if (myPlayer != null){
				onRedTeam = myPlayer.red;
			}
			
		}
		
		// With no local player, every current player's marker is destroyed, and this repeats each
		// frame until game.player is set.
		if (myPlayer == null && radarID != null){
			
			for (int i = game.players.Count -1; i >= 0; i--){
				if (radarID.ContainsKey(game.players[i].name)){
					Destroy(radarID[game.players[i].name].gameObject);
					radarID.Remove(game.players[i].name);
				}
			}
			
		} 
		
		// Runs only when the player count differs from the last recorded one. It adds missing
		// markers, using team -1 in deathmatch. Pruning follows only if radarID now holds more
		// markers than the old count. For example, going from 3 to 4 players leaves 4 markers and
		// pruning runs; going from 4 to 3 leaves 4 markers and pruning is skipped.
		if (game != null && game.players.Count != lastPlayerCount){

			for (int i = 0; i < game.players.Count; i ++){

				if (game.deathMatch == true){
					if (!radarID.ContainsKey(game.players[i].name)) {

						AddRadarPoint(game.players[i].name, -1);
					}
				}else{

					int team = game.players[i].red ? 1 : 0;
					
					if (game.players[i] != null && !radarID.ContainsKey(game.players[i].name)) {
						AddRadarPoint(game.players[i].name, team);
					}
				}
			}

			if (lastPlayerCount < radarID.Count) {

				// Iterates over a copy of the keys because entries are removed inside the loop,
				// and changing a Dictionary while enumerating it throws. Names in deadPlayerNames
				// are spared so frozen death markers survive.
				foreach (string radarName in new List<string>(radarID.Keys)) {

					if (!deadPlayerNames.Contains(radarName) && !game.players.Exists(p => p != null && p.name == radarName)){
						
						Destroy(radarID[radarName].gameObject);
						radarID.Remove(radarName);
					}
				}
			}
			
			// Recording the count means this block runs again only on the next change.
			lastPlayerCount = game.players.Count;
		}

		if (radarID != null){

			for(int i = game.players.Count -1 ; i >= 0; i-- ){

				if (IsOnRange(game.players[i].transform.position)){
					
					if (radarID.ContainsKey(game.players[i].name)){

						// A living player's marker is rotated by its cannon heading relative to
						// the camera, rounded to whole degrees, and placed at its live position.
						// Being alive drops the name from the frozen list.
						if (game.players[i].life > 0){
							var angle = Mathf.RoundToInt(GetRotationAngle(game.players[i].cannon.forward));
							var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
							radarID[game.players[i].name].transform.rotation = rotation;

							Vector2 radarPos = FindRadarPosition(game.players[i].position);
							radarID[game.players[i].name].transform.localPosition = new Vector3(radarPos.x, radarPos.y, -2.1f);

							if (deadPlayerNames.Contains(game.players[i].name)){
								deadPlayerNames.Remove(game.players[i].name);
							}

						}else{
							
							// A dead player's marker stays upright and is pinned to the position
							// captured the first time it was seen dead. GetLastPosSet stops later
							// frames from recapturing it, and the name is added to deadPlayerNames
							// only once.
							var angle = 0;
							var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
							radarID[game.players[i].name].transform.rotation = rotation;
		
							if (!radarID[game.players[i].name].GetLastPosSet()){
								radarID[game.players[i].name].SetLastPosition(game.players[i].position);
								deadPlayerNames.Add(game.players[i].name);
							}
							
							Vector2 radarPos = FindRadarPosition(radarID[game.players[i].name].GetLastPosition());
							radarID[game.players[i].name].transform.localPosition = new Vector3(radarPos.x, radarPos.y, -2.1f);

						}
						
						// Re-places every frozen marker against the local player's current
						// position and heading, so they shift as the local player moves or turns.
						for( int deadPlayersMaintain = 0; deadPlayersMaintain < deadPlayerNames.Count; deadPlayersMaintain++){
							
							if (radarID.ContainsKey(deadPlayerNames[deadPlayersMaintain])){
								var angle = 0;
								var rotation = Quaternion.AngleAxis(angle, Vector3.forward);
								radarID[deadPlayerNames[deadPlayersMaintain]].transform.rotation = rotation;
		
								Vector2 radarPos = FindRadarPosition(radarID[deadPlayerNames[deadPlayersMaintain]].GetLastPosition());
								radarID[deadPlayerNames[deadPlayersMaintain]].transform.localPosition = new Vector3(radarPos.x, radarPos.y, -2.1f);
							}
						}
					}

					// Shown when the player is on the local player's team, is a spotted enemy, or
					// is the local player. A missing marker is created here, so visibility does
					// not depend on the count-change block.
					if (game.players[i].red == onRedTeam || (game.players[i].red != onRedTeam && game.players[i].spotted) || myPlayer.name == game.players[i].name){
									
						if(!radarID.ContainsKey(game.players[i].name)){
							
							AddRadarPoint(game.players[i].name, game.players[i].red == true ? 1 : 0);

						}
						
						if (radarID.ContainsKey(game.players[i].name)){
							radarID[game.players[i].name].gameObject.SetActive(true);
						}
						
					}
					
					if (game.players[i].GetSpotFade()){
						
						// Once a fading spot's plane alpha reaches 0, the enemy's marker is
						// hidden; the local player's own marker is never hidden this way.
						if (game.players[i].plane.color.a <= 0){
							
							if (myPlayer.name != game.players[i].name && radarID.ContainsKey(game.players[i].name)){
								radarID[game.players[i].name].gameObject.SetActive(false);
							}
							
						}
						
					}
					
				}else{
					
					// Out-of-range markers are hidden, not destroyed.
					if(radarID.ContainsKey(game.players[i].name)){
						radarID[game.players[i].name].gameObject.SetActive(false);
					}
					
				}
				
				// On the first frame a death is seen, the marker is flagged dead. Then every dead
				// marker without a timer gets its owner's last spawn timer plus 2: lobby players
				// when online, bot dummies offline. For example, a spawn timer of 5 becomes 7, and
				// Radarpoint pads that to 7.1.
				if (game.players[i].life <= 0 && radarID.ContainsKey(game.players[i].name) && !radarID[game.players[i].name].GetDeath()){
					
					radarID[game.players[i].name].SetDeath();
					
					if (PhotonNetwork.connected){
						for (int ii = 0; ii < game.lobbyPlayers.Count; ii++){
							if (radarID.ContainsKey(game.lobbyPlayers[ii].GetUserName()) && radarID[game.lobbyPlayers[ii].GetUserName()].GetDeath() && !radarID[game.lobbyPlayers[ii].GetUserName()].GetTimerSet()){
								radarID[game.lobbyPlayers[ii].GetUserName()].SetDeathTimer(game.lobbyPlayers[ii].GetLastSpawnTimer() + 2.0f);
							}
						}
					}else{
						for (int ii = 0; ii < game.botDummys.Count; ii++){
							if (radarID.ContainsKey(game.botDummys[ii].GetName()) && radarID[game.botDummys[ii].GetName()].GetDeath() && !radarID[game.botDummys[ii].GetName()].GetTimerSet()){
								radarID[game.botDummys[ii].GetName()].SetDeathTimer(game.botDummys[ii].GetLastSpawnTimer() + 2.0f);
							}
						}
					}

					// Death texture is applied once, with depth 0, below friends and enemies at 1
					// and the local player at 2.
					if (radarID.ContainsKey(game.players[i].name) && !radarID[game.players[i].name].GetTextureSet()){
						
						radarID[game.players[i].name].SetTexture("RadarDeath");
						radarID[game.players[i].name].transform.localPosition = new Vector3(radarID[game.players[i].name].transform.localPosition.x, radarID[game.players[i].name].transform.localPosition.y, -2.15f);
						radarID[game.players[i].name].SetDepth(0);
					}

				}else{
					
					// Textures are reassigned only while textureSet is false, which Radarpoint
					// resets every 2 seconds while alive. A team change therefore shows up within
					// that period.
					if (myPlayer != null && game.players[i] != null && myPlayer.name == game.players[i].name && radarID.ContainsKey(game.players[i].name) && !radarID[game.players[i].name].GetTextureSet()) {
						
						if (game.players[i].red){
							radarID[game.players[i].name].SetTexture("RadarRedPlayer");
						}else{
							radarID[game.players[i].name].SetTexture("RadarBluePlayer");
						}
						radarID[game.players[i].name].transform.localPosition = new Vector3(radarID[game.players[i].name].transform.localPosition.x, radarID[game.players[i].name].transform.localPosition.y, -2.2f);
						radarID[game.players[i].name].SetDepth(2);
						
					}else{
						if (radarID.ContainsKey(game.players[i].name) && !radarID[game.players[i].name].GetTextureSet()) {
							
							// Friend or enemy comes from matching the red flag with the local
							// player; the colour comes from the player's own team.
							if (myPlayer.red == game.players[i].red){
								
								if (game.players[i].red){
									radarID[game.players[i].name].SetTexture("RadarRedFriend");
								}else{
									radarID[game.players[i].name].SetTexture("RadarBlueFriend");									
								}
								
							}else{
								
								if (game.players[i].red){
									radarID[game.players[i].name].SetTexture("RadarRedEnemy");
								}else{
									radarID[game.players[i].name].SetTexture("RadarBlueEnemy");								
								}
								
							}
							
							radarID[game.players[i].name].transform.localPosition = new Vector3(radarID[game.players[i].name].transform.localPosition.x, radarID[game.players[i].name].transform.localPosition.y, -2.16f);
							radarID[game.players[i].name].SetDepth(1);
						}
					}
					
				}
				
				// When the death countdown reaches 0, the marker is destroyed and its entry
				// removed.
				if (radarID.ContainsKey(game.players[i].name) && radarID[game.players[i].name].GetDeath() && radarID[game.players[i].name].GetDeathTimer() <= 0.0f){
					
					Destroy(radarID[game.players[i].name].gameObject);
					radarID.Remove(game.players[i].name);
					
				}	
				
			}
			
		}
		
		CleanRadar();
		
	}
	
	/// <summary>
	/// First destroys frozen markers whose death countdown has ended. Then, only when online and
	/// the lobby size differs from the marker count, it destroys markers that match no lobby
	/// player's owner name.
	/// </summary>
	void CleanRadar () {
		
		for (int deathMaintainer = 0; deathMaintainer < deadPlayerNames.Count; deathMaintainer++){
			
			if (radarID.ContainsKey(deadPlayerNames[deathMaintainer]) && radarID[deadPlayerNames[deathMaintainer]].GetDeath() 
					&& radarID[deadPlayerNames[deathMaintainer]].GetDeathTimer() <= 0.0f){
				
				Destroy(radarID[deadPlayerNames[deathMaintainer]].gameObject);
				radarID.Remove(deadPlayerNames[deathMaintainer]);
				
				// Stepping the index back after RemoveAt keeps the next name from being skipped.
				deadPlayerNames.RemoveAt(deathMaintainer--);
			}
		}
		
		// radarNames starts with every marker name and loses each one matched to a lobby owner;
		// what remains is destroyed. For example, markers {A, B, C} with lobby owners {A, B}
		// leaves C.
		if (game.lobbyPlayers.Count != radarID.Count && PhotonNetwork.connected){
			
			List<string> radarNames = new List<string>(radarID.Keys);
			List<string> lobbyNames = new List<string>();
			
			for (int i = 0; i < game.lobbyPlayers.Count; i++){
				
				if (game.lobbyPlayers[i] != null && game.lobbyPlayers[i].photonView != null && radarID.ContainsKey(game.lobbyPlayers[i].photonView.owner.name)){
					
					lobbyNames.Add(game.lobbyPlayers[i].photonView.owner.name);
					
				}
			}
			
			for (int lobbyListCounter = lobbyNames.Count - 1; lobbyListCounter >= 0; lobbyListCounter--){ 
				
				for (int radarListCounter = radarNames.Count - 1; radarListCounter >= 0; radarListCounter--){
					
					if (radarNames[radarListCounter] == lobbyNames[lobbyListCounter]){
						radarNames.RemoveAt(radarListCounter);
					}
				}
			}
			
			for (int remover = radarNames.Count - 1; remover >= 0; remover--){ 
				
				if(radarID.ContainsKey(radarNames[remover])){
					
					Destroy(radarID[radarNames[remover]].gameObject);
					radarID.Remove(radarNames[remover]);
					
					radarNames.RemoveAt(remover);
				}
			}
		}
	}
	
	/// <summary>
	/// Measures distance on x and z only, strictly below the range. Always false with no local
	/// player.
	/// </summary>
	bool IsOnRange(Vector3 position){
		if (myPlayer != null){
			Vector2 myPlayerPos = new Vector2(myPlayer.position.x, myPlayer.position.z);
			Vector2 positionPos = new Vector2(position.x, position.z);
			
			if (Vector2.Distance(myPlayerPos, positionPos) < radarWorldRange){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns a 0–360 angle from the camera's horizontal forward to the target direction. The
	/// Vector2 values become Vector3 with z 0, so cross.z equals fx*dy - fy*dx. A negative z maps
	/// the angle to 360 - angle, so 90 on that side becomes 270.
	/// </summary>
	float GetAngle(Vector3 position) {
		if (myPlayer != null){
			Vector2 forwardVector = new Vector2(myPlayer.camera.transform.forward.x, myPlayer.camera.transform.forward.z);
			Vector2 myPlayerPos = new Vector2(myPlayer.position.x, myPlayer.position.z);
			Vector2 positionPos = new Vector2(position.x, position.z);
			
			float angle = Vector2.Angle(forwardVector, positionPos - myPlayerPos);
			Vector3 cross = Vector3.Cross(forwardVector, positionPos - myPlayerPos);
			
			if (cross.z < 0)
				angle = 360-angle;
			
			return angle;
		}
		return 0.0f;
	}
	
	Vector2 FindRadarPosition(Vector3 position){
		if (myPlayer != null){
			float realAngle = GetAngle(position);
			
			// The radius is the radar sprite's x scale minus half the player icon's inner width.
			float radarSpriteRadius = radarSprite.transform.localScale.x - radarAtlas.GetSprite("RadarRedPlayer").inner.width/2f;
			
			float worldDistance = Vector2.Distance(new Vector2(myPlayer.position.x, myPlayer.position.z), new Vector2(position.x, position.z));
			
			// Scales world distance into radar units and halves it. For example, a radius of 100,
			// a range of 120 and a distance of 60 give 60 * (100 / 120) / 2 = 25.
			float radarDistance = ((worldDistance * (radarSpriteRadius/radarWorldRange))/2f);
			
			// Adding 90° puts angle 0, straight ahead of the camera, at +y. Radians π/2 gives cos
			// 0 and sin 1, which is (0, d).
			float radarRadians = (realAngle * Mathf.PI /180) + (Mathf.PI/2);
			
			Vector2 radarPosition = new Vector2(Mathf.Cos(radarRadians) * (radarDistance), Mathf.Sin(radarRadians) * (radarDistance));
			
			return radarPosition;
		}
		return Vector2.zero;
	}
	
	/// <summary>
	/// Uses the same signed-angle method as GetAngle, but between two directions. Update uses it
	/// for marker rotation; CalculateTextureRect passes the world z axis to get the map's rotation.
	/// </summary>
	float GetRotationAngle(Vector3 otherForward){
		
		if (myPlayer != null){
			
			Vector2 forward = new Vector2(myPlayer.camera.transform.forward.x, myPlayer.camera.transform.forward.z);
			Vector2 other = new Vector2(otherForward.x, otherForward.z);
			
			float angle = Vector2.Angle(forward, other);
			Vector3 cross = Vector3.Cross(forward, other);
			
			if (cross.z < 0){
				angle = 360-angle;
			}
			
			return angle;
		}		
		return 0.0f;
	}
	
	Rect CalculateTextureRect() {
		
		Vector2 terrainWorldSize = new Vector2(terrainData.size.x, terrainData.size.z);		
		Vector2 terrainPosition = new Vector2(terrain.transform.position.x, terrain.transform.position.z);
		
		Vector2 playerPosition = new Vector2(myPlayer.position.x, myPlayer.position.z);
		// The window is 2 × range divided by terrain size. Its corner is the player's normalised
		// position minus half the window, shifted by the terrain origin. For example, terrain 1000
		// at origin, player x 500 and range 120 give width 0.24 and xMin 0.5 - 0.12 = 0.38.
		Rect rect = new Rect(
			// Normalize to terrain size
			(playerPosition.x / terrainWorldSize.x) - radarWorldRange * 2 / terrainWorldSize.x/2 - (terrainPosition.x/terrainWorldSize.x),
			(playerPosition.y / terrainWorldSize.y) - radarWorldRange * 2 / terrainWorldSize.y/2 - (terrainPosition.y/terrainWorldSize.y),
			radarWorldRange * 2 / terrainWorldSize.x,
			radarWorldRange * 2 / terrainWorldSize.y
			);
		
		// The camera heading relative to world z is passed in radians, with the rotation centre at
		// the texture's middle.
		radarSprite.material.SetFloat("_RotationAngle", GetRotationAngle(Vector3.forward) * Mathf.PI/180);
		radarSprite.material.SetVector("_RotationCenter", new Vector4(0.5f, 0.5f, 0.0f, 0.0f));
		
		// Offset and scale crop the material's main texture to the window.
		radarSprite.material.mainTextureOffset = new Vector2(rect.xMin, rect.yMin);
		radarSprite.material.mainTextureScale = new Vector2(rect.width, rect.height);
		
		return rect;
		
	}
		
}
