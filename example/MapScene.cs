// The battle maps, built in code as Unity's scene files would hold them: Game, the HUD (Hud, its
// buttons, crosshair, labels, radar, kill feed, the pause menu with its score rows, the chat
// system), the red and blue spawns, the death-match spawns, two capture points, the bots' node
// graph, a terrain with its collider, the cameras and the level editor; and TestScene1, which
// Game.Awake loads additively. Every map is built the same way; they differ in their terrain.
//
// The map lies on x and z from 0 to 400 (red's side at low z, blue's at high z). The HUD is an
// NGUI root scaled 2/720 at the origin, seen by the orthographic "HudCamera" (orthographicSize 1),
// so its children are placed in pixels; the buttons sit under "BottomLeft", whose origin is the
// screen's bottom-left corner (HUDButton and Hud place them in pixels from there). A closed shell of
// level colliders round the map (ground, four walls, ceiling) gives every aiming ray a hit; its
// walls stand 8 m inside the terrain's edge, so no tank or shell reaches the terrain's last metres.
// The terrain is 400 x 60 x 400 m with Unity's default resolutions, a 513 x 513 heightmap and a
// 512 x 512 alphamap of five layers (LevelEditor.DigCrater indexes each by its own size and paints
// layer 4).
using System.Collections.Generic;
using UnityEngine;

public static class MapScene
{
	public const string HillSide = "TB_HillSide02";
	public const string DesertSquare = "TB_DesertSquare01";
	public const string TestScene = "TestScene1";

	/// The maps the level select offers, in order.
	public static readonly string[] Maps = { HillSide, DesertSquare };

	public const float Size = 400f;
	public const float Height = 60f;
	public const float BaseHeight = 15f;
	public const int HeightmapResolution = 513;
	public const int AlphamapResolution = 512;
	public const int AlphaLayers = 5;

	const float ScreenW = 1280f, ScreenH = 720f;

	// The map being built, its HUD root and the pause menu's score rows.
	static string mapName;
	static GameObject hudRoot;
	static GameObject scoreSystem;

	/// Registers every map and TestScene1 (scene 0, the main menu, is registered before).
	public static void RegisterMaps ()
	{
		foreach (string map in Maps) {
			string name = map;
			Host.RegisterScene (name, () => Build (name));
		}
		Host.RegisterScene (TestScene, BuildTestScene);
	}

	/// Builds the first map.
	public static void Build ()
	{
		Build (HillSide);
	}

	public static void Build (string map)
	{
		mapName = map;
		GameObject mainCamera = MainCamera ();
		Camera hudCamera = HudCamera ();
		Terrain terrain = MakeTerrain ();
		Bounds ();
		Spawns ();
		List<CapturePoint> bases = CapturePoints ();
		NodeGraph (bases);

		GameObject gameObject = Prefabs.Obj ("Game", null);
		gameObject.AddComponent<PhotonView> ();
		Game game = gameObject.AddComponent<Game> ();
		game.playerPrefab = Prefabs.player.GetComponent<Player> ();
		game.botDummyPrefab = Prefabs.botDummy.GetComponent<BotDummy> ();
		game.bulletObject = Prefabs.ball.GetComponent<Ball> ();
		game.fire = Prefabs.fire;
		game.mainCamera = mainCamera;
		game.cameraObject = mainCamera;
		game.trackTextures = Prefabs.trackTextures;
		game.moveToPointCurve = new AnimationCurve ();

		Hud (game, hudCamera);

		GameObject editor = Prefabs.Obj ("LevelEditor", null);
		editor.AddComponent<LevelEditor> ().terrain = terrain;
	}

	/// Loaded additively by Game.Awake: the level's surroundings, nothing the scripts look up.
	public static void BuildTestScene ()
	{
		Prefabs.Obj (TestScene, null);
	}

	// ---- level ----

	/// The terrain height in metres at a map point: hills on the hillside, flat in the desert.
	public static float TerrainHeight (float x, float z)
	{
		if (mapName == DesertSquare)
			return BaseHeight;
		return BaseHeight + 3f * Mathf.Sin (x / 40f) * Mathf.Sin (z / 50f);
	}

	static Vector3 Ground (float x, float z, float above)
	{
		return new Vector3 (x, TerrainHeight (x, z) + above, z);
	}

