/*
 * Runs one tank in a match, either steered by the local user or as a copy of another client's tank
 * kept in step over Photon. Awake decides whether this copy is controllable and spawns the model:
 * through a buffered RPC when online, or directly when offline. SpawnPlayer then fills in part
 * references, skins and stats. Each LateUpdate, remote copies blend toward the state last read in
 * OnPhotonSerializeView. The controlled tank instead runs the camera, the aim raycast, spotting
 * and shooting. FixedUpdate drives and steers the body, then restores the turret's world rotation
 * and the cannon's local rotation so the aim is not dragged along.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Player : Shared {
	public GameObject[] models;

	private float rotVel;
	/// <summary>
	/// Camera holder Euler angles. y collects horizontal mouse input in CameraUpdates and x is
	/// forced to 0 every frame. SelectCam copies it from the first active camera only once.
	/// </summary>
	private Vector3 camRot;
	internal Transform camT;
	internal Camera camera;
	/// <summary>
	/// Direct children of CamHolder, rebuilt on every SelectCam call. curCam indexes into this
	/// array.
	/// </summary>
	internal Transform[] cameras;
	public Transform CamHolder;
	internal int curCam;
	public Camera sniperCamera;
	public Camera fpsCamera;
	public Camera thirdCamera;
	public Transform fpsRotPoint;
	public Transform thirdRotPoint;
	public bool isControllable;
	/// <summary>
	/// The correct* fields hold the state last received from the owning client. LateUpdate snaps or
	/// blends a remote copy toward it.
	/// </summary>
	private Vector3 correctPlayerPos;
	private Quaternion correctPlayerRot;
	private Vector3 correctTurretPos;
	private Quaternion correctTurretRot;
	private Vector3 correctCannonPos;
	private Quaternion correctCannonRot;
	private Vector3 correctFirePointPos;
	private Quaternion correctFirePointRot;
	private int modelIndex;
	private Quaternion correctCamRot;
	private Vector3 correctCamPos;

	// position tracking
	private Vector3 prevCorrectPlayerPos = Vector3.zero;
	/// <summary>
	/// Taken from the extra Serialize value at the end of each packet, with the previous packet's
	/// value kept in prevCorrectPlayerPos. LateUpdate blends the body toward this position rather
	/// than toward correctPlayerPos.
	/// </summary>
	private Vector3 latestCorrectPlayerPos = Vector3.zero;
	/// <summary>
	/// Photon timestamps of the last two received packets. Their difference is the blend factor in
	/// LateUpdate.
	/// </summary>
	private double prevtime;
	private double timestamp;

	public float rotationSpeed = 30.0f;
	/// <summary>
	/// Slerp weight in FixedUpdate. At 0 the tank keeps its speed-capped horizontal velocity; at 1
	/// it keeps only the part along its forward axis, which removes sideways sliding.
	/// </summary>
	public float friq = 0.1f;
	public float rotVelSupress = 0.96f;
	public float rotVelSupress2 = 0.5f;
	public int defaultCam = 1;
	private bool movingBack;
	internal float shake;
	internal Vector3 shakeVector;
	/// <summary>
	/// Camera index to return to when sniper view is switched off.
	/// </summary>
	private int oldCam;
	private bool sniper;
	/// <summary>
	/// Vertical crosshair position as a fraction of screen height, clamped each frame in
	/// CameraUpdates.
	/// </summary>
	private float cursorY;
	private float lerpz;
	/// <summary>
	/// Smoothed roll angle. The first-person camera tilts only by the difference between the
	/// current roll and this value.
	/// </summary>
	public float oldz;
	/// <summary>
	/// Pad control only: flips driving between forward and reverse. FixedUpdate toggles it when the
	/// requested heading is more than 130 degrees from the camera yaw.
	/// </summary>
	private bool inverse = false;
	/// <summary>
	/// Becomes true on the first LateUpdate of a controllable tank, after the camera is reselected
	/// and audio is initialised.
	/// </summary>
	private bool gameStarted;
	public float sensitivityX;
	public float sensitivityY;
	public float turretRotationSpeed;
	/// <summary>
	/// Extra crosshair-circle scale, computed from the cannon-to-target angle in Raycasts.
	/// </summary>
	public float cursorScale;
	public float tankRotationSpeed;
	public RotationState rotationState;

	private Account account;

	/// <summary>
	/// Turret world rotation and cannon local rotation, saved at the start of FixedUpdate and
	/// written back at its end.
	/// </summary>
	private Quaternion turretTempRot;
	private Quaternion cannonTempRot;
	private Vector3 fpsCamPosition;
	private Vector3 thirdCamPosition;
	private Vector3 thirdRotPos;
	private Vector3 fpsRotPos;

	private AudioListener audioListener;

	private UILabel nameTag;
	private UILabel tankInfo;
	/// <summary>
	/// Seconds since the last target was lost. lastSpotTankId holds that target's view id online or
	/// its bot id offline, with 0 meaning none.
	/// </summary>
	private float nameTagTimer;
	private bool nameTagFade;
	private int lastSpotTankId;

	private bool canShoot;
	/// <summary>
	/// True while this tank is marked spotted because it has just fired online.
	/// </summary>
	private bool shootSpot;
	private bool cameraInitialized;

	/// <summary>
	/// Reads the saved control scheme: 0 selects Def and 1 selects Pad. The default is Pad on
	/// mobile and Def elsewhere. Any other stored value leaves rotationState unchanged.
	/// </summary>
	public void SetRotState() {
		int rStateInt = PlayerPrefs.GetInt("RotationState", Mobile ? 1 : 0);
		if (rStateInt == 0)
			rotationState = RotationState.Def;
		else if (rStateInt == 1)
			rotationState = RotationState.Pad;
	}

	public bool CanShoot() {
		return canShoot;
	}

	/// <summary>
	/// Works only for a controllable tank. Turning it on remembers the current camera, switches to
	/// index 2 and hides all three crosshair parents. Turning it off returns to oldCam, which is 0
	/// if sniper view was never entered.
	/// </summary>
	public void SetSniper(bool on) {
		if (isControllable) {
			sniper = on;
			if (on) {
				oldCam = curCam;
				_Game.crossHairCenter.transform.parent.position = new Vector3(0.5f, 0.5f, 0.0f);
			}
			SelectCam(on ? 2 : oldCam);
			_Game.crossHairCenter.transform.parent.gameObject.SetActive(!on);
			_Game.crossHair.transform.parent.gameObject.SetActive(!on);
			_Game.crossHairCircle.transform.parent.gameObject.SetActive(!on);
		}
	}

	/// <summary>
	/// Activates exactly one child of CamHolder. The index wraps by modulo, so with 4 children
	/// index 4 selects 0. CamHolder needs at least one child, because with none the modulo throws.
	/// </summary>
	public void SelectCam(int index) {
		// Enumerating a Transform yields its direct children, so nested objects are not counted as
		// cameras.
		cameras = CamHolder.Cast<Transform>().ToArray();
		curCam = index % cameras.Length;
		
		for (int i = cameras.Length - 1; i >= 0; i--) {
			cameras[i].gameObject.SetActive(false);
		}
		
		camT = cameras[curCam];
		
		camT.gameObject.SetActive(true);
		
		// Runs once only, so switching rigs keeps the yaw the user has already built up.
		if(!cameraInitialized){
			camRot = camT.rotation.eulerAngles;
			cameraInitialized = true;
		}
		
		camera = camT.GetComponentInChildren<Camera>();

		// Remote copies keep their rigs but never render through them.
		if (!isControllable) {
			camera.enabled = false;
		}
	}

	/// <summary>
	/// The owner calls this with AllBuffered, so every client runs it, including clients that join
	/// later. It replaces any existing model, then sets sensitivity, skins, layers, part references
	/// and stats.
	/// </summary>
	[RPC]
	void SpawnPlayer(string prefabName) {
		// Stored values are doubled, with a floor of 0.25. The default 0.5 gives 1.0, and a stored
		// 0.1 gives 0.2, which is raised to 0.25.
		sensitivityX = PlayerPrefs.GetFloat("SensitivityX", 0.5f) * 2.0f;
		sensitivityY = PlayerPrefs.GetFloat("SensitivityY", 0.5f) * 2.0f;

		if (sensitivityX <= 0.25f) {
			sensitivityX = 0.25f;
		}

		if (sensitivityY <= 0.25f) {
			sensitivityY = 0.25f;
		}

		// The old model is removed with Destroy offline and with PhotonNetwork.Destroy online.
		if (this.model != null && !PhotonNetwork.connected) {
			Destroy(this.model.gameObject);
		} else if (this.model != null && PhotonNetwork.connected) {
			PhotonNetwork.Destroy(this.model.gameObject);
		}

		// Recomputed here because the RPC also runs on clients that do not own the tank. Owners
		// online, and every tank offline, are controllable.
		if (PhotonNetwork.connected && photonView.isMine || !PhotonNetwork.connected) {
			isControllable = true;
		} else {
			isControllable = false;
		}

		Object prefab = Resources.Load(prefabName);

		this.model =
		(GameObject)Instantiate(prefab, this.transform.position,
			this.transform.rotation);
		this.model.transform.parent = this.transform;

		if (PhotonNetwork.connected) {
			this.name = photonView.owner.name;
		}

		if (isControllable) {
			// The condition reduces to being online or having playerFound set. The tank becomes
			// the game's player, and the spectator camera is switched off.
			if (PhotonNetwork.connected || !PhotonNetwork.connected && _Game.playerFound) {
				_Game.player = this;
				_Game.spectatorModeOn = false;
				_Game.cameraObject.GetComponent<Camera>().enabled = false;
			}
			_Game.playerFound = false;
		}

		// Every renderer except the four track renderers gets the skin material. The local tank
		// uses account.skinId. A remote tank uses the skin of the lobby entry whose owner name
		// matches; with no match, the prefab materials stay.
		renderers = model.GetComponentsInChildren<Renderer>();

		if (isControllable) {
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers[i].name != "Lefttrack" && renderers[i].name != "Righttrack" &&
				    renderers[i].name != "LefttrackLOD" && renderers[i].name != "RighttrackLOD") {
					renderers[i].material = account.skins[account.skinId];
				}
			}
		} else if (!isControllable && PhotonNetwork.connected) {
			for (int i = 0; i < _Game.lobbyPlayers.Count; i++) {
				if (_Game.lobbyPlayers[i].photonView.owner.name == this.photonView.owner.name) {
					for (int j = 0; j < renderers.Length; j++) {
						if (renderers[j].name != "Lefttrack" && renderers[j].name != "Righttrack" &&
						    renderers[j].name != "LefttrackLOD" && renderers[j].name != "RighttrackLOD") {
							renderers[j].material = account.skins[_Game.lobbyPlayers[i].GetSkinId()];
						}
					}
					break;
				}
			}
		}

		rand = Random.value;


		for (int i = transforms.Length - 1; i >= 0; i--) {
			transforms[i].gameObject.layer = LayerMask.NameToLayer("Player");
		}

		// The LOD turret and cannon parts are reparented under the main turret and cannon, so
		// later rotations of those two move them as well.
		firePoint = Find("Firepoint");
		turret = Find("turret");
		turretLod1 = Find("turretLOD1");
		turretLod1.parent = turret;
		turretLod2 = Find("turretLOD2");
		turretLod2.parent = turret;
		cannon = Find("cannon");
		cannonLod1 = Find("cannonLOD1");
		cannonLod1.parent = cannon;
		cannonLod2 = Find("cannonLOD2");
		cannonLod2.parent = cannon;
		leftTrack = Find("Lefttrack").GetComponent<MoveTrack>();
		rightTrack = Find("Righttrack").GetComponent<MoveTrack>();
		leftTrackLod = Find("LefttrackLOD").GetComponent<MoveTrack>();
		rightTrackLod = Find("RighttrackLOD").GetComponent<MoveTrack>();

		// Online stats come from the account tank whose name matches selectedTank. If none
		// matches, the stats are left as they were. MaxSpeed is scaled by 16/80, so 60 gives
		// maxVel 12. Each track starts with half the armor.
		if (PhotonNetwork.connected) {
			List<Tank> tanks = account.GetUserTanksInfo();
			for (int i = 0; i < tanks.Count; i++) {
				if (account.selectedTank == tanks[i].TankName) {
					damage = tanks[i].FireDamage;
					maxVel = tanks[i].MaxSpeed / 80.0f * 16.0f;
					force = tanks[i].Power;
					life = initialHealth = tanks[i].Armor;
					rigidbody.mass = tanks[i].Weight;
					fireSpeed = tanks[i].FireSpeed;
					fireRate = tanks[i].FireRate;
					fireRange = tanks[i].FireRange;
					leftTrackArmor = life / 2.0f;
					rightTrackArmor = life / 2.0f;
					turretRotationSpeed = tanks[i].TurretRotationSpeed;
					tankRotationSpeed = tanks[i].TankRotationSpeed;
					break;
				}
			}
		} else {
			damage = model.GetComponent<Tank>().FireDamage;
			maxVel = model.GetComponent<Tank>().MaxSpeed / 80.0f * 16.0f;
			force = model.GetComponent<Tank>().Power;
			life = initialHealth = model.GetComponent<Tank>().Armor;
			rigidbody.mass = model.GetComponent<Tank>().Weight;
			fireSpeed = model.GetComponent<Tank>().FireSpeed;
			fireRate = model.GetComponent<Tank>().FireRate;
			fireRange = model.GetComponent<Tank>().FireRange;
			leftTrackArmor = life / 2.0f;
			rightTrackArmor = life / 2.0f;
			turretRotationSpeed = model.GetComponent<Tank>().TurretRotationSpeed;
			tankRotationSpeed = model.GetComponent<Tank>().TankRotationSpeed;
		}

		classType = model.GetComponent<Tank>().ClassType;
		tankName = model.GetComponent<Tank>().TankName;
		// Drops the last seven characters of the model's TankName. A name shorter than seven
		// characters makes Substring throw.
		tankName = tankName.Substring(0, tankName.Length - 7);
		velMinThreshold = 0.05f;
		// For example, maxVel 12 gives an upper threshold of 3.
		velMaxThreshold = maxVel / 4.0f;

		if (this == null) {
			SpawnPlayer(prefabName);
		}
	}

	/// <summary>
	/// Hides the marker plane by setting its alpha to 0 and finds the Account. It then decides
	/// controllability and spawns the tank: through the RPC for an online owner, from the account's
	/// tank when playerFound is set offline, otherwise from _Game.nextTankModel. Camera rigs are
	/// placed only after spawning, because they need the new turret and cannon.
	/// </summary>
	private void Awake() {
		
		cameraInitialized = false;
		
		alive = true;

		plane.color = new Color(plane.color.r, plane.color.g, plane.color.b, 0.0f);

		account = FindObjectOfType(typeof(Account)) as Account;

		canShoot = true;
		shootSpot = false;
		spotted = spotFade = false;
		spottedTimer = 0.0f;

		plane.depth = 0;

		if (PhotonNetwork.connected && photonView.isMine || !PhotonNetwork.connected) {
			isControllable = true;
		} else {
			isControllable = false;
		}

		if (isControllable) {
			if (PhotonNetwork.connected && photonView.isMine) {
				photonView.RPC("SpawnPlayer", PhotonTargets.AllBuffered, account.GetTankName());
			} else if (_Game.playerFound) {
				SpawnPlayer(account.GetTankName());
			} else {
				SpawnPlayer(_Game.nextTankModel);
			}

			// Size factor for the camera offsets: 0.8 light, 1.1 medium, 1.3 heavy, 1.0 otherwise.
			// A later match overrides an earlier one. For a heavy tank the third-person camera
			// sits 14.625 units back and 2.4375 up.
			float h = 1.0f;

			if (GetComponent<LightTank>() != null) {
				h = 0.8f;
			}

			if (GetComponent<MediumTank>() != null) {
				h = 1.1f;
			}

			if (GetComponent<HeavyTank>() != null) {
				h = 1.3f;
			}

			if (GetComponent<ArtilleryTank>() != null) {
				h = 1.0f;
			}

			fpsRotPoint.position = turret.position;
			fpsRotPoint.GetChild(0).position = cannon.position + (cannon.up - cannon.right) * (0.625f * h);
			fpsCamera.transform.position = fpsRotPoint.GetChild(0).position;
			// The third-person pivot uses CamHolder's x and z and the top of the turret renderer's
			// bounds.
			thirdRotPoint.position = new Vector3(CamHolder.position.x, turret.renderer.bounds.max.y, CamHolder.position.z);
			thirdRotPoint.GetChild(0).position = thirdRotPoint.position;
			thirdCamera.transform.position = thirdRotPoint.position - thirdRotPoint.forward* (11.25f*h) + Vector3.up*(1.875f*h);
			cursorScale = 0.0f;
			gameStarted = false;
			// Two units ahead of the cannon and half a unit up along the fire point. MiscUiUpdates
			// repeats this placement every frame.
			sniperCamera.transform.position = firePoint.position + cannon.forward * 2.0f + firePoint.transform.up * 0.5f;
			if(PhotonNetwork.connected)
				_Game.spectatorModeOn = false;
		}

		if (PhotonNetwork.connected) {
			_Game.PopulatePlayerList();
		}

		// Until the first packet arrives, a remote copy blends toward its own spawn position.
		latestCorrectPlayerPos = transform.position;
	}

	/// <summary>
	/// Writes and reads must keep the same order and count: 15 values, then one Serialize'd
	/// position. Only the owner writes and only other clients read, and both steps are skipped
	/// while a level loads.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting && !Application.isLoadingLevel && photonView.isMine) {
			//We own this player: send the others our data
			stream.SendNext(this.transform.position);
			stream.SendNext(this.transform.rotation);
			stream.SendNext(turret.transform.position);
			stream.SendNext(turret.transform.rotation);
			stream.SendNext(cannon.transform.position);
			stream.SendNext(cannon.transform.rotation);
			stream.SendNext(life);
			stream.SendNext(leftTrackArmor);
			stream.SendNext(rightTrackArmor);
			stream.SendNext(velocity);
			stream.SendNext(red);
			stream.SendNext(camera.transform.rotation);
			stream.SendNext(camera.transform.position);
			stream.SendNext(firePoint.transform.position);
			stream.SendNext(firePoint.transform.rotation);
			// The position is sent a second time. On the receiving side the first copy goes to
			// correctPlayerPos, which is used for snapping, and this copy to
			// latestCorrectPlayerPos, which is used for blending.
			Vector3 clientPos = this.transform.position;
			stream.Serialize(ref clientPos);
		} else if (stream.isReading && !Application.isLoadingLevel && !photonView.isMine) {
			//Network player, receive data
			correctPlayerPos = (Vector3) stream.ReceiveNext();
			correctPlayerRot = (Quaternion) stream.ReceiveNext();
			correctTurretPos = (Vector3) stream.ReceiveNext();
			correctTurretRot = (Quaternion) stream.ReceiveNext();
			correctCannonPos = (Vector3) stream.ReceiveNext();
			correctCannonRot = (Quaternion) stream.ReceiveNext();
			life = (float) stream.ReceiveNext();
			leftTrackArmor = (float) stream.ReceiveNext();
			rightTrackArmor = (float) stream.ReceiveNext();
			velocity = (Vector3) stream.ReceiveNext();
			red = (bool) stream.ReceiveNext();
			correctCamRot = (Quaternion) stream.ReceiveNext();
			correctCamPos = (Vector3) stream.ReceiveNext();
			correctFirePointPos = (Vector3) stream.ReceiveNext();
			correctFirePointRot = (Quaternion) stream.ReceiveNext();
			Vector3 serverPos = Vector3.zero;
			stream.Serialize(ref serverPos);

			// update position descriptors
			prevCorrectPlayerPos = latestCorrectPlayerPos;
			latestCorrectPlayerPos = serverPos;
			prevtime = timestamp;
			timestamp = info.timestamp;
		}
	}

	/// <summary>
	/// Only the receive path sets this, so on the owning client it stays Vector3.zero.
	/// </summary>
	public Vector3 GetCorrectPos() {
		return correctPlayerPos;
	}

	/// <summary>
	/// Hides the marker plane on the local or offline tank, selects the default camera, shows the
	/// crosshair and starts the HUD name tag faded. Online, the owner disables other players'
	/// cameras and a remote copy disables its own listener. Offline, every listener is disabled and
	/// only the game player's is re-enabled.
	/// </summary>
	public void Start() {
		SetRotState();

		if (PhotonNetwork.connected && photonView.isMine) {
			plane.gameObject.SetActive(false);
		} else if (!PhotonNetwork.connected) {
			plane.gameObject.SetActive(false);
		}

		audioListener = GetComponent<AudioListener>();
		
		curCam = defaultCam;

		SelectCam(curCam);
		
		_Game.crossHairCenter.transform.parent.gameObject.SetActive(true);
		_Game.crossHair.transform.parent.gameObject.SetActive(true);
		_Game.crossHairCircle.transform.parent.gameObject.SetActive(true);
		
		nameTag = _Hud.nameTag;
		tankInfo = _Hud.tankInfo;

		nameTag.color = new Color(nameTag.color.r, nameTag.color.g, nameTag.color.b, 0.0f);
		// A timer of 3 with fading on gives alpha 1 − 3, clamped to 0, on the first Raycasts
		// frame.
		nameTagTimer = 3.0f;
		nameTagFade = true;

		position = transform.position;

		_Hud.ToggleButtonsVisible();

		if (PhotonNetwork.connected && photonView.isMine) {
			Camera[] cameras = (Camera[]) FindObjectsOfType(typeof(Camera));
			for (int i = 0; i < cameras.Length; i++) {
				// Roots whose Shared component is not a Player give null and are left alone.
				Player player = cameras[i].transform.root.GetComponent<Shared>() as Player;
				if (player != this && player != null && cameras[i].enabled) {
					cameras[i].enabled = false;
				}
			}
		} else if (PhotonNetwork.connected && !photonView.isMine) {
			AudioListener[] listeners = (AudioListener[]) FindObjectsOfType(typeof(AudioListener));
			for (int i = 0; i < listeners.Length; i++) {
				if (listeners[i] == GetComponent<AudioListener>()) {
					listeners[i].enabled = false;
				}
			}
		} else if (!PhotonNetwork.connected) {
			AudioListener[] listeners = (AudioListener[]) FindObjectsOfType(typeof(AudioListener));
			for (int i = 0; i < listeners.Length; i++) {
				listeners[i].enabled = false;
			}

			_Game.player.GetComponent<AudioListener>().enabled = true;
		}
	}

	public void LateUpdate() {
		// This branch runs only for remote copies while online.
		if (!isControllable && !photonView.isMine && this != null && PhotonNetwork.connected) {
			if (_Game.player != null && plane != null && _Game.player.camera != null)
				plane.transform.LookAt(plane.transform.position +
				                       (plane.transform.position - _Game.player.camera.transform.position));
			else if (_Game != null && _Game.cameraObject != null && plane != null)
				plane.transform.LookAt(plane.transform.position +
				                       (plane.transform.position - _Game.cameraObject.transform.position));

			// Squared distance is compared with 144, so a copy 13 units off snaps into place and
			// one 11 units off is blended.
			if ((correctPlayerPos - transform.position).sqrMagnitude > 12 * 12 ||
			    float.IsNaN(transform.position.x) || float.IsNaN(transform.position.y) || float.IsNaN(transform.position.z)) {
				transform.position = correctPlayerPos;
				transform.rotation = correctPlayerRot;
			}

			if ((correctCamPos - camera.transform.position).sqrMagnitude > 12 * 12 ||
			    float.IsNaN(camera.transform.position.x) || float.IsNaN(camera.transform.position.y) || float.IsNaN(camera.transform.position.z)) {
				camera.transform.position = correctCamPos;
				camera.transform.rotation = correctCamRot;
			}

			if (float.IsNaN(turret.position.x) || float.IsNaN(turret.position.y) || float.IsNaN(turret.position.z) ||
			    float.IsNaN(cannon.position.x) || float.IsNaN(cannon.position.y) || float.IsNaN(cannon.position.z)) {
				turret.position = correctTurretPos;
				turret.rotation = correctTurretRot;
				cannon.position = correctCannonPos;
				cannon.rotation = correctCannonRot;
			}

			// The blend factor is the gap between the last two packets, not the frame time. With
			// packets 0.1 s apart, each frame closes 10% of the remaining distance.
			transform.position = Vector3.Lerp(transform.position, latestCorrectPlayerPos, (float) (timestamp - prevtime));
			transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, (float) (timestamp - prevtime));
			turret.rotation = Quaternion.Lerp(turret.rotation, correctTurretRot, (float) (timestamp - prevtime));
			camera.transform.rotation =
				Quaternion.Lerp(camera.transform.rotation, correctCamRot, (float) (timestamp - prevtime));
			camera.transform.position =
				Vector3.Lerp(camera.transform.position, correctCamPos, (float) (timestamp - prevtime));
			// The cannon quaternion takes x and w from the received cannon rotation and y and z
			// from the just-blended turret rotation.
			cannon.rotation =
				new Quaternion(correctCannonRot.x, turret.rotation.y, turret.rotation.z, correctCannonRot.w);
			firePoint.transform.position = correctFirePointPos;
			firePoint.transform.rotation = correctFirePointRot;
		}

		// The first pass selects the camera and calls InitAudio once. Later passes call
		// UpdateAudio.
		if (_Game != null && !gameStarted && isControllable) {
			if (isControllable) {
				SelectCam(curCam);
				InitAudio();
				gameStarted = true;
			}
		}else if(_Game != null && gameStarted){
			UpdateAudio();
		}

		if (alive) {
			if (shake != 0) {
				// Shake decays by 2 per second, so a shake of 1 lasts half a second. The holder
				// offset eases toward a random point within the current shake radius and returns
				// to zero when shake runs out.
				shake -= Time.deltaTime * 2.0f;
				if (shake < 0.0f) {
					shake = 0.0f;
					CamHolder.localPosition = Vector3.zero;
				} else {
					shakeVector = Vector3.Lerp(shakeVector, shake * Random.insideUnitSphere, 20.0f * Time.deltaTime);
					CamHolder.localPosition = shakeVector;
				}
			}

			if (GetKeyDown(KeyCode.C) || GetKeyDown(KeyCode.Z)) {
				// Cycling skips index 2, the sniper rig, and SelectCam wraps the index. With four
				// rigs the order is 0→1→3→0.
				SelectCam(curCam + 1 == 2 ? curCam + 2 : curCam + 1);
			}

			if (isControllable && !_Hud.GetMenuSystemActive()) {
				MiscUiUpdates();
				CameraUpdates();
				Raycasts();
			}
		}
	}

	/// <summary>
	/// Keeps the sniper camera on the cannon, scales the crosshair circle to 0.2 plus cursorScale,
	/// and hides the HUD labels once the tank is dead.
	/// </summary>
	private void MiscUiUpdates() {
		sniperCamera.transform.position = firePoint.position + cannon.forward * 2.0f + firePoint.transform.up * 0.5f;
		_Game.crossHairCircle.transform.parent.localScale =
			new Vector3(0.2f + cursorScale, 0.2f + cursorScale);
		UpdateShootShake();

		if (!_Hud.GetMenuSystemActive()) {
			_Hud.Update2();
		}

		if (!alive) {
			tankInfo.enabled = false;
			nameTag.enabled = false;
			return;
		}
	}
	
	/// <summary>
	/// Mouse movement is halved in sniper view, then scaled by sensitivity and sign-flipped when
	/// the axis is inverted. Horizontal movement adds to the yaw; vertical movement moves the
	/// cursor by 1% of the value per unit.
	/// </summary>
	private void CameraUpdates() {
		// camera update
		Vector2 mousePos = _Hud.mousePos * (sniper ? 0.5f : 1.0f);
		mousePos.x *= sensitivityX * (_Hud.invertX ? -1 : 1);
		mousePos.y *= sensitivityY * (_Hud.invertY ? -1 : 1);


		camRot.y += mousePos.x * 1.0f;
		camRot.x = 0;

		cursorY += mousePos.y * 0.01f;
		// Maps the turret's pitch angle (0–360) to a signed value. For example, 350 gives −10,
		// which becomes −0.1 after dividing by 100 and clamping to ±0.3. The cursor is then
		// clamped to 0.47–0.8 of the screen.
		Vector3 cursorVector = turret.rotation.eulerAngles;
		float yDiff = 0;
		if (cursorVector.x <= 90.0f) {
			yDiff = cursorVector.x;
		} else if (cursorVector.x <= 180.0f) {
			yDiff = Mathf.Abs(cursorVector.x - 180.0f);
		} else if (cursorVector.x <= 270.0f) {
			yDiff = (180.0f - cursorVector.x);
		} else if (cursorVector.x <= 360.0f) {
			yDiff = (cursorVector.x - 360.0f);
		}

		yDiff /= 100.0f;
		if (yDiff <= -0.3f) {
			yDiff = -0.3f;
		} else if (yDiff >= 0.3f) {
			yDiff = 0.3f;
		}

		cursorY = Mathf.Clamp(cursorY, 0.37f - yDiff, 0.7f - yDiff);
		// Subtracting 5% of the shake offset makes the crosshair shake with the camera.
		_Game.crossHairCenter.transform.parent.localPosition =
			new Vector3(0.0f, cursorY * Screen.height, -4.0f) - shakeVector * 0.05f;

		// rotate camHolder and fps rotate camera
		camT.rotation =
			Quaternion.Euler(new Vector3(0, camRot.y, fps ? rot.eulerAngles.z - oldz : 0));
		oldz = Mathf.LerpAngle(oldz, rot.eulerAngles.z, Time.deltaTime * 10.0f);
		Transform camTransform = camT.GetChild(0);
		Vector3 camVector = camTransform.rotation.eulerAngles;
		camVector.x = camRot.x;
		camTransform.rotation = Quaternion.Euler(camVector);
	}
	
	/// <summary>
	/// Casts through the crosshair centre, mapping UI position to screen, viewport and ray, up to
	/// 3000 units. Hits nearer than the camera's distance from the tank are ignored. Of the rest,
	/// the nearest gives the target and the farthest gives the aim point. If every hit is skipped,
	/// hit keeps its default and closestIndex stays 0.
	/// </summary>
	private void Raycasts() {
		RaycastHit hit;
		hit = new RaycastHit();
		RaycastHit[] targetHits = Physics.RaycastAll(camera.ViewportPointToRay(camera.ScreenToViewportPoint(
			_Hud.uiCamera.WorldToScreenPoint(_Game.crossHairCenter.transform.parent
				.position))), 3000.0f);
		float maxDist = 0.0f;
		float minDist = 3000.0f;
		int closestIndex = 0;
		Shared target = null;

		for (int i = 0; i < targetHits.Length; i++) {
			float dist = targetHits[i].distance;
			if (dist < (camera.transform.position - position).magnitude)
				continue;
			if (targetHits[i].distance < minDist) {
				minDist = targetHits[i].distance;
				closestIndex = i;
			}
			if (targetHits[i].distance > maxDist) {
				hit = targetHits[i];
				maxDist = targetHits[i].distance;
			}
		}

		if (targetHits.Length > 0)
			target = targetHits[closestIndex].collider.transform.root.GetComponent<Shared>();

		// Online, the spot RPC is sent only when the target is not already spotted. Offline, the
		// bot id is used directly.
		if (target != null && target != this) {
			if (PhotonNetwork.connected && !target.spotted) {
				photonView.RPC("PlayerSpotted", PhotonTargets.All, target.photonView.viewID, true);
			} else if (!PhotonNetwork.connected) {
				PlayerSpotted(target.GetBotID(), true);
			}

			nameTagFade = false;
			nameTagTimer = 0.0f;
			nameTag.color = new Color(nameTag.color.r, nameTag.color.g, nameTag.color.b, 1.0f);
			tankInfo.color = new Color(tankInfo.color.r, tankInfo.color.g, tankInfo.color.b, 1.0f);

			if (_Game.teamBattle) {
				nameTag.color = (target.red ? redColor : blueColor);
			} else if (_Game.deathMatch) {
				nameTag.color = yellowColor;
				
			}

			if (PhotonNetwork.connected) {
				nameTag.text = target.photonView.owner.name;
				tankInfo.text = target.classType + ": " + target.tankName;
			} else {
				nameTag.text = target.name;
				tankInfo.text = target.classType + ": " + target.tankName;
			}

			if (PhotonNetwork.connected) {
				lastSpotTankId = target.photonView.viewID;
			} else {
				lastSpotTankId = target.GetBotID();
			}
		} else {
			// One second after the target is lost, the last target is unspotted once and the fade
			// starts. Alpha is then 1 minus the timer, so 0.25 s into the fade gives 0.75.
			if (nameTagTimer >= 1.0f && !nameTagFade) {
				nameTagTimer = 0.0f;
				nameTagFade = true;

				if (lastSpotTankId != 0) {
					if (PhotonNetwork.connected) {
						photonView.RPC("PlayerSpotted", PhotonTargets.All, lastSpotTankId, false);
					} else {
						PlayerSpotted(lastSpotTankId, false);
					}

					lastSpotTankId = 0;
				}
			}

			if (nameTagFade) {
				float a = 1.0f - nameTagTimer;

				if (a <= 0.0f) {
					a = 0.0f;
				}

				nameTag.color = new Color(nameTag.color.r, nameTag.color.g, nameTag.color.b, a);
				tankInfo.color = new Color(tankInfo.color.r, tankInfo.color.g, tankInfo.color.b, a);
			}

			nameTagTimer += Time.deltaTime;
		}

		// move turret towards hit point if cursor is outside of real world
		turret.Rotate(0.0f, AngleSigned(turret.forward, hit.point - turret.position, turret.up) * Time.deltaTime * turretRotationSpeed,
			0.0f);

		// The cannon is pitched only while the aim point is within 63 degrees of the turret's
		// forward axis.
		if (Vector3.Angle(turret.forward, hit.point - turret.position) <= 63.0f) {
			cannon.Rotate(AngleSigned(cannon.forward, hit.point - cannon.position, cannon.right) * Time.deltaTime *
			              turretRotationSpeed, 0.0f, 0.0f);
		}

		// The angle gains a twelfth, is capped at 12 and then divided by 15. An angle of 6 degrees
		// gives 0.433. Any angle above about 11.08 degrees gives 0.8, for a circle scale of 1.0.
		cursorScale = Vector3.Angle(cannon.forward, hit.point - cannon.position);
		// The other two crosshair parts sit where a point 800 units along the cannon appears on
		// screen.
		Vector3 crosshairPos =
			_Hud.uiCamera.ScreenToWorldPoint(camera.WorldToScreenPoint(cannon.position +
			                                                           cannon.forward.normalized * 800.0f));
		crosshairPos.z = 0.0f;
		_Game.crossHair.transform.parent.position = _Game.crossHairCircle.transform.parent.position = crosshairPos;
		cursorScale += (cursorScale / 12.0f);
		if (cursorScale >= 12.0f)
			cursorScale = 12.0f;
		cursorScale /= 15.0f;

		canShoot = Time.time - lastTimeShoot > fireRate;

		// Render crosshair based on tank type and distance from target
		if (_Game != null) {
			if (target != null) {
				// Gray means reloading. Outside deathmatch, red marks a target with a different
				// red flag. In deathmatch, red marks another tank with the same flag. Otherwise
				// the crosshair is green, or black in sniper view.
				_Game.crossHairCenter.color = (canShoot
					? (!_Game.deathMatch
						? target.red != red ? Color.red : !sniper ? Color.green : Color.black
						: target.red == red && target != this ? Color.red : !sniper ? Color.green : Color.black)
					: Color.gray * 0.5f);
			} else {
				_Game.crossHairCenter.color = (canShoot ? Color.green : (Color.gray * 0.5f));
			}
		}

		if (_Hud.GetShoot() && canShoot) {
			// The reload clock restarts even when Shoot is skipped on desktop because the cursor
			// is unlocked. Firing online spots this tank for everyone, and the spot is cleared 0.1
			// s later.
			if (Mobile || (!Mobile && Screen.lockCursor))
				Shoot();
			if (PhotonNetwork.connected) {
				photonView.RPC("PlayerSpotted", PhotonTargets.All, photonView.viewID, true);
				shootSpot = true;
			}
			lastTimeShoot = Time.time;
		} else if (Time.time - lastTimeShoot > 0.1f && shootSpot) {
			shootSpot = false;
			if (PhotonNetwork.connected) {
				photonView.RPC("PlayerSpotted", PhotonTargets.All, photonView.viewID, false);
			}
		}

		Bs.Log(inverse);
	}

	public bool fps {
		// True when the active rig is named "fps" or "sniper".
		get { return camT.name == "fps" || camT.name == "sniper"; }
	}

	public void FixedUpdate() {
		// move in body orientation
		if (isControllable && alive) {
			turretTempRot = turret.rotation;
			cannonTempRot = cannon.localRotation;

			Vector3 flatForward = ZeroY(transform.forward).normalized;

			// move eases toward zero unless the HUD supplies input.
			move = Vector3.Lerp(move, Vector3.zero, Time.deltaTime);

			if (_Hud.move != Vector3.zero)
				move = _Hud.move;

			// Driving force is applied only within 0.05 s of the last collision contact.
			if (Time.time - groundedTime < 0.05f) {
				Vector3 angles = transform.eulerAngles;
				// Tilt is the average of pitch and roll, folded into 0–180. Above 45 degrees the
				// force drops to zero. For example, tilts of 10 and 20 give p = 0.15 and a force
				// factor of 0.85 × 1.25 = 1.0625.
				float xRotation = Mathf.Abs(angles.x);
				float zRotation = Mathf.Abs(angles.z);

				if (xRotation > 180) {
					xRotation = 360 - xRotation;
				}

				if (zRotation > 180) {
					zRotation = 360 - zRotation;
				}

				float p = (zRotation + xRotation) / 2.0f;

				if (p > 45.0f) {
					p = 100.0f;
				}

				p /= 100.0f;

				// Pad pushes forward unless inverse is set. Def pushes backward unless upArrow is
				// held.
				if ((rotationState == RotationState.Pad && (_Hud.upArrow || _Hud.downArrow || move.magnitude > 0.5f)) ||
				    (rotationState != RotationState.Pad && Mathf.Abs(move.z) > 0.5f)) {
					rigidbody.AddForce(transform.forward.normalized * move.magnitude * 
					                   force *((1.0f - p) * 1.25f) * (rotationState == RotationState.Pad
					                   ? !inverse ? 1 : -1
					                   : _Hud.upArrow ? 1 : -1));
				}
			}

			// The speed cap runs from half of maxVel when both tracks are destroyed to the full
			// maxVel when they are intact. With maxVel 12 and track armor at half the initial
			// health, the cap is 9.
			float allowedVelocity = (maxVel / 2.0f) + (maxVel / 2.0f) * ((leftTrackArmor + rightTrackArmor) / initialHealth);
			Vector3 flatVelocity = Vector3.Project(ZeroY(rigidbody.velocity), flatForward.normalized);
			flatVelocity = Vector3.Slerp(Vector3.ClampMagnitude(ZeroY(rigidbody.velocity), allowedVelocity), flatVelocity, friq);
			rigidbody.velocity = new Vector3(flatVelocity.x, rigidbody.velocity.y, flatVelocity.z);

			velocity = rigidbody.velocity;
			Stabilize();

			// Forward is a unit vector, so this is true once the backward speed exceeds 0.9.
			movingBack = Vector3.Dot(transform.forward, rigidbody.velocity) < -0.9f;

			Chain();

			//rotate body, up-steer
			float steerRotation = 0f;

			if (rotationState == RotationState.Pad) {
				if (move.magnitude > 0.5f) {
					Vector3 tankRotateDir = rot.eulerAngles;

					if (inverse) {
						tankRotateDir.y += 180.0f;
					}

					// The step is the negated amount LerpAngle moves from camRot.y toward the
					// requested heading. On desktop it is clamped to ±1 degree per step.
					steerRotation = -Mathf.DeltaAngle(camRot.y,
						                Mathf.LerpAngle(camRot.y,
							                tankRotateDir.y - Quaternion.LookRotation(move).eulerAngles.y,
							                Time.fixedDeltaTime * tankRotationSpeed));

					if (!Mobile) {
						steerRotation = Mathf.Clamp(steerRotation, -1.0f, 1.0f);
					}

					if (Mathf.Abs(Mathf.DeltaAngle(camRot.y,
						    tankRotateDir.y - Quaternion.LookRotation(move).eulerAngles.y)) > 130.0f) {
						inverse = !inverse;
					}

					transform.Rotate(0.0f, steerRotation, 0.0f);
				}
			} else {
				if (move.magnitude > 0.5f) {
					Vector3 tankRotateDir = rot.eulerAngles;
					// For example, move.x 1, a 0.02 s step and speed 1 give 1.7 degrees per step.
					steerRotation = move.x * Time.fixedDeltaTime * tankRotationSpeed * 85.0f;
					transform.Rotate(0.0f, steerRotation, 0.0f);
				}
			}

			// Restoring these keeps the aim independent of the body's turning and of physics.
			turret.rotation = turretTempRot;
			cannon.localRotation = cannonTempRot;
		}
	}

	/// <summary>
	/// Copies combat state, parts and identity to a new Bot, then removes the reverb zone, the
	/// camera rig and this component.
	/// </summary>
	public void ConvertToBot() {
		Bot b = gameObject.AddComponent<Bot>();
		b.alive = alive;
		b.red = red;
		b.plane = plane;
		b.firePoint = firePoint;
		b.blackMaterial = blackMaterial;
		b.cannon = cannon;
		b.turret = turret;
		b.model = model;
		b.turretLod1 = turretLod1;
		b.turretLod2 = turretLod2;
		b.cannonLod1 = cannonLod1;
		b.cannonLod2 = cannonLod2;
		b.renderers = renderers;
		b.maxVel = maxVel;
		b.force = force;
		b.fireSpeed = fireSpeed;
		b.damage = damage;
		b.life = life;
		b.fireRate = fireRate;
		b.fireRange = fireRange;
		b.initialHealth = initialHealth;
		b.leftTrackArmor = leftTrackArmor;
		b.rightTrackArmor = rightTrackArmor;
		b.rightTrack = rightTrack;
		b.leftTrack = leftTrack;
		b.leftTrackLod = leftTrackLod;
		b.rightTrackLod = rightTrackLod;
		b.classType = classType;
		b.tankName = tankName;
		b.SetBotID(GetBotID());
		b.botName = botName;
		b.singlePlayerID = singlePlayerID;
		b.m_hitText = m_hitText;
		b.velMinThreshold = 0.05f;
		b.velMaxThreshold = maxVel / 4.0f;

		Destroy(GetComponent<AudioReverbZone>());

		Destroy(CamHolder.gameObject);
		Destroy(this);
	}

	public new void OnDestroy() {
		if (_Game != null)
			_Game.players.Remove(this);
	}

	/// <summary>
	/// Speed is signed by movingBack. Above 1 the tracks use gear 1, below −1 they use gear 2 at
	/// the absolute speed, and otherwise they idle. Turning near standstill runs the tracks in
	/// opposite gears at three times the speed, swapped while reversing.
	/// </summary>
	protected void Chain() {
		float speed = (movingBack ? -1 : 1) * rigidbody.velocity.magnitude;

		if (speed > 1.0f) {
			leftTrack.speed = speed;
			leftTrack.GearStatus = 1;
			rightTrack.speed = speed;
			rightTrack.GearStatus = 1;
			leftTrackLod.speed = speed;
			leftTrackLod.GearStatus = 1;
			rightTrackLod.speed = speed;
			rightTrackLod.GearStatus = 1;
		} else if (speed < -1.0f) {
			leftTrack.speed = -speed;
			leftTrack.GearStatus = 2;
			rightTrack.speed = -speed;
			rightTrack.GearStatus = 2;
			leftTrackLod.speed = -speed;
			leftTrackLod.GearStatus = 2;
			rightTrackLod.speed = -speed;
			rightTrackLod.GearStatus = 2;
		} else {
			leftTrack.GearStatus = 0;
			rightTrack.GearStatus = 0;
			leftTrackLod.GearStatus = 0;
			rightTrackLod.GearStatus = 0;

			if (_Hud.leftArrow || _Hud.rightArrow) {
				leftTrack.speed = speed * 3.0f;
				leftTrackLod.speed = speed * 3.0f;
				int tL = (_Hud.leftArrow ? 1 : 2);
				int tR = (_Hud.leftArrow ? 2 : 1);
				leftTrack.GearStatus = (movingBack ? tL : tR);
				rightTrack.speed = speed * 3.0f;
				rightTrack.GearStatus = (movingBack ? tR : tL);
				leftTrackLod.GearStatus = (movingBack ? tL : tR);
				rightTrackLod.speed = speed * 3.0f;
				rightTrackLod.GearStatus = (movingBack ? tR : tL);
				rotVel *= rotVelSupress;
			}
		}
	}

	/// <summary>
	/// Tilts the up axis ahead by a tenth of the angular speed in degrees; for example, 1 rad/s
	/// gives about 5.7 degrees. The cross product with world up is then applied as a levelling
	/// torque scaled by 25.
	/// </summary>
	private void Stabilize() {
		float intensity = 0.5f, stabilizeSpeed = 5;
		Vector3 axis = rigidbody.angularVelocity;
		Vector3 projected = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * intensity / stabilizeSpeed, axis) * transform.up;
		Vector3 cross = Vector3.Cross(projected, Vector3.up);
		rigidbody.AddTorque(cross * stabilizeSpeed * stabilizeSpeed);
	}

	public new void OnCollisionStay(Collision collisionInfo) {
		// Any contact counts as grounded for FixedUpdate's 0.05 s check.
		groundedTime = Time.time;
	}

	public new void OnApplicationQuit() {
	}
}
