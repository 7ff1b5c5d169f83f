/*
 * Runs the in-game HUD for touch and desktop play. Start reads saved preferences to choose between
 * a fixed or dynamic move pad and between a fire button or double-tap shooting, then sets widget
 * visibility and team color. Update handles the pause keys, the button-layout editor (drag,
 * pinch-scale, clamp to screen), the reload indicator and hit indicators. Update2 refreshes
 * `touches`, computes `move` through UpdateMove and the look delta `mousePos` through
 * GetMouseMobile, and only then records this frame's touches into previousTouches. GetShoot and
 * GetMouseButton turn touches or the mouse into fire requests, and kill texts are stacked under
 * the pause button's parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hud : Bs {

	/// <summary>
	/// When on, GetMouseMobile accepts a look delta only if its magnitude exceeds the last accepted
	/// one by less than NoiseRemover and the last phase seen was Moved.
	/// </summary>
	public bool EnableNoiseRemover = false;
	public float NoiseRemover;
	/// <summary>
	/// Phase of the last touch that passed the noise check in GetMouseMobile without being
	/// consumed.
	/// </summary>
	public TouchPhase oldTouchPhase;
	private float oldDeltaMagnitude;

	// enable this to get rid of those ugly jumps in direction
	public bool touch2 = true;
	/// <summary>
	/// When true, look deltas accumulate in mobilemove, which FixedUpdate decays. When false,
	/// GetMouseMobile returns the first qualifying raw delta directly.
	/// </summary>
	public bool EnableSmooth = true;
	private float mobileSmooth = 0.15f;
	/// <summary>
	/// Smoothed look accumulator. Written in GetMouseMobile and multiplied by 0.65 on each
	/// FixedUpdate.
	/// </summary>
	private Vector2 mobilemove;

	/// <summary>
	/// Last frame's touches, indexed by fingerId % 20. Finger ids 3 and 23 therefore share a slot.
	/// </summary>
	private Touch[] previousTouches = new Touch[20];

	// gui stuffs
	public UISlicedSprite movePad;
	/// <summary>
	/// With the dynamic pad, dynamicMovePad is the base placed where the move touch begins, and
	/// dynamicMovePad2 is the knob that follows the drag within a radius.
	/// </summary>
	public UISlicedSprite dynamicMovePad;
	public UISlicedSprite dynamicMovePad2;
	public UISlicedSprite pauseButton;
	public UISlicedSprite pauseButtonForeground1;
	public UISlicedSprite pauseButtonForeground2;
	public UISlicedSprite fireButton;
	public UISlicedSprite cameraView;
	public UISlicedSprite sniper;
	public UISlicedSprite confirmButton;
	public UISlicedSprite crossHair;
	public UISlicedSprite crossHairCenter;
	public UISlicedSprite crossHairCircle;
	public UITexture reloadIndicator;
	public UILabel nameTag;
	public UILabel tankInfo;
	public UILabel blueCapturePoint;
	public UILabel redCapturePoint;
	public UILabel spawnTimeCounter;
	public UILabel gameEndTimer;

	public Camera uiCamera;

	/// <summary>
	/// Recomputed in Update2 by comparing movePad's local x with half the screen width. It chooses
	/// which rectangle can start movement and which side of the screen counts for looking and
	/// double-tap shooting.
	/// </summary>
	public bool padOnLeft = true;
	/// <summary>
	/// Layout edit mode. While true, buttons can be dragged and scaled and all gameplay input is
	/// ignored.
	/// </summary>
	private bool edit = false;

	/// <summary>
	/// Per-frame look delta: mouse axes on desktop, or the result of GetMouseMobile on touch or in
	/// edit mode.
	/// </summary>
	internal Vector2 mousePos;
	/// <summary>
	/// Movement direction on the XZ plane, normalized to length 1 or zero. Forward is +z.
	/// </summary>
	internal Vector3 move;

	public Transform scaleButton;
	/// <summary>
	/// Widgets that can be dragged in edit mode and clamped by LimitButtonPositions. ChangeColor
	/// adds colliders to their parents.
	/// </summary>
	internal List<UISlicedSprite> buttons = new List<UISlicedSprite>();

	private bool dynamicPadEnabled;

	private Vector2 padDeltaMove;

	/// <summary>
	/// Screen size at construction, used by the desktop scale formula in ScaleButton.
	/// </summary>
	private Vector2 originalResolution = new Vector2(Screen.width, Screen.height);

	private float padSize;

	private Vector3 padPosition;

	private int padOffset = 0;

	/// <summary>
	/// Screen-space regions where a move touch may begin: the bottom half of the left third, or of
	/// the right third for dynamicPadRect2. On 1920x1080 they span x 0 to 640 and x 1280 to 1920,
	/// both with y 0 to 540.
	/// </summary>
	private Rect dynamicPadRect = new Rect(0f, 0f, Screen.width / 3f, Screen.height / 2f);
	private Rect dynamicPadRect2 = new Rect((Screen.width / 3f) * 2f, 0f, Screen.width / 3f, Screen.height / 2f);

	public Vector2 touchPoint;
	/// <summary>
	/// Indexed by fingerId. GetTouch sets an entry while that finger is over a button and clears it
	/// on Ended or Canceled, so such fingers cannot start movement.
	/// </summary>
	private bool[] occupied = new bool[100];

	/// <summary>
	/// Digital directions derived from `move` at the end of UpdateMove, with a 0.1 dead zone.
	/// </summary>
	internal bool downArrow = false;
	internal bool upArrow = false;
	internal bool leftArrow = false;
	internal bool rightArrow = false;

	/// <summary>
	/// Double-tap state for GetShootTouch: the time of the last accepted tap and whether the next
	/// tap would be the first of a pair.
	/// </summary>
	private Touch lastShootTouch;
	private float lastTouchTime;
	private float currentTime;
	private bool firstTouch;
	public bool doubleTapToShoot;
	/// <summary>
	/// Finger that owns movement, and the last time it was processed. The finger is dropped if it
	/// goes unprocessed for longer than two frame deltas.
	/// </summary>
	private int moveFingerId;
	private float moveTouchTime;
	public bool invertX;
	public bool invertY;

	private IngameMenuHandler menuSystem;
	private bool LastDown = false;

	// for chat & score systems
	public GameObject chatSystem, scoreSystem;

	// KillText objects
	public KillText killTextObj;

	private Color redColor = new Color(178.0f / 255.0f, 34.0f / 255.0f, 34.0f / 255.0f, 1.0f);
	private Color blueColor = new Color(70.0f / 255.0f, 130.0f / 255.0f, 180.0f / 255.0f, 1.0f);

	// HitIndicator objects
	private List<HitIndicator> hitIndicatorList;
	public HitIndicator hitIndicatorObject;

	internal float[,,] oldAlphaMaps { get; set; }

	/// <summary>
	/// Runs in Awake so the chat system is initialized before any Start method runs.
	/// </summary>
	public void Awake() {
		chatSystem.GetComponent<InitializeHandler>().Initialize();
	}

	public void Start() {

		LastDown = false;
		moveFingerId = 0;
		moveTouchTime = 0.0f;

		// The menu is looked up and closed before preferences are applied, so GetMenuSystemActive
		// reports false during the visibility setup below.
		menuSystem = (IngameMenuHandler)FindObjectOfType(typeof(IngameMenuHandler));
		menuSystem.DisableMenu();

		// Preference keys default to 1, 1, 0 and 0. The same keys are written by the toggle
		// handlers at the end of the class.
		dynamicPadEnabled = PlayerPrefs.GetInt("DynamicPad", 1) == 1 ? true : false;

		doubleTapToShoot = PlayerPrefs.GetInt("DoubleTouchToFire", 1) == 1 ? true : false;
		invertX = PlayerPrefs.GetInt("InvertX", 0) == 1 ? true : false;
		invertY = PlayerPrefs.GetInt("InvertY", 0) == 1 ? true : false;

		lastTouchTime = 0.0f;
		firstTouch = true;

		hitIndicatorList = new List<HitIndicator>();

		// A second Hud destroys itself here, after its fields were read but before it touches any
		// shared widgets or colors.
		if (FindObjectsOfType(typeof(Hud)).Length > 1) {
			Destroy(gameObject);
			return;
		}

		confirmButton.transform.parent.gameObject.SetActive(false);
		buttons.AddRange(new[] { fireButton, cameraView, movePad, sniper });

		if (dynamicPadEnabled) {
			movePad.transform.parent.gameObject.SetActive(false);
			dynamicMovePad.transform.parent.gameObject.SetActive(true);
			dynamicMovePad2.transform.parent.gameObject.SetActive(true);
		}
		else if (!dynamicPadEnabled) {
			movePad.transform.parent.gameObject.SetActive(true);
			dynamicMovePad.transform.parent.gameObject.SetActive(false);
			dynamicMovePad2.transform.parent.gameObject.SetActive(false);
			// The fixed pad is drawn half transparent.
			movePad.color = new Color(movePad.color.r, movePad.color.g, movePad.color.b, 0.5f);
		}

		if (doubleTapToShoot) {
			fireButton.transform.parent.gameObject.SetActive(false);
		}
		else if (!doubleTapToShoot) {
			fireButton.transform.parent.gameObject.SetActive(true);
		}

		// Applies the combined visibility rules once the pad and fire choices are set.
		ToggleButtonsVisible();

		// Team color online comes from the lobby entry this client owns: GetTeam() true gives red,
		// otherwise blue. Offline, the bot dummy flagged isPlayer decides through its red field.
		if (_Game.lobbyPlayers.Count > 0 && PhotonNetwork.connected && _Game.teamBattle) {
			for (int i = 0; i < _Game.lobbyPlayers.Count; i++) {
				if (_Game.lobbyPlayers[i].photonView.isMine) {
					if (_Game.lobbyPlayers[i].GetTeam() == true) {
						ChangeColor(redColor);
					}
					else {
						ChangeColor(blueColor);
					}
				}
			}
		}

		if (_Game.botDummys.Count > 0 && !PhotonNetwork.connected && _Game.teamBattle) {
			for (int i = 0; i < _Game.botDummys.Count; i++) {
				if (_Game.botDummys[i].isPlayer) {
					if (_Game.botDummys[i].red) {
						ChangeColor(redColor);
					}
					else {
						ChangeColor(blueColor);
					}
				}
			}
		}
	}

	/// <summary>
	/// Only the two exact team colors swap the pause foreground sprites. Color.red (used in edit
	/// mode) and Color.white leave them unchanged, because Color.red differs from redColor's
	/// 178/255 red channel. Update calls this every frame, so widget colliders are added for each
	/// button on every call.
	/// </summary>
	private void ChangeColor(Color color) {
		if (color == redColor) {
			pauseButtonForeground1.spriteName = "button_menu_FG_red";
			pauseButtonForeground2.spriteName = "button_menu_FG_red";
		}
		else if (color == blueColor) {
			pauseButtonForeground1.spriteName = "button_menu_FG_blue";
			pauseButtonForeground2.spriteName = "button_menu_FG_blue";
		}
		movePad.color = color;
		dynamicMovePad.color = color;
		dynamicMovePad2.color = color;
		fireButton.color = color;
		cameraView.color = color;
		sniper.color = color;
		for (int i = 0; i < buttons.Count; i++) {
			NGUITools.AddWidgetCollider(buttons[i].transform.parent.gameObject);
		}
	}

	/// <summary>
	/// Resets double-tap timing so a tap from the previous level cannot pair with a new one.
	/// </summary>
	public void OnLevelWasLoaded() {
		lastTouchTime = 0.0f;
		firstTouch = true;
	}

	// Creates a HitIndicator Object, that shows the direction of a fired shot with a red cone
	public void CreateHitIndicator(Vector3 shooterPos, string shooterName) {
		HitIndicator hitIndicator = (HitIndicator)Instantiate(hitIndicatorObject, Vector3.zero, Quaternion.identity);
		hitIndicator.transform.parent = crossHairCenter.transform.parent;
		hitIndicator.transform.localPosition = Vector3.zero;
		hitIndicator.transform.localScale = Vector3.one;
		float angle = Mathf.RoundToInt(GetAngle(shooterPos) + 180.0f);
		Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
		hitIndicator.transform.rotation = rotation;
		Vector2 position = FindScreenPosition(shooterPos);
		hitIndicator.transform.localPosition = new Vector3(position.x, position.y, -2.1f);
		hitIndicator.transform.localScale = hitIndicator.transform.localScale * 128f;

		hitIndicator.SetStartingPosition(shooterPos);
		hitIndicatorList.Add(hitIndicator);
	}

	/// <summary>
	/// Re-aims each live indicator toward its stored shooter position. Destroyed indicators compare
	/// equal to null through Unity's overloaded ==, and they are removed with i-- so the element
	/// shifted into that slot is not skipped.
	/// </summary>
	private void UpdateHitIndicators() {
		for (int i = 0; i < hitIndicatorList.Count; i++) {
			HitIndicator h = hitIndicatorList[i];
			if (h != null) {
				Vector2 position = FindScreenPosition(h.GetStartingPosition());
				h.transform.localPosition = new Vector3(position.x, position.y, -2.1f);
				float angle = Mathf.RoundToInt(GetAngle(h.GetStartingPosition()) + 180.0f);
				Quaternion rotation = Quaternion.AngleAxis(angle, Vector3.forward);
				h.transform.rotation = rotation;
			}

			if (h == null) {
				hitIndicatorList.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Returns the bearing of a world point from the player, measured from the camera's forward on
	/// the XZ plane, in the range 0 to 360. It returns 0 when there is no player.
	/// </summary>
	private float GetAngle(Vector3 position) {
		if (_Game.player != null) {
			Vector2 forward = new Vector2(_Game.player.camera.transform.forward.x, _Game.player.camera.transform.forward.z);
			Vector2 playerPos = new Vector2(_Game.player.position.x, _Game.player.position.z);
			Vector2 point = new Vector2(position.x, position.z);
			float angle = Vector2.Angle(forward, point - playerPos);

			// the angle is only between 0 and 180, but not above. So the point could either be in front or back and we wouldnt know. This fixes that.
			Vector3 cross = Vector3.Cross(forward, point - playerPos);
			if (cross.z < 0) angle = 360 - angle;

			return angle;
		}
		else return 0.0f;
	}

	/// <summary>
	/// Adds 90 degrees so a bearing of 0 (ahead) maps to (0,128) at the top of the circle. A
	/// bearing of 270 (right) gives 360 degrees, which is (128,0), and 90 (left) gives (-128,0).
	/// </summary>
	private Vector2 FindScreenPosition(Vector3 position) {
		if (_Game.player != null) {
			float angle = GetAngle(position) * Mathf.Deg2Rad + (Mathf.PI / 2.0f);
			float scale = 128.0f;
			return new Vector2(Mathf.Cos(angle) * scale, Mathf.Sin(angle) * scale);
		}
		else return Vector2.zero;
	}

	// Creates a new KillText that appears on top right screen
	public void CreateKillText(string killerName, string killedName, bool killedRed) {
		// Builds colored NGUI-tagged names, then stacks the new entry below the lowest existing
		// kill text.
		KillText killText = (KillText)Instantiate(killTextObj, Vector3.zero, Quaternion.identity);
		killText.transform.parent = pauseButton.transform.parent;
		killText.transform.localPosition = Vector3.zero;
		killText.transform.localScale = Vector3.one;

		string killerColor = string.Empty;
		string killedColor = string.Empty;

		// Highlights the local player's name. The killer is checked first, so only one of the two
		// names gets it.
		if (!PhotonNetwork.connected) { // singeplayer
			if (killerName == _Game.player.botName) {
				killerColor = "[7cfc00]";
			}
			else if (killedName == _Game.player.botName) {
				killedColor = "[7cfc00]";
			}
		}
		else if (PhotonNetwork.connected) { // multiplayer
			for (int i = 0; i < _Game.lobbyPlayers.Count; i++) {
				if (_Game.lobbyPlayers[i].photonView.isMine) {
					if (_Game.lobbyPlayers[i].photonView.owner.name == killerName) {
						killerColor = "[7cfc00]";
						break;
					}
					else if (_Game.lobbyPlayers[i].photonView.owner.name == killedName) {
						killedColor = "[7cfc00]";
						break;
					}
				}
			}
		}

		// Fills only names still uncolored, so the local highlight takes precedence over team
		// colors. The killer is assumed to be on the opposite team from the victim.
		if (_Game.teamBattle) {
			if (killedRed && killerColor == string.Empty) {
				killerColor = "[4682b4]"; //blue team color
			}
			if (killedRed && killedColor == string.Empty) {
				killedColor = "[b22222]"; //red team color
			}
			if (!killedRed && killerColor == string.Empty) {
				killerColor = "[b22222]"; //red team color
			}
			if (!killedRed && killedColor == string.Empty) {
				killedColor = "[4682b4]"; //blue team color
			}
		}
		else if (_Game.deathMatch) {
			if (killerColor == string.Empty) {
				killerColor = "[F5CD49]"; //single player - yellow
			}
			if (killedColor == string.Empty) {
				killedColor = "[F5CD49]"; //single player - yellow
			}
		}

		// "[-]" closes the NGUI color tag so the color does not leak past the name.
		killText.killerText.text = killerColor + killerName + "[-]";
		killText.killedText.text = killedColor + killedName + "[-]";

		// Position is the lowest previousPos.y among current entries, or basePos if none exist.
		// Example: if the lowest previousPos is y=100 and addPos is (0,30,0), the new text sits at
		// 100 and its previousPos becomes 70, where the next one will go.
		KillTextHandler handler = pauseButton.transform.parent.GetComponent<KillTextHandler>();
		Vector3 pos = killText.killerText.transform.localPosition;
		int lowIndex = 0;
		if (handler.killTexts.Count == 0) {
			pos = handler.basePos;
		}
		else {
			for (int i = 0; i < handler.killTexts.Count; i++) {
				if (handler.killTexts[i].previousPos.y < handler.killTexts[lowIndex].previousPos.y) {
					lowIndex = i;
				}
			}
			pos = handler.killTexts[lowIndex].previousPos;
		}
		killText.killerText.transform.localPosition = pos;

		killText.goalPos = pos;
		killText.previousPos = pos - handler.addPos;

		handler.killTexts.Add(killText);
	}

	/// <summary>
	/// Spectating outside edit mode hides controls and the crosshair. Otherwise this restores only
	/// the crosshair, the camera toggle on mobile and the pause button when the menu is closed. The
	/// move and fire pads are left as they are.
	/// </summary>
	public void SetSpectateButtons(bool spectatorModeOn) {
		if (spectatorModeOn == true && edit == false) {
			movePad.transform.parent.gameObject.SetActive(false);
			dynamicMovePad.transform.parent.gameObject.SetActive(false);
			dynamicMovePad2.transform.parent.gameObject.SetActive(false);
			fireButton.transform.parent.gameObject.SetActive(false);
			cameraView.transform.parent.gameObject.SetActive(false);
			confirmButton.transform.parent.gameObject.SetActive(false);
			crossHair.transform.parent.gameObject.SetActive(false);
			crossHairCenter.transform.parent.gameObject.SetActive(false);
			crossHairCircle.transform.parent.gameObject.SetActive(false);
		}
		else {
			if (Mobile) {
				cameraView.transform.parent.gameObject.SetActive(true);
			}
			crossHair.transform.parent.gameObject.SetActive(true);
			crossHairCenter.transform.parent.gameObject.SetActive(true);
			crossHairCircle.transform.parent.gameObject.SetActive(true);
			if (!GetMenuSystemActive()) {
				pauseButton.transform.parent.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Applies visibility in layers where later blocks override earlier ones: hide for the dynamic
	/// pad, double tap or the open menu; hide the aim widgets when not editing; show gameplay
	/// widgets when not spectating and the menu is closed; finally hide every touch widget on
	/// desktop. Nothing happens without a player.
	/// </summary>
	public void ToggleButtonsVisible() {
		if (_Game != null && _Game.player != null) {
			// In edit mode the fixed movePad is shown for dragging even when the dynamic pad is
			// chosen, and both dynamic pad pieces are hidden.
			if (dynamicPadEnabled || (GetMenuSystemActive() && !edit)) {
				if (!edit) {
					movePad.transform.parent.gameObject.SetActive(false);
					movePad.GetComponent<UISlicedSprite>().enabled = false;
				}
				else if (edit) {
					movePad.transform.parent.gameObject.SetActive(true);
					movePad.GetComponent<UISlicedSprite>().enabled = true;
					dynamicMovePad.transform.parent.gameObject.SetActive(false);
					dynamicMovePad2.transform.parent.gameObject.SetActive(false);
				}
				dynamicMovePad.transform.parent.gameObject.SetActive(false);
				dynamicMovePad2.transform.parent.gameObject.SetActive(false);
			}
			if (doubleTapToShoot || (GetMenuSystemActive() && !edit)) {
				if (!edit) {
					fireButton.transform.parent.gameObject.SetActive(false);
					fireButton.GetComponent<UISlicedSprite>().enabled = false;
				}
				else if (edit) {
					fireButton.transform.parent.gameObject.SetActive(true);
					fireButton.GetComponent<UISlicedSprite>().enabled = true;
				}
			}
			// The crosshair, camera toggle and sniper are hidden here and shown again below only
			// when not spectating and the menu is closed.
			if (!edit) {
				crossHair.transform.parent.gameObject.SetActive(false);
				crossHairCenter.transform.parent.gameObject.SetActive(false);
				crossHairCircle.transform.parent.gameObject.SetActive(false);

				cameraView.transform.parent.gameObject.SetActive(false);

				sniper.transform.parent.gameObject.SetActive(false);
			}
			if (GetMenuSystemActive()) {
				pauseButton.transform.parent.gameObject.SetActive(false);
			}

			if (!_Game.GetSpectatorMode()) {
				if (!GetMenuSystemActive()) {
					if (!dynamicPadEnabled) {
						movePad.transform.parent.gameObject.SetActive(true);
						movePad.GetComponent<UISlicedSprite>().enabled = true;
					}
					else if (!edit) {
						dynamicMovePad.transform.parent.gameObject.SetActive(true);
						dynamicMovePad2.transform.parent.gameObject.SetActive(true);
					}
					if (!doubleTapToShoot) {
						fireButton.transform.parent.gameObject.SetActive(true);
						fireButton.GetComponent<UISlicedSprite>().enabled = true;
					}

					cameraView.transform.parent.gameObject.SetActive(true);

					sniper.transform.parent.gameObject.SetActive(true);

					crossHair.transform.parent.gameObject.SetActive(true);
					crossHairCenter.transform.parent.gameObject.SetActive(true);
					crossHairCircle.transform.parent.gameObject.SetActive(true);
				}
			}

			if (!GetMenuSystemActive()) {
				pauseButton.transform.parent.gameObject.SetActive(true);
			}

			// On desktop no touch controls remain visible. Sniper, pause and crosshair follow the
			// menu state.
			if (!_Game.Mobile) {
				movePad.transform.parent.gameObject.SetActive(false);
				dynamicMovePad.transform.parent.gameObject.SetActive(false);
				dynamicMovePad2.transform.parent.gameObject.SetActive(false);
				fireButton.transform.parent.gameObject.SetActive(false);
				cameraView.transform.parent.gameObject.SetActive(false);
				confirmButton.transform.parent.gameObject.SetActive(false);
				if (GetMenuSystemActive()) {
					sniper.transform.parent.gameObject.SetActive(false);
					pauseButton.transform.parent.gameObject.SetActive(false);
					crossHair.transform.parent.gameObject.SetActive(false);
					crossHairCenter.transform.parent.gameObject.SetActive(false);
					crossHairCircle.transform.parent.gameObject.SetActive(false);
				}
				else {
					sniper.transform.parent.gameObject.SetActive(true);
					pauseButton.transform.parent.gameObject.SetActive(true);
					crossHair.transform.parent.gameObject.SetActive(true);
					crossHairCenter.transform.parent.gameObject.SetActive(true);
					crossHairCircle.transform.parent.gameObject.SetActive(true);
				}
			}
		}
	}

	private void Update() {
		if (Input.GetKeyDown(KeyCode.Tab)) {
			PausePressed();
		}
		// The cursor is unlocked only while the desktop menu is open. Otherwise it is locked and
		// `move` is zeroed.
		if (GetMenuSystemActive() && !Mobile) {
			Screen.lockCursor = false;
		}
		else {
			move = Vector3.zero;
			if (!Mobile) {
				Screen.lockCursor = true;
			}
		}

		// Edit mode each frame: tints the widgets red, lets a touch on a button select it for
		// scaling, and clamps all buttons to the screen.
		if (edit) {
			ChangeColor(Color.red);
			sniper.transform.parent.collider.enabled = true;
			ToggleButtonsVisible();
			for (int i = 0; i < buttons.Count; i++) {
				if (GetTouch(buttons[i])) {
					// A button is dragged only with exactly one touch, so a two-finger pinch
					// scales the selected button without moving it.
					if (touches.Length > 0 && touches.Length < 2) {
						buttons[i].transform.parent.position =
							uiCamera.ScreenToWorldPoint(touchPoint);
					}
					SetButton(buttons[i].transform.parent);
				}
			}
			ScaleButton();
			LimitButtonPositions();
			if (!confirmButton.transform.parent.gameObject.activeSelf) {
				confirmButton.transform.parent.gameObject.SetActive(
					!confirmButton.transform.parent.gameObject.activeSelf);
			}
			// Clears `touches` so nothing else reads edit-mode touches as gameplay input until
			// Update2 refreshes them.
			touches = new Touch[0];
		}
		else {
			if (_Game.player != null && _Game.player.red && _Game.teamBattle) {
				ChangeColor(redColor);
			}
			else if (_Game.player != null && !_Game.player.red && _Game.teamBattle) {
				ChangeColor(blueColor);
			}
			else if (_Game.player != null && _Game.deathMatch) {
				ChangeColor(Color.white);
			}
			sniper.transform.parent.collider.enabled = false;
		}

		// reload indicator 
		if (reloadIndicator != null && _Game != null && _Game.player != null) {
			// The cutoff falls from 1.001 right after a shot to 0.001 once fireRate has elapsed.
			// Example: fireRate 2, one second after a shot: 1.001 - 0.5 = 0.501.
			reloadIndicator.material.SetFloat("_Cutoff", 1.001f - Mathf.Clamp01((Time.time - _Game.player.lastTimeShoot) / _Game.player.fireRate));
			reloadIndicator.material.color = new Color(1.0f, 1.0f, 1.0f, 0.75f);
		}

		if (Input.GetKeyDown(KeyCode.Escape) && Mobile) {
			PausePressed();
		}

		UpdateHitIndicators();
	}

	/// <summary>
	/// padOnLeft is refreshed first because UpdateMove and GetMouseMobile both branch on it. While
	/// the menu handler is not yet found, the frame only retries the lookup and reads no input.
	/// </summary>
	public void Update2() {
		padOnLeft = movePad.transform.parent.localPosition.x <= Screen.width / 2 ? true : false;

		if (menuSystem == null) {
			menuSystem = (IngameMenuHandler)FindObjectOfType(typeof(IngameMenuHandler));
		}
		else {
			// On desktop a single default Touch stands in, so the touch loops still run once.
			touches = Mobile ? Input.touches : new Touch[1];

			UpdateMove();

			if (!Mobile && !edit) {
				mousePos = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
			}
			else {
				mousePos = GetMouseMobile();
			}

			for (int i = 0; i < touches.Length; i++) {
				// Stores this frame's touches by fingerId modulo 20 only after UpdateMove and
				// GetMouseMobile have run. That way previousTouches still holds the previous frame's touch
				// while the delta is computed. Moving this loop above those calls would make every
				// touch2 delta zero.
				previousTouches[touches[i].fingerId % 20] = touches[i];
			}
		}
	}

	/// <summary>
	/// Leaves edit mode, persists the layout through the menu, hides the confirm button and
	/// restores normal visibility.
	/// </summary>
	private void Confirm() {
		edit = false;
		SavePositions();
		confirmButton.transform.parent.gameObject.SetActive(false);
		ToggleButtonsVisible();
	}

	private void CameraViewToggle() {
		if (!edit) {
			// Alternates curCam between 0 and 1.
			_Player.SelectCam((_Player.curCam + 1) % 2);
		}
	}

	private void Fire() {
		if (!edit && _Player.CanShoot()) {
			_Player.Shoot();
			_Player.lastTimeShoot = Time.time;
		}
	}

	private void PausePressed() {
		// Closing the menu also leaves edit mode and reapplies sensitivity as the saved value
		// doubled, with a floor of 0.25. Example: a saved 0.1 becomes 0.2, which is raised to
		// 0.25, and the default 0.5 becomes 1.0.
		if (menuSystem.gameObject.activeSelf) {
			if (edit) {
				edit = !edit;
			}
			menuSystem.DisableMenu();
			ToggleButtonsVisible();
			if (_Player != null) {
				_Player.sensitivityX = PlayerPrefs.GetFloat("SensitivityX", 0.5f) * 2.0f;
				_Player.sensitivityY = PlayerPrefs.GetFloat("SensitivityY", 0.5f) * 2.0f;
				if (_Player.sensitivityX <= 0.25f) {
					_Player.sensitivityX = 0.25f;
				}
				if (_Player.sensitivityY <= 0.25f) {
					_Player.sensitivityY = 0.25f;
				}
			}
		}
		else if (!menuSystem.gameObject.activeSelf) {
			menuSystem.EnableMenu();
			ToggleButtonsVisible();
			move = Vector3.zero;
		}
	}

	public void FixedUpdate() {
		// Decays the smoothed look delta each physics step. After five steps about 0.116 of it
		// remains.
		mobilemove *= 0.65f;
	}

	/// <summary>
	/// Only touches on the look side count: x &gt; width/3 when the pad is on the left, otherwise x
	/// &lt; width - width/2.5. For 1920 pixels that is x &gt; 640 or x &lt; 1152. The first touch
	/// that is Moved or Stationary is used.
	/// </summary>
	public Vector2 GetMouseMobile() {
		float baseRes = 0.5f;
		float baseSpeed = 0.6f;
		for (int i = 0; i < touches.Length; i++) {
			// With touch2 on, the delta is measured against the position stored in previousTouches for the same
			// finger. Touch.deltaPosition is not used in that case.
			Vector2 deltaMove = touch2 ? touches[i].position - previousTouches[touches[i].fingerId % 20].position : touches[i].deltaPosition;
			if ((padOnLeft ? touches[i].position.x > Screen.width / 3.0f : touches[i].position.x < Screen.width - (Screen.width / 2.5f)) && !edit) {
				if (EnableNoiseRemover == false || deltaMove.magnitude - oldDeltaMagnitude < NoiseRemover) {
					if (EnableNoiseRemover == false || oldTouchPhase == TouchPhase.Moved) {
						if (touches[i].phase == TouchPhase.Moved || touches[i].phase == TouchPhase.Stationary) {
							oldDeltaMagnitude = deltaMove.magnitude;
							if (!EnableSmooth) {
								return new Vector3(deltaMove.x * baseSpeed, deltaMove.y * baseRes * 0.5f, 0.0f);
							}
							Vector2 fixedMove = deltaMove;
							fixedMove.y /= 2;
							// Example: a delta of (10,8) becomes (10,4), adds (4,1.6) to
							// mobilemove, and with an empty accumulator returns (2.4,0.8).
							mobilemove += fixedMove * 0.4f;
							break;
						}
					}
					oldTouchPhase = touches[i].phase;
				}
			}
		}
		if (!EnableSmooth) {
			return Vector2.zero;
		}
		return new Vector2(mobilemove.x * baseSpeed, mobilemove.y * baseRes);
	}

	/// <summary>
	/// Tests touches in order and stops at the first one over the button. Every touch tested
	/// updates occupied and possibly touchPoint as a side effect.
	/// </summary>
	public bool GetTouch(UISlicedSprite button, params TouchPhase[] phase) {
		bool ret = false;
		for (int i = 0; i < touches.Length; i++) {
			ret = GetTouch(touches[i], button, phase);
			if (ret) {
				break;
			}
		}
		return ret;
	}

	/// <summary>
	/// Circular hit test around the button's parent, with radius equal to half of the sprite x
	/// scale times the parent x scale. Example: sprite scale 200 and parent 0.5 give a 50-pixel
	/// radius. Squared distances avoid a square root.
	/// </summary>
	public bool GetTouch(Touch touch, UISlicedSprite button, params TouchPhase[] phase) {
		Vector2 uiPos = uiCamera.WorldToScreenPoint(button.transform.parent.position);
		float distSqr = (touch.position - new Vector2(uiPos.x, uiPos.y)).sqrMagnitude;
		if (button.transform.localScale.x * button.transform.parent.localScale.x / 2.0f * (button.transform.localScale.x * button.transform.parent.localScale.x / 2.0f) > distSqr) {
			occupied[touch.fingerId] = true;
		}
		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
			occupied[touch.fingerId] = false;
		}

		bool found = false;
		for (int i = 0; i < phase.Length; i++) {
			if (touch.phase == phase[i]) {
				found = true;
				break;
			}
		}
		// touchPoint records any touch with a matching phase, even when it misses the button. The
		// edit drag in Update relies on it being set on a hit.
		if (phase.Length == 0 || found) {
			touchPoint = touch.position;
			return button.transform.localScale.x * button.transform.parent.localScale.x / 2.0f * (button.transform.localScale.x * button.transform.parent.localScale.x / 2.0f) > distSqr;
		}
		return false;
	}

	/// <summary>
	/// Movement only begins with a Began touch inside the pad-side rectangle that is not over a
	/// button and not in edit mode. That finger is then followed by the second branch.
	/// </summary>
	public void UpdateMove() {
		if (!Input.GetMouseButtonDown(1)) {
			LastDown = false;
		}
		move = Vector3.zero;
		if (Mobile) {
			for (int i = 0; i < touches.Length; i++) {
				if ((padOnLeft ? dynamicPadRect.Contains(touches[i].position) : dynamicPadRect2.Contains(touches[i].position)) && !edit && !occupied[touches[i].fingerId] && (touches[i].phase == TouchPhase.Began)) {
					moveFingerId = touches[i].fingerId;
					moveTouchTime = Time.time;

					Vector2 originPad = Vector2.zero;

					Vector3 originLocal = Vector3.zero;
					if (!dynamicPadEnabled) {
						originLocal = movePad.transform.parent.localPosition;
						originPad = new Vector2(originLocal.x, originLocal.y);
					}
					else {
						originLocal = dynamicMovePad.transform.parent.localPosition;
						originPad = new Vector2(originLocal.x, originLocal.y);
					}
					Vector2 newPos = touches[i].position;
					// The dynamic pad's base and knob both jump to the starting touch.
					if (touches[i].phase == TouchPhase.Began && dynamicPadEnabled) {
						dynamicMovePad.transform.parent.localPosition = newPos;
						dynamicMovePad2.transform.parent.localPosition = newPos;
					}

					if (touches[i].phase == TouchPhase.Moved || touches[i].phase == TouchPhase.Stationary) {
						if (dynamicPadEnabled) {
							move = newPos - originPad;
							Vector3 dragOffset = move;

							move.z = move.y;
							move.y = 0;

							float dynamicPadRadius = (dynamicMovePad2.transform.localScale.x * dynamicMovePad2.transform.parent.localScale.x / 2.0f);

							float dragDistSqr = (dragOffset.x * dragOffset.x) + (dragOffset.y * dragOffset.y);

							move = move.normalized;

							if (dragDistSqr <= (dynamicPadRadius * dynamicPadRadius)) {
								dynamicMovePad2.transform.parent.localPosition = dynamicMovePad.transform.parent.localPosition + new Vector3(dragOffset.x, dragOffset.y, 0.0f);
							}
							else {
								float theta = Mathf.Atan2(dragOffset.y, dragOffset.x);
								Vector3 newPosition = new Vector3(Mathf.Cos(theta) * dynamicPadRadius * (1.0f + dynamicMovePad.transform.parent.localScale.x) * ((float)Screen.height / (float)Screen.width),
																  Mathf.Sin(theta) * dynamicPadRadius * (1.0f + dynamicMovePad.transform.parent.localScale.y),
																  0.0f);

								dynamicMovePad2.transform.parent.localPosition = dynamicMovePad.transform.parent.localPosition + newPosition;
							}
						}
					}
					if (touches[i].phase == TouchPhase.Moved || touches[i].phase == TouchPhase.Stationary) {
						if (!dynamicPadEnabled) {
							move = newPos - new Vector2(movePad.transform.parent.localPosition.x, movePad.transform.parent.localPosition.y);
							move.z = move.y;
							move.y = 0.0f;
							move = move.normalized;
						}
					}
				}
				else if ((touches[i].phase != TouchPhase.Began) && (touches[i].fingerId == moveFingerId) && (Time.time - moveTouchTime) < (Time.deltaTime * 2.0f)) {
					moveTouchTime = Time.time;

					Vector2 originPad = Vector2.zero;

					Vector3 originLocal = Vector3.zero;
					if (!dynamicPadEnabled) {
						originLocal = movePad.transform.parent.localPosition;
						originPad = new Vector2(originLocal.x, originLocal.y);
					}
					else {
						originLocal = dynamicMovePad.transform.parent.localPosition;
						originPad = new Vector2(originLocal.x, originLocal.y);
					}
					Vector2 newPos = touches[i].position;
					if (touches[i].phase == TouchPhase.Began && dynamicPadEnabled) {
						dynamicMovePad.transform.parent.localPosition = newPos;
					}

					if (touches[i].phase == TouchPhase.Moved || touches[i].phase == TouchPhase.Stationary) {
						if (dynamicPadEnabled) {
							// The offset from the pad base is mapped from screen y to world z and
							// normalized. Drag distance therefore steers direction only, never
							// speed.
							move = newPos - originPad;
							Vector3 dragOffset = move;

							move.z = move.y;
							move.y = 0;

							float dynamicPadRadius = (dynamicMovePad2.transform.localScale.x * dynamicMovePad2.transform.parent.localScale.x / 2.0f);

							float dragDistSqr = (dragOffset.x * dragOffset.x) + (dragOffset.y * dragOffset.y);

							move = move.normalized;

							// Inside the radius the knob follows the finger exactly. Outside it,
							// the knob sits along the drag angle at the radius scaled by 1 plus
							// the base scale, with x also scaled by height/width (0.5625 on
							// 1920x1080).
							if (dragDistSqr <= (dynamicPadRadius * dynamicPadRadius)) {
								dynamicMovePad2.transform.parent.localPosition = dynamicMovePad.transform.parent.localPosition + new Vector3(dragOffset.x, dragOffset.y, 0.0f);
							}
							else {
								float theta = Mathf.Atan2(dragOffset.y, dragOffset.x);
								Vector3 newPosition = new Vector3(Mathf.Cos(theta) * dynamicPadRadius * (1.0f + dynamicMovePad.transform.parent.localScale.x) * ((float)Screen.height / (float)Screen.width),
																  Mathf.Sin(theta) * dynamicPadRadius * (1.0f + dynamicMovePad.transform.parent.localScale.y),
																  0.0f);

								dynamicMovePad2.transform.parent.localPosition = dynamicMovePad.transform.parent.localPosition + newPosition;
							}
						}
					}
					if (touches[i].phase == TouchPhase.Moved || touches[i].phase == TouchPhase.Stationary) {
						if (!dynamicPadEnabled) {
							// The fixed pad's direction is measured from the movePad center.
							move = newPos - new Vector2(movePad.transform.parent.localPosition.x, movePad.transform.parent.localPosition.y);
							move.z = move.y;
							move.y = 0.0f;
							move = move.normalized;
						}
					}
				}
			}
		}
		else {
			// Opposite keys cancel out. If they all cancel, `move` stays zero, and a diagonal such
			// as W+D normalizes to about (0.707,0,0.707).
			Vector3 newMove = Vector3.zero;
			if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) {
				newMove += Vector3.forward;
			}
			if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) {
				newMove += Vector3.back;
			}
			if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) {
				newMove += Vector3.left;
			}
			if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) {
				newMove += Vector3.right;
			}
			if (newMove != Vector3.zero) {
				move = newMove.normalized;
			}
		}
		upArrow = move.z > 0.1f;
		downArrow = move.z < -0.1f;
		leftArrow = move.x < -0.1f;
		rightArrow = move.x > 0.1f;
	}

	/// <summary>
	/// On touch, a press fires only in the frame its touch begins on the fire button. On desktop,
	/// holding the left button keeps it true.
	/// </summary>
	public bool GetMouseButton() {
		return Mobile ? GetTouch(fireButton, TouchPhase.Began) : Input.GetMouseButton(0);
	}

	public bool GetShoot() {
		// With double tap, the tap pair must fall outside the pad circle. On mobile without double
		// tap this always returns false.
		if (Mobile && doubleTapToShoot) {
			if (dynamicPadEnabled) {
				return GetShootTouch(dynamicMovePad);
			}
			else {
				return GetShootTouch(movePad);
			}
		}
		else if (Mobile && !doubleTapToShoot) {
			return false;
		}
		return GetMouseButton();
	}

	/// <summary>
	/// Detects two Began taps outside the pad circle on the look side (beyond width/3 from the pad
	/// edge) within 0.2 seconds. Example: taps at 1.00 and 1.15 fire. Taps at 1.00 and 1.30 do not,
	/// because the gap exceeds 0.2, so firstTouch is reset and the second tap starts a new pair.
	/// </summary>
	private bool GetShootTouch(UISlicedSprite pad) {
		currentTime = Time.timeSinceLevelLoad;
		for (int i = 0; i < touches.Length; i++) {
			Vector2 uiPos = uiCamera.WorldToScreenPoint(pad.transform.parent.position);
			float distSqr = (touches[i].position - new Vector2(uiPos.x, uiPos.y)).sqrMagnitude;
			// A lastTouchTime of 0 means no tap has been recorded yet. Start and OnLevelWasLoaded
			// set it to 0.
			if (currentTime - lastTouchTime > 0.2f || lastTouchTime == 0.0f) {
				if (!(pad.transform.localScale.x * pad.transform.parent.localScale.x / 2.0f *
						(pad.transform.localScale.x * pad.transform.parent.localScale.x / 2.0f) > distSqr)) {
					firstTouch = true;
				}
			}
			if (!(pad.transform.localScale.x * pad.transform.parent.localScale.x / 2.0f * (pad.transform.localScale.x * pad.transform.parent.localScale.x / 2.0f) > distSqr)
				&& firstTouch && (touches[i].phase == TouchPhase.Began)) {   // should prevent too many touches on the screen when shooting
				if (padOnLeft ? touches[i].position.x > (Screen.width / 3.0f) : touches[i].position.x < Screen.width - (Screen.width / 3.0f)) {
					firstTouch = false;
					lastShootTouch = touches[i];
					lastTouchTime = currentTime;
					return false;
				}
			}
			if (!(pad.transform.localScale.x * pad.transform.parent.localScale.x / 2.0f * (pad.transform.localScale.x * pad.transform.parent.localScale.x / 2.0f) > distSqr)
				&& (touches[i].phase == TouchPhase.Began) && !firstTouch) {
				if ((padOnLeft ? touches[i].position.x > (Screen.width / 3.0f) : touches[i].position.x < Screen.width - (Screen.width / 3.0f)) && (currentTime - lastTouchTime) <= 0.2f) {
					firstTouch = true;
					lastTouchTime = currentTime;
					lastShootTouch = touches[i];
					return true;
				}
			}
		}
		return false;
	}

	private void EnableUIEdit() {
		edit = true;
	}

	private void DisableUIEdit() {
		edit = false;
	}

	/// <summary>
	/// The menu is enabled around the message and disabled afterwards, so it ends closed.
	/// </summary>
	private void SavePositions() {
		menuSystem.EnableMenu();
		menuSystem.gameObject.SendMessage("SaveHUDButtonPositions");
		menuSystem.DisableMenu();
	}

	public bool GetEdit() {
		return edit;
	}

	public void OnMoveEnd() {
		padDeltaMove = Vector2.zero;
	}

	public void OnMove(Vector2 delta) {
		padDeltaMove = delta;
	}

	/// <summary>
	/// Pinch amount: the current distance between the first two touches minus their distance one
	/// delta earlier. Example: 100 now and 80 before gives +20. With fewer than two touches, or on
	/// desktop, it is 0.
	/// </summary>
	private float GetTouchesMagnitude() {
		if (!Mobile) return 0.0f;
		if (touches.Length > 1) {
			Vector2 diffFingers = touches[0].position - touches[1].position;
			Vector2 diffFingersOld = (touches[0].position - touches[0].deltaPosition) - (touches[1].position - touches[1].deltaPosition);
			return diffFingers.magnitude - diffFingersOld.magnitude;
		}
		return 0.0f;
	}

	private void ScaleButton() {
		if (scaleButton != null) {
			float diff = GetTouchesMagnitude();

			// Touch pinch changes the scale by diff/50 per frame, so +20 gives +0.4, with both
			// axes clamped to at least 0.5. The dynamic pad pieces then copy the movePad parent's
			// scale.
			if (Mobile) {
				if (scaleButton.localScale.x >= 0.5f || scaleButton.localScale.y >= 0.5f) {
					scaleButton.localScale += new Vector3(diff / 50.0f, diff / 50.0f, 0.0f);
				}
				if (scaleButton.localScale.x < 0.5f || scaleButton.localScale.y < 0.5f) {
					scaleButton.localScale = new Vector3(0.5f, 0.5f, scaleButton.localScale.z);
				}
				dynamicMovePad2.transform.parent.localScale = dynamicMovePad.transform.parent.localScale = movePad.transform.parent.localScale;
			}
			else {
				if (scaleButton.localScale.x >= 0.25f || scaleButton.localScale.y >= 0.25f) {
					// On desktop the scale grows by the screen height against the resolution
					// captured at startup, times the pinch difference. Without touches that
					// difference is 0, so only N and M below change it.
					scaleButton.localScale += new Vector3(Screen.height / originalResolution.x, Screen.height / originalResolution.y, 1f) * (diff / 100f);
				}
			}

			// The scale is saved under the selected button's name every frame it is processed.
			PlayerPrefs.SetFloat(scaleButton.name + "ButtonScaleX", scaleButton.localScale.x);
			PlayerPrefs.SetFloat(scaleButton.name + "ButtonScaleY", scaleButton.localScale.y);

			if (Input.GetKeyDown(KeyCode.N)) {
				// N and M change all three axes by 0.01. The guard needs only one axis at 0.25 or
				// more, so M can take a value just below that.
				if (scaleButton.localScale.x >= 0.25f || scaleButton.localScale.y >= 0.25f || scaleButton.localScale.z >= 0.25f) {
					scaleButton.localScale += new Vector3(0.01f, 0.01f, 0.01f);
				}
			}
			else if (Input.GetKeyDown(KeyCode.M)) {
				if (scaleButton.localScale.x >= 0.25f || scaleButton.localScale.y >= 0.25f || scaleButton.localScale.z >= 0.25f) {
					scaleButton.localScale -= new Vector3(0.01f, 0.01f, 0.01f);
				}
			}
		}
	}

	/// <summary>
	/// Each button's screen position plus or minus half its scaled size is compared with the screen
	/// edges, and the parent's local position is set to half the size from that edge. Example:
	/// width 100 at screen x 30: 30 - 50 &lt;= 0, so local x becomes 50.
	/// </summary>
	private void LimitButtonPositions() {
		for (int i = 0; i < buttons.Count; i++) {
			Vector2 uiPos = uiCamera.WorldToScreenPoint(buttons[i].transform.parent.position);
			if (uiPos.x - buttons[i].transform.localScale.x * buttons[i].transform.parent.localScale.x / 2.0f <= 0) {
				buttons[i].transform.parent.localPosition = new Vector3(buttons[i].transform.parent.localScale.x * buttons[i].transform.localScale.x / 2.0f, buttons[i].transform.parent.localPosition.y, buttons[i].transform.parent.localPosition.z);
			}
			if (uiPos.x + buttons[i].transform.localScale.x * buttons[i].transform.parent.localScale.x / 2.0f >= Screen.width) {
				buttons[i].transform.parent.localPosition = new Vector3(Screen.width - buttons[i].transform.parent.localScale.x * buttons[i].transform.localScale.x / 2.0f, buttons[i].transform.parent.localPosition.y, buttons[i].transform.parent.localPosition.z);
			}
			if (uiPos.y - buttons[i].transform.localScale.y * buttons[i].transform.parent.localScale.y / 2.0f <= 0) {
				buttons[i].transform.parent.localPosition = new Vector3(buttons[i].transform.parent.localPosition.x, buttons[i].transform.parent.localScale.y * buttons[i].transform.localScale.y / 2.0f, buttons[i].transform.parent.localPosition.z);
			}
			if (uiPos.y + buttons[i].transform.localScale.y * buttons[i].transform.parent.localScale.y / 2.0f >= Screen.height) {
				buttons[i].transform.parent.localPosition = new Vector3(buttons[i].transform.parent.localPosition.x, Screen.height - buttons[i].transform.parent.localScale.y * buttons[i].transform.localScale.y / 2.0f, buttons[i].transform.parent.localPosition.z);
			}
		}
	}

	public void SetButton(Transform button) {
		scaleButton = button;
	}

	/// <summary>
	/// The toggle handlers persist their choice under the keys Start reads.
	/// </summary>
	private void OnDynamicPadToggle(bool value) {
		dynamicPadEnabled = value;
		PlayerPrefs.SetInt("DynamicPad", dynamicPadEnabled ? 1 : 0);
	}

	private void OnDoubleTapShootToggle(bool value) {
		doubleTapToShoot = value;
		PlayerPrefs.SetInt("DoubleTouchToFire", doubleTapToShoot ? 1 : 0);
	}

	/// <summary>
	/// The rotation setting is only stored here and passed on through SetRotState when a player
	/// exists.
	/// </summary>
	private void OnRotationStateToggle(bool value) {
		PlayerPrefs.SetInt("RotationState", value ? 1 : 0);

		if (_Player != null) {
			_Player.SetRotState();
		}
	}

	private void InvertXToggle(bool value) {
		invertX = value;
		PlayerPrefs.SetInt("InvertX", invertX ? 1 : 0);
	}

	private void InvertYToggle(bool value) {
		invertY = value;
		PlayerPrefs.SetInt("InvertY", invertY ? 1 : 0);
	}

	/// <summary>
	/// Reports false while no menu handler has been found.
	/// </summary>
	public bool GetMenuSystemActive() {
		if (menuSystem != null) {
			return menuSystem.gameObject.activeSelf;
		}
		return false;
	}
}