	/// The overview camera (Game.mainCamera), tagged MainCamera, with the scene's listener.
	static GameObject MainCamera ()
	{
		GameObject go = Prefabs.Obj ("Main Camera", null, new Vector3 (Size / 2f, 140f, -60f), Vector3.one);
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera> ();
		camera.fieldOfView = 60f;
		camera.nearClipPlane = 0.3f;
		camera.farClipPlane = 3000f;
		go.AddComponent<AudioListener> ();
		go.transform.LookAt (new Vector3 (Size / 2f, BaseHeight, Size / 2f));
		return go;
	}

	static Camera HudCamera ()
	{
		GameObject go = Prefabs.Obj ("HudCamera", null, new Vector3 (0f, 0f, -10f), Vector3.one);
		Camera camera = go.AddComponent<Camera> ();
		camera.orthographic = true;
		camera.orthographicSize = 1f;
		camera.nearClipPlane = 0.1f;
		camera.farClipPlane = 20f;
		camera.depth = 1f;
		return camera;
	}

	static Terrain MakeTerrain ()
	{
		TerrainData data = new TerrainData ();
		data.name = mapName + "_Terrain";
		data.heightmapResolution = HeightmapResolution;
		data.alphamapResolution = AlphamapResolution;
		data.size = new Vector3 (Size, Height, Size);
		SplatPrototype[] splats = new SplatPrototype[AlphaLayers];
		for (int k = 0; k < AlphaLayers; k++) {
			splats[k] = new SplatPrototype ();
			Texture2D splat = new Texture2D (1, 1);
			splat.name = mapName + "_Splat" + k;
			splats[k].texture = splat;
		}
		data.splatPrototypes = splats;

		float[,] heights = new float[HeightmapResolution, HeightmapResolution];
		for (int y = 0; y < HeightmapResolution; y++) {
			for (int x = 0; x < HeightmapResolution; x++) {
				float wx = x * Size / (HeightmapResolution - 1);
				float wz = y * Size / (HeightmapResolution - 1);
				heights[y, x] = TerrainHeight (wx, wz) / Height;
			}
		}
		data.SetHeights (0, 0, heights);

		float[,,] alpha = new float[AlphamapResolution, AlphamapResolution, AlphaLayers];
		for (int y = 0; y < AlphamapResolution; y++)
			for (int x = 0; x < AlphamapResolution; x++)
				alpha[y, x, 0] = 1f;
		data.SetAlphamaps (0, 0, alpha);

		GameObject go = Prefabs.Obj ("Terrain", null);
		Terrain terrain = go.AddComponent<Terrain> ();
		terrain.terrainData = data;
		go.AddComponent<TerrainCollider> ().terrainData = data;
		return terrain;
	}

	/// A closed shell of level colliders round the map, its walls 8 m inside the terrain's edge:
	/// every aiming ray (3000 long) ends on something, and LevelEditor.DigCrater's block of cells round a
	/// shell's end stays on the terrain. The ground under it lies below the lowest terrain point.
	static void Bounds ()
	{
		GameObject bounds = Prefabs.Obj ("Bounds", null);
		float c = Size / 2f;
		float reach = c - 8f, span = 2 * reach + 20f;
		Prefabs.Box (Prefabs.Obj ("Ground", bounds), new Vector3 (c, BaseHeight - 4f - 50f, c), new Vector3 (span, 100f, span));
		Prefabs.Box (Prefabs.Obj ("Ceiling", bounds), new Vector3 (c, 1000f, c), new Vector3 (span, 10f, span));
		Prefabs.Box (Prefabs.Obj ("WallWest", bounds), new Vector3 (c - reach, 500f, c), new Vector3 (10f, 1200f, span));
		Prefabs.Box (Prefabs.Obj ("WallEast", bounds), new Vector3 (c + reach, 500f, c), new Vector3 (10f, 1200f, span));
		Prefabs.Box (Prefabs.Obj ("WallSouth", bounds), new Vector3 (c, 500f, c - reach), new Vector3 (span, 1200f, 10f));
		Prefabs.Box (Prefabs.Obj ("WallNorth", bounds), new Vector3 (c, 500f, c + reach), new Vector3 (span, 1200f, 10f));
	}

