// The prefabs of the match, built in code as Unity's project would hold them, registered for
// Resources.Load and PhotonNetwork.Instantiate under the names the scripts use: the tank models
// (TankModels.cs), the Player, the shell, BotDummy, the kill feed line, damage number and hit
// indicator, the radar marker, the networked spawns, the effects, and the online objects
// (LobbyPlayer, ChatBox). Art is a blank placeholder: an empty Material, Texture or AudioClip with
// its name. The scene builders (MapScene.cs) use the same helpers for their objects.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs
{
	// Made while Register runs: assets outside the scene (Host.NewPrefab) instead of scene objects.
	static bool asset;

	// Shared assets.
	public static UIFont font;
	public static UIAtlas hudAtlas;
	public static UIAtlas radarAtlas;
	public static Material blackMaterial;
	public static Material hillsideRadar;
	public static Material desertRadar;
	public static Texture[] trackTextures;

	// Prefabs the scenes point their inspector fields at.
	public static GameObject player;
	public static GameObject ball;
	public static GameObject botDummy;
	public static GameObject killText;
	public static GameObject hitText;
	public static GameObject hitIndicator;
	public static GameObject radarPoint;
	public static GameObject fire;
	public static GameObject muzzleFlash;
	public static GameObject impactExplosion;
	public static GameObject terrainExplosion;
	public static GameObject chatBox;
	public static GameObject lobbyPlayer;
	public static GameObject errorPopup;

	/// Sprite names of the HUD atlas (NGUI sprites the scripts and scenes name).
	static readonly string[] hudSprites = {
		"button_menu_BG", "button_menu_FG", "button_menu_FG_red", "button_menu_FG_blue",
		"button_fire", "button_camera", "button_sniper", "button_confirm", "pad", "pad_knob",
		"crosshair", "crosshair_center", "crosshair_circle", "hit_indicator", "health_plane",
		"white", "button_chat_off", "button_chat_global", "button_chat_team", "button_chat_team_red",
		"button_chat_team_blue", "buttons_gamemode_dark", "buttons_gamemode_light", "slot_bg",
		"checkbox", "checkmark",
	};

	public static void Register ()
	{
		asset = true;
		try {
			Assets ();
			TankModels.Register ();
			Effects ();
			Match ();
			Online ();
		} finally {
			asset = false;
		}
	}

	/// The match's sounds, by the names Ball, Shared and Game play them (blank placeholders).
	static readonly string[] matchClips = {
		"he88hit_explosion", "rockfly", "LT_EngDies01", "LT_EngRunning01", "LT_EngStationary01",
		"Ardo - Tank Battle One Loop", "Ardo - Tank Battle Two Loop",
	};

	static void Assets ()
	{
		foreach (string clip in matchClips)
			Host.RegisterResource (clip, Clip (clip));
		for (int i = 1; i <= 6; i++)
			Host.RegisterResource ("LT_EngRev0" + i, Clip ("LT_EngRev0" + i));
		foreach (string gun in new[] { "MkVI", "Medium", "Heavy" })
			for (int i = 1; i <= 4; i++)
				Host.RegisterResource (gun + "_GunFire0" + i, Clip (gun + "_GunFire0" + i));
		GameObject fontObject = Obj ("Font", null);
		font = fontObject.AddComponent<UIFont> ();
		Host.RegisterResource ("UI/Font", fontObject);

		GameObject hudAtlasObject = Obj ("HudAtlas", null);
		hudAtlas = hudAtlasObject.AddComponent<UIAtlas> ();
		hudAtlas.spriteMaterial = Mat ("HudAtlas");
		foreach (string sprite in hudSprites)
			AddSprite (hudAtlas, sprite, 64, 8);
		Host.RegisterResource ("UI/HudAtlas", hudAtlasObject);

		GameObject radarAtlasObject = Obj ("RadarAtlas", null);
		radarAtlas = radarAtlasObject.AddComponent<UIAtlas> ();
		hillsideRadar = Mat ("RadarHillSide");
		desertRadar = Mat ("RadarDesert");
		radarAtlas.spriteMaterial = hillsideRadar;
		AddSprite (radarAtlas, "Minimap", 256, 0);
		foreach (string marker in new string[] { "RadarRedPlayer", "RadarBluePlayer", "RadarRedFriend", "RadarBlueFriend",
			"RadarRedEnemy", "RadarBlueEnemy", "RadarDeath" })
			AddSprite (radarAtlas, marker, 16, 0);
		Host.RegisterResource ("UI/RadarAtlas", radarAtlasObject);

		blackMaterial = Mat ("Black");
		trackTextures = new Texture[4];
		for (int i = 0; i < trackTextures.Length; i++)
			trackTextures[i] = Tex ("track" + i);
	}

	static void AddSprite (UIAtlas atlas, string name, float size, float border)
	{
		UIAtlas.Sprite sprite = new UIAtlas.Sprite ();
		sprite.name = name;
		sprite.outer = new Rect (0f, 0f, size, size);
		sprite.inner = new Rect (border, border, size - 2f * border, size - 2f * border);
		atlas.spriteList.Add (sprite);
	}

	/// Particle effects: the muzzle flash, the two explosions (one-shot bursts, each removes itself
	/// when its particles stop) and the fire on a destroyed tank (it loops and goes with the tank).
	static void Effects ()
	{
		fire = Effect ("Fire", false);
		muzzleFlash = Effect ("MuzzleFlash", true);
		impactExplosion = Effect ("ImpactExplosion", true);
		terrainExplosion = Effect ("TerrainExplosion", true);
	}

	static GameObject Effect (string name, bool autoDestroy)
	{
		GameObject go = Obj (name, null);
		ParticleSystem particles = go.AddComponent<ParticleSystem> ();
		if (autoDestroy) {
			// A one-shot burst: emits for half a second, its particles live one second.
			particles.loop = false;
			particles.duration = 0.5f;
			particles.startLifetime = 1f;
			go.AddComponent<AutoDestroy> ();
		}
		Host.RegisterResource (name, go);
		return go;
	}

	static void Match ()
	{
		// The shell: flies by itself and finds its hits by raycasts (no collider of its own).
		ball = Obj ("Ball", null);
		ball.AddComponent<PhotonView> ();
		Renderer (ball, "Shell");
		Ball b = ball.AddComponent<Ball> ();
		b.shootingEffect = muzzleFlash;
		b.impactExplosion = impactExplosion;
		b.terrainExplosion = terrainExplosion;
		Host.RegisterResource ("Ball", ball);

		botDummy = Obj ("BotDummy", null);
		botDummy.AddComponent<BotDummy> ();
		Host.RegisterResource ("BotDummy", botDummy);

		// Damage number: Shared.ShowHitText scales the root and writes the label below it.
		hitText = Obj ("HitText", null);
		GameObject hitLabelObject = Obj ("Label", hitText);
		HitText ht = hitLabelObject.AddComponent<HitText> ();
		ht.hitText = Label (hitLabelObject, "");
		Host.RegisterResource ("HitText", hitText);

		// The red cone towards the shooter (Hud.CreateHitIndicator scales it by 128).
		hitIndicator = Obj ("HitIndicator", null);
		HitIndicator hi = hitIndicator.AddComponent<HitIndicator> ();
		GameObject cone = Obj ("cone", hitIndicator, new Vector3 (0f, 0.4f, 0f), new Vector3 (0.5f, 0.5f, 1f));
		hi.cone = Sprite (cone, "hit_indicator", new Color (1f, 0f, 0f, 1f));
		Host.RegisterResource ("HitIndicator", hitIndicator);

		// A kill feed line: "killer  destroyed  killed".
		killText = Obj ("KillText", null);
		KillText kt = killText.AddComponent<KillText> ();
		kt.killerText = Label (Obj ("killerText", killText, new Vector3 (55f, 20f, -1f), new Vector3 (20f, 20f, 1f)), "");
		kt.killerText.lineWidth = 200;
		kt.destroyText = Label (Obj ("destroyText", killText, new Vector3 (255f, 20f, -1f), new Vector3 (20f, 20f, 1f)), "destroyed");
		kt.destroyText.lineWidth = 110;
		kt.killedText = Label (Obj ("killedText", killText, new Vector3 (370f, 20f, -1f), new Vector3 (20f, 20f, 1f)), "");
		kt.killedText.lineWidth = 200;
		Host.RegisterResource ("KillText", killText);

		radarPoint = Obj ("Radarpoint", null);
		UISlicedSprite point = radarPoint.AddComponent<UISlicedSprite> ();
		point.atlas = radarAtlas;
		point.spriteName = "RadarRedPlayer";
		radarPoint.AddComponent<Radarpoint> ();
		Host.RegisterResource ("Radarpoint", radarPoint);

		// The spawns the master puts in place of the scene's (Game.Awake, online).
		NetworkSpawn ("spawn2", "spawn");
		NetworkSpawn ("DeathMatchSpawn2", "DeathMatchSpawn");

		// A pop-up message that removes itself after 4 s.
		errorPopup = Obj ("ErrorPopup", null);
		errorPopup.AddComponent<ErrorScript> ();
		Label (Obj ("Message", errorPopup, Vector3.zero, new Vector3 (24f, 24f, 1f)), "Error");
		Host.RegisterResource ("ErrorPopup", errorPopup);

		player = PlayerPrefab ();
		Host.RegisterResource ("Player", player);
	}

	static void NetworkSpawn (string name, string tag)
	{
		GameObject go = Obj (name, null);
		go.tag = tag;
		go.AddComponent<PhotonView> ();
		Renderer (go, "SpawnMarker");
		go.AddComponent<Spawn> ();
		Host.RegisterResource (name, go);
	}

	/// The tank body of players and bots: a rigidbody with the listener, an idle camera, the camera rig (CamHolder:
	/// "fps", "third", "sniper", each with its camera as child 0) and the spot marker over it.
	/// SpawnPlayer puts the model (a TankModels prefab) under it.
	static GameObject PlayerPrefab ()
	{
		GameObject go = Obj ("Player", null);
		go.AddComponent<PhotonView> ();
		Rigidbody body = go.AddComponent<Rigidbody> ();
		body.mass = 20f;
		body.useGravity = true;
		go.AddComponent<AudioListener> ();
		go.AddComponent<AudioReverbZone> ();
		// The tank's own camera (Component.camera of the tank, which Radar turns its map by): it
		// renders nothing, the rig's cameras do.
		go.AddComponent<Camera> ().enabled = false;

		GameObject camHolder = Obj ("CamHolder", go);
		GameObject fps = Obj ("fps", camHolder, new Vector3 (0f, 2f, 0f), Vector3.one);
		Camera fpsCamera = CameraObject ("fpsCamera", fps, new Vector3 (0f, 0f, 0f));
		GameObject third = Obj ("third", camHolder, new Vector3 (0f, 2.5f, 0f), Vector3.one);
		Camera thirdCamera = CameraObject ("thirdCamera", third, new Vector3 (0f, 1.875f, -11.25f));
		GameObject sniper = Obj ("sniper", camHolder, new Vector3 (0f, 2f, 0f), Vector3.one);
		Camera sniperCamera = CameraObject ("sniperCamera", sniper, new Vector3 (0f, 0f, 2f));
		sniperCamera.fieldOfView = 20f;

		GameObject planeObject = Obj ("plane", go, new Vector3 (0f, 4f, 0f), new Vector3 (2f, 0.3f, 1f));
		UISlicedSprite plane = Sprite (planeObject, "health_plane", Color.white);

		Player p = go.AddComponent<Player> ();
		p.CamHolder = camHolder.transform;
		p.fpsRotPoint = fps.transform;
		p.thirdRotPoint = third.transform;
		p.fpsCamera = fpsCamera;
		p.thirdCamera = thirdCamera;
		p.sniperCamera = sniperCamera;
		p.plane = plane;
		p.blackMaterial = blackMaterial;
		p.m_hitText = hitText;
		p.models = new GameObject[0];
		p.defaultCam = 1;
		p.sensitivityX = 1f;
		p.sensitivityY = 1f;
		p.turretRotationSpeed = 2f;
		p.tankRotationSpeed = 0.5f;
		return go;
	}

	static Camera CameraObject (string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = Obj (name, parent, localPosition, Vector3.one);
		Camera camera = go.AddComponent<Camera> ();
		camera.fieldOfView = 60f;
		camera.nearClipPlane = 0.3f;
		camera.farClipPlane = 3000f;
		return camera;
	}

	/// What online play brings in through PhotonNetwork: the player's lobby entry and the chat box
	/// of a match (ChatSender puts it under the scene's "ChatSystem").
	static void Online ()
	{
		lobbyPlayer = Obj ("LobbyPlayer", null);
		lobbyPlayer.AddComponent<PhotonView> ();
		lobbyPlayer.AddComponent<LobbyPlayer> ();
		Host.RegisterResource ("LobbyPlayer", lobbyPlayer);

		chatBox = Obj ("ChatBox", null);
		chatBox.AddComponent<PhotonView> ();
		InitializeHandler init = chatBox.AddComponent<InitializeHandler> ();
		init.OtherComponentCallsMe = true;
		GameObject chat = Obj ("Chat", chatBox, new Vector3 (-600f, -150f, 0f), Vector3.one);
		UILabel chatLabel = Label (Obj ("ChatLabel", chat, Vector3.zero, new Vector3 (18f, 18f, 1f)), "");
		chatLabel.maxLineCount = 6;
		chatLabel.lineWidth = 500;
		GameObject listObject = Obj ("TextList", chat, new Vector3 (0f, 120f, 0f), Vector3.one);
		UITextList list = listObject.AddComponent<UITextList> ();
		list.textLabel = Label (Obj ("TextListLabel", listObject, Vector3.zero, new Vector3 (18f, 18f, 1f)), "");
		UILabel inputLabel = Label (Obj ("InputLabel", chat, new Vector3 (0f, -30f, 0f), new Vector3 (18f, 18f, 1f)), "");
		NGUIChat nguiChat = chatBox.AddComponent<NGUIChat> ();
		nguiChat.chatLabel = chatLabel;
		nguiChat.maxLines = 6;
		ChatSender sender = chatBox.AddComponent<ChatSender> ();
		sender.chatLabel = chatLabel;
		sender.inputLabel = inputLabel;
		sender.textList = list;
		sender.nguiChatScreenHandler = nguiChat;
		sender.child = chat;
		sender.chatTeam = chat;
		Host.RegisterResource ("ChatBox", chatBox);

		// Game makes one on KeypadDivide (a leftover debug key): an input field of its own.
		GameObject chatInputPrefab = Obj ("ChatInputPrefab", null);
		chatInputPrefab.AddComponent<PhotonView> ();
		UIInput input = chatInputPrefab.AddComponent<UIInput> ();
		input.label = Label (Obj ("Label", chatInputPrefab, Vector3.zero, new Vector3 (18f, 18f, 1f)), "");
		chatInputPrefab.AddComponent<ChatInput> ();
		Host.RegisterResource ("ChatInputPrefab", chatInputPrefab);
	}

	// ---- helpers shared with the scene builders ----

	/// A new object (an asset while Register runs, else a scene object), under parent at the
	/// origin of its space.
	public static GameObject Obj (string name, GameObject parent)
	{
		return Obj (name, parent, Vector3.zero, Vector3.one);
	}

	public static GameObject Obj (string name, GameObject parent, Vector3 localPosition, Vector3 localScale)
	{
		GameObject go = asset ? Host.NewPrefab (name) : new GameObject (name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = localScale;
		return go;
	}

	public static Material Mat (string name)
	{
		Material m = new Material (Shader.Find ("Diffuse"));
		m.name = name;
		return m;
	}

	public static Texture Tex (string name)
	{
		Texture t = new Texture ();
		t.name = name;
		return t;
	}

	public static AudioClip Clip (string name)
	{
		AudioClip c = new AudioClip ();
		c.name = name;
		return c;
	}

	public static MeshRenderer Renderer (GameObject go, string material)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer> ();
		r.material = Mat (material);
		return r;
	}

	public static BoxCollider Box (GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.center = center;
		box.size = size;
		return box;
	}

	public static UILabel Label (GameObject go, string text)
	{
		UILabel label = go.AddComponent<UILabel> ();
		label.font = font;
		label.text = text;
		return label;
	}

	public static UISlicedSprite Sprite (GameObject go, string spriteName, Color color)
	{
		UISlicedSprite sprite = go.AddComponent<UISlicedSprite> ();
		sprite.atlas = hudAtlas;
		sprite.spriteName = spriteName;
		sprite.color = color;
		return sprite;
	}

	public static UIButtonMessage Message (GameObject go, GameObject target, string functionName)
	{
		UIButtonMessage message = go.AddComponent<UIButtonMessage> ();
		message.target = target;
		message.functionName = functionName;
		return message;
	}
}