	/// Eight spawns a team along its back line (20 m apart: a tank within 10 m blocks one), and
	/// twelve death-match spawns on a ring round the centre, facing it. Game hides their markers.
	static void Spawns ()
	{
		for (int i = 0; i < 8; i++) {
			float x = 130f + 20f * i;
			SpawnPoint ("RedSpawn" + (i + 1), "spawn", true, Ground (x, 40f, 1.5f), Quaternion.identity);
			SpawnPoint ("BlueSpawn" + (i + 1), "spawn", false, Ground (x, Size - 40f, 1.5f), Quaternion.Euler (0f, 180f, 0f));
		}
		for (int i = 0; i < 12; i++) {
			float a = i * 30f * Mathf.Deg2Rad;
			float x = Size / 2f + 140f * Mathf.Sin (a), z = Size / 2f + 140f * Mathf.Cos (a);
			SpawnPoint ("DeathMatchSpawn" + (i + 1), "DeathMatchSpawn", true, Ground (x, z, 1.5f), Quaternion.Euler (0f, i * 30f + 180f, 0f));
		}
	}

	static void SpawnPoint (string name, string tag, bool red, Vector3 position, Quaternion rotation)
	{
		GameObject go = Prefabs.Obj (name, null, position, Vector3.one);
		go.transform.rotation = rotation;
		go.tag = tag;
		Prefabs.Renderer (go, "SpawnMarker");
		go.AddComponent<Spawn> ().red = red;
	}

	/// Each team's base in front of its spawns: red's first, blue's second.
	static List<CapturePoint> CapturePoints ()
	{
		List<CapturePoint> bases = new List<CapturePoint> ();
		bases.Add (Base ("RedBase", true, Ground (Size / 2f, 80f, 0.5f)));
		bases.Add (Base ("BlueBase", false, Ground (Size / 2f, Size - 80f, 0.5f)));
		return bases;
	}

	static CapturePoint Base (string name, bool red, Vector3 position)
	{
		GameObject go = Prefabs.Obj (name, null, position, Vector3.one);
		go.tag = "CapturePoint";
		Prefabs.Renderer (go, red ? "BaseFlagRed" : "BaseFlagBlue");
		CapturePoint point = go.AddComponent<CapturePoint> ();
		point.red = red;
		point.radius = 15f;
		point.health = 40f;
		return point;
	}

	/// A 5 x 5 grid of nodes 80 m apart, each joined to its eight neighbours; each base is joined
	/// both ways with the nodes within 90 m of it.
	static void NodeGraph (List<CapturePoint> bases)
	{
		const int n = 5;
		Node[,] grid = new Node[n, n];
		for (int i = 0; i < n; i++) {
			for (int j = 0; j < n; j++) {
				float x = 40f + 80f * i, z = 40f + 80f * j;
				GameObject go = Prefabs.Obj ("Node" + i + "_" + j, null, Ground (x, z, 1f), Vector3.one);
				go.tag = "Node";
				grid[i, j] = go.AddComponent<Node> ();
			}
		}
		for (int i = 0; i < n; i++)
			for (int j = 0; j < n; j++)
				for (int di = -1; di <= 1; di++)
					for (int dj = -1; dj <= 1; dj++) {
						int a = i + di, b = j + dj;
						if ((di != 0 || dj != 0) && a >= 0 && a < n && b >= 0 && b < n)
							grid[i, j].connectedNodes.Add (grid[a, b]);
					}
		foreach (CapturePoint point in bases) {
			foreach (Node node in grid) {
				if (Bs.ZeroY (node.transform.position - point.transform.position).magnitude <= 90f) {
					point.connectedNodes.Add (node);
					node.connectedNodes.Add (point);
				}
			}
		}
	}

	// ---- HUD ----

	static GameObject UiObj (string name, GameObject parent, float x, float y, float z = 0f, float scale = 1f)
	{
		return Prefabs.Obj (name, parent, new Vector3 (x, y, z), new Vector3 (scale, scale, 1f));
	}

	static UILabel UiLabel (string name, GameObject parent, float x, float y, float size, string text)
	{
		return Prefabs.Label (UiObj (name, parent, x, y, -1f, size), text);
	}

	static UISlicedSprite UiSprite (string name, GameObject parent, float x, float y, float size, string sprite)
	{
		return Prefabs.Sprite (UiObj (name, parent, x, y, 0f, size), sprite, Color.white);
	}

	static void Hud (Game game, Camera hudCamera)
	{
		GameObject root = Prefabs.Obj ("HUD", null, Vector3.zero, new Vector3 (2f / ScreenH, 2f / ScreenH, 2f / ScreenH));
		root.AddComponent<UIPanel> ();
		hudRoot = root;

		// Buttons, in pixels from the screen's bottom-left corner.
		GameObject corner = UiObj ("BottomLeft", root, -ScreenW / 2f, -ScreenH / 2f);
		UISlicedSprite movePad = Button (corner, "movePad", "movePadSprite", "pad", 160f, 100f, 100f, null);
		movePad.transform.parent.GetComponent<HUDButton> ().bottomLeft = true;
		UISlicedSprite dynamicMovePad = UiSprite ("dynamicMovePadSprite", UiObj ("dynamicMovePad", corner, 160f, 160f), 0f, 0f, 160f, "pad");
		UISlicedSprite dynamicMovePad2 = UiSprite ("dynamicMovePad2Sprite", UiObj ("dynamicMovePad2", corner, 160f, 160f), 0f, 0f, 60f, "pad_knob");
		UISlicedSprite fire = Button (corner, "fire", "fireSprite", "button_fire", 120f, ScreenW - 60f, 60f, "Fire");
		fire.transform.parent.GetComponent<HUDButton> ().bottomRight = true;
		UISlicedSprite cameraView = Button (corner, "cameraView", "cameraViewSprite", "button_camera", 80f, ScreenW / 2f, ScreenH - 88f, "CameraViewToggle");
		cameraView.transform.parent.GetComponent<HUDButton> ().top = true;
		UISlicedSprite sniper = Button (corner, "sniper", "sniperSprite", "button_sniper", 80f, 40f, ScreenH / 2f, null);
		sniper.transform.parent.GetComponent<HUDButton> ().left = true;
		UISlicedSprite confirm = Button (corner, "confirm", "confirmSprite", "button_confirm", 100f, ScreenW / 2f, ScreenH / 2f - 160f, "Confirm");
		UISlicedSprite pause = Button (corner, "pause", "pauseSprite", "button_menu_BG", 60f, 40f, ScreenH - 40f, "PausePressed");
		GameObject pauseObject = pause.transform.parent.gameObject;
		UISlicedSprite pauseForeground1 = UiSprite ("pauseForeground1", pauseObject, 0f, 8f, 40f, "button_menu_FG");
		UISlicedSprite pauseForeground2 = UiSprite ("pauseForeground2", pauseObject, 0f, -8f, 40f, "button_menu_FG");
		pauseObject.AddComponent<KillTextHandler> ();

		// The crosshair: Player moves the centre up and down from the bottom centre, and the two
		// rings to where the cannon points; hit indicators hang on the centre.
		GameObject crossAnchor = UiObj ("CrosshairAnchor", root, 0f, -ScreenH / 2f);
		GameObject centerObject = UiObj ("CrosshairCenter", crossAnchor, 0f, ScreenH / 2f, -4f);
		UISlicedSprite crossHairCenter = UiSprite ("crossHairCenter", centerObject, 0f, 0f, 6f, "crosshair_center");
		UITexture reload = UiObj ("ReloadIndicator", centerObject, 0f, 0f, 0f, 48f).AddComponent<UITexture> ();
		reload.material = Prefabs.Mat ("ReloadIndicator");
		reload.mainTexture = Prefabs.Tex ("ReloadIndicator");
		UISlicedSprite crossHair = UiSprite ("crossHair", UiObj ("Crosshair", crossAnchor, 0f, ScreenH / 2f), 0f, 0f, 32f, "crosshair");
		UISlicedSprite crossHairCircle = UiSprite ("crossHairCircle", UiObj ("CrosshairCircle", crossAnchor, 0f, ScreenH / 2f, 0f, 0.2f), 0f, 0f, 200f, "crosshair_circle");

		// Messages in the middle (Game places the win and capture texts and stacks the others by
		// their scale), the name tag above, the round clock at the top.
		GameObject center = UiObj ("Center", root, 0f, 0f);
		game.winText = UiLabel ("WinText", center, 0f, 0f, 48f, "");
		game.captureText = UiLabel ("CaptureText", center, 0f, 0f, 32f, "");
		game.capturingText = UiLabel ("CapturingText", center, 0f, 0f, 32f, "");
		UILabel spawnTimeCounter = UiLabel ("SpawnTimeCounter", center, 0f, 24f, 24f, "");
		UILabel redCapturePoint = UiLabel ("RedCapturePoint", center, 0f, 48f, 24f, "");
		UILabel blueCapturePoint = UiLabel ("BlueCapturePoint", center, 0f, 72f, 24f, "");
		UILabel nameTag = UiLabel ("NameTag", center, 0f, 120f, 22f, "");
		UILabel tankInfo = UiLabel ("TankInfo", center, 0f, 96f, 18f, "");
		UILabel gameEndTimer = UiLabel ("GameEndTimer", UiObj ("Top", root, 0f, ScreenH / 2f), 0f, -24f, 28f, "4:00");

		Radar (corner);
		GameObject chatSystem = ChatSystem (root);
		IngameMenuHandler menu = PauseMenu (root);

		Hud hud = root.AddComponent<Hud> ();
		hud.movePad = movePad;
		hud.dynamicMovePad = dynamicMovePad;
		hud.dynamicMovePad2 = dynamicMovePad2;
		hud.pauseButton = pause;
		hud.pauseButtonForeground1 = pauseForeground1;
		hud.pauseButtonForeground2 = pauseForeground2;
		hud.fireButton = fire;
		hud.cameraView = cameraView;
		hud.sniper = sniper;
		hud.confirmButton = confirm;
		// The button N and M scale in edit mode until a touch picks another: the sniper button,
		// the one movable button the desktop HUD shows.
		hud.scaleButton = sniper.transform.parent;
		hud.crossHair = crossHair;
		hud.crossHairCenter = crossHairCenter;
		hud.crossHairCircle = crossHairCircle;
		hud.reloadIndicator = reload;
		hud.nameTag = nameTag;
		hud.tankInfo = tankInfo;
		hud.blueCapturePoint = blueCapturePoint;
		hud.redCapturePoint = redCapturePoint;
		hud.spawnTimeCounter = spawnTimeCounter;
		hud.gameEndTimer = gameEndTimer;
		hud.uiCamera = hudCamera;
		hud.chatSystem = chatSystem;
		hud.scoreSystem = scoreSystem;
		hud.killTextObj = Prefabs.killText.GetComponent<KillText> ();
		hud.hitIndicatorObject = Prefabs.hitIndicator.GetComponent<HitIndicator> ();
	}

	/// A HUD button: the object HUDButton places (named as its PlayerPrefs keys are) holding the
	/// sprite Hud knows, with the collider NGUI's AddWidgetCollider gives it; a click sends
	/// functionName to the Hud's object.
	static UISlicedSprite Button (GameObject corner, string name, string spriteName, string sprite, float size, float x, float y, string functionName)
	{
		GameObject go = UiObj (name, corner, x, y);
		UISlicedSprite s = UiSprite (spriteName, go, 0f, 0f, size, sprite);
		Prefabs.Box (go, Vector3.zero, new Vector3 (size, size, 1f));
		go.AddComponent<HUDButton> ();
		if (functionName != null)
			Prefabs.Message (go, hudRoot, functionName);
		return s;
	}

	/// The minimap in the top right corner: markers go under its first child, the map sprite
	/// (MinimapBackground, whose scale is the radar's size) is the second.
	static void Radar (GameObject corner)
	{
		GameObject go = UiObj ("radar", corner, ScreenW - 64f, ScreenH - 64f);
		UiObj ("Points", go, 0f, 0f, -1f);
		UISlicedSprite background = Prefabs.Sprite (UiObj ("MinimapBackground", go, 0f, 0f, 0f, 128f), "Minimap", Color.white);
		background.atlas = Prefabs.radarAtlas;
		go.AddComponent<HUDButton> ().upperRight = true;
		Radar radar = go.AddComponent<Radar> ();
		radar.radarAtlas = Prefabs.radarAtlas;
		radar.hillsideMaterial = Prefabs.hillsideRadar;
		radar.desertMaterial = Prefabs.desertRadar;
		radar.currentMapTexture = Prefabs.Tex (mapName + "_Minimap");
		radar.radarSpritePrefab = Prefabs.radarPoint;
		radar.radarWorldRange = 120f;
	}

	/// The chat of an online match: ChatSystem (Hud.chatSystem; InstantiateChat brings in the
	/// ChatBox, which puts itself under it) and the switch that picks off, global or team chat,
	/// with the input field ("ChatInput"). In single player both hide themselves.
	static GameObject ChatSystem (GameObject root)
	{
		GameObject system = UiObj ("ChatSystem", root, 0f, 0f);
		system.AddComponent<InitializeHandler> ();
		system.AddComponent<InstantiateChat> ().ChatBox = Prefabs.chatBox;

		GameObject switchObject = UiObj ("ChatSwitch", system, -ScreenW / 2f + 60f, -ScreenH / 2f + 260f);
		GameObject icons = UiObj ("ChatIcons", switchObject, 0f, 0f);
		UIGrid grid = icons.AddComponent<UIGrid> ();
		grid.cellWidth = 100f;
		SpringPanel spring = icons.AddComponent<SpringPanel> ();
		UiSprite ("ChatOff", icons, 0f, 0f, 48f, "button_chat_off");
		UiSprite ("ChatGlobal", icons, 100f, 0f, 48f, "button_chat_global");
		UISlicedSprite team = UiSprite ("ChatTeam", icons, 200f, 0f, 48f, "button_chat_team");
		// Off, global, team: the strip is dragged onto an icon (ChatIconDrag), and letting go has
		// the switch read where the strip rests (CheckState).
		foreach (Transform icon in icons.transform) {
			Prefabs.Box (icon.gameObject, Vector3.zero, Vector3.one);
			icon.gameObject.AddComponent<ChatIconDrag> ().strip = icons;
			Prefabs.Message (icon.gameObject, switchObject, "CheckState");
		}

		GameObject inputObject = UiObj ("ChatInput", switchObject, 300f, 0f);
		UIInput input = inputObject.AddComponent<UIInput> ();
		input.label = UiLabel ("ChatInputLabel", inputObject, 0f, 0f, 18f, "");
		ChatInput chatInput = inputObject.AddComponent<ChatInput> ();

		ChatSwitchHandler handler = switchObject.AddComponent<ChatSwitchHandler> ();
		handler.iconsTrans = icons.transform;
		handler.grid = grid;
		handler.width = grid.cellWidth / 2f;
		handler.mTrans = switchObject.transform;
		handler.spanel = spring;
		handler.UIinput = input;
		handler.chatInput = chatInput;
		handler.teamSprite = team;
		handler.switchChat = switchObject;
		handler.chatIcons = icons;
		return system;
	}

	/// The pause menu (open at the start: Hud finds it, then closes it): score rows, six a side
	/// (red left, blue right; death match uses all twelve), Resume, the HUD editor and the control
	/// options.
	static IngameMenuHandler PauseMenu (GameObject root)
	{
		GameObject menuObject = UiObj ("IngameMenu", root, 0f, 0f, -10f);
		UiSprite ("Background", menuObject, 0f, 0f, 600f, "white").color = new Color (0f, 0f, 0f, 0.6f);
		UiLabel ("Title", menuObject, 0f, 300f, 36f, "Paused");

		GameObject scores = UiObj ("Scores", menuObject, 0f, 0f);
		scoreSystem = scores;
		UiLabel ("RedTeam", scores, -300f, 240f, 24f, "[b22222]Red Team[-]");
		UiLabel ("BlueTeam", scores, 300f, 240f, 24f, "[4682b4]Blue Team[-]");
		IngameMenuHandler menu = menuObject.AddComponent<IngameMenuHandler> ();
		menu.redSlots = new PlayerStatsSlot[6];
		menu.blueSlots = new PlayerStatsSlot[6];
		for (int i = 0; i < 6; i++) {
			menu.redSlots[i] = Slot (scores, "RedSlot" + (i + 1), -300f, 200f - 40f * i, 1);
			menu.blueSlots[i] = Slot (scores, "BlueSlot" + (i + 1), 300f, 200f - 40f * i, 0);
		}

		Prefabs.Message (MenuButton (menuObject, "Resume", "Resume", 0f, -120f), root, "PausePressed");
		// Edit HUD closes the menu first (Hud refills the touches that edit mode picks buttons by
		// only while it is closed), then turns edit mode on.
		GameObject editHud = MenuButton (menuObject, "EditHUD", "Edit HUD", 0f, -170f);
		Prefabs.Message (editHud, root, "PausePressed");
		Prefabs.Message (editHud, root, "EnableUIEdit");

		GameObject options = UiObj ("Options", menuObject, 0f, -230f);
		Check (options, "MovementStyle", "RotationState", "OnRotationStateToggle", false, -400f);
		Check (options, "DynamicPad", "DynamicPad", "OnDynamicPadToggle", true, -200f);
		Check (options, "DoubleTouchToFire", "DoubleTouchToFire", "OnDoubleTapShootToggle", true, 0f);
		Check (options, "InvertX", "InvertX", "InvertXToggle", false, 200f);
		Check (options, "InvertY", "InvertY", "InvertYToggle", false, 400f);
		return menu;
	}

	/// A score row: number, name, kills, deaths, each a label over an area sprite, and the
	/// highlight behind them.
	static PlayerStatsSlot Slot (GameObject parent, string name, float x, float y, int team)
	{
		GameObject go = UiObj (name, parent, x, y);
		PlayerStatsSlot slot = go.AddComponent<PlayerStatsSlot> ();
		slot.team = team;
		slot.highLight = UiSprite ("HighLight", go, 0f, 0f, 1f, "slot_bg");
		slot.highLight.transform.localScale = new Vector3 (260f, 36f, 1f);
		slot.areaNumber = Area (go, "AreaNumber", -110f, 30f);
		slot.areaName = Area (go, "AreaName", -20f, 140f);
		slot.areaKills = Area (go, "AreaKills", 75f, 40f);
		slot.areaDeaths = Area (go, "AreaDeaths", 115f, 40f);
		slot.number = UiLabel ("Number", go, -110f, 0f, 18f, "");
		slot.name = UiLabel ("Name", go, -20f, 0f, 18f, "");
		slot.kills = UiLabel ("Kills", go, 75f, 0f, 18f, "");
		slot.deaths = UiLabel ("Deaths", go, 115f, 0f, 18f, "");
		return slot;
	}

	static UISlicedSprite Area (GameObject parent, string name, float x, float width)
	{
		UISlicedSprite sprite = UiSprite (name, parent, x, 0f, 1f, "slot_bg");
		sprite.transform.localScale = new Vector3 (width, 32f, 1f);
		return sprite;
	}

	static GameObject MenuButton (GameObject parent, string name, string text, float x, float y)
	{
		GameObject go = UiObj (name, parent, x, y);
		UiSprite ("Background", go, 0f, 0f, 1f, "button_menu_BG").transform.localScale = new Vector3 (220f, 40f, 1f);
		UiLabel ("Label", go, 0f, 0f, 22f, text);
		Prefabs.Box (go, Vector3.zero, new Vector3 (220f, 40f, 1f));
		return go;
	}

	/// An option checkbox: InitCheckBoxValFromPrefs reads its preference and joins it to the Hud.
	static void Check (GameObject parent, string name, string pref, string functionName, bool byDefault, float x)
	{
		GameObject go = UiObj (name, parent, x, 0f);
		UiSprite ("Background", go, 0f, 0f, 24f, "checkbox");
		UiSprite ("Checkmark", go, 0f, 0f, 24f, "checkmark");
		UiLabel ("Label", go, 0f, -30f, 18f, name);
		Prefabs.Box (go, Vector3.zero, new Vector3 (24f, 24f, 1f));
		go.AddComponent<UICheckbox> ().startsChecked = byDefault;
		InitCheckBoxValFromPrefs init = go.AddComponent<InitCheckBoxValFromPrefs> ();
		init.playerPrefName = pref;
		init.functionName = functionName;
		init.enabledByDefault = byDefault;
		init.eventReceiver = hudRoot;
	}
}
