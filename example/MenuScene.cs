// Scene 0, the main menu, built in code as Unity's scene file would hold it: the Account (first, so
// MenuManager finds it when it wakes; kept across loads), the SoundManager, the IAP and ad objects,
// the top bar (cash labels, shop button), MenuManager and every screen its scripts use: the start
// screen, garage (GarageManager, TankStats, the icon template, skins), upgrades (UpgradeManager,
// TankUpgradeStats), tank locker (LockingManager, LockInformation per tank, OrganizeTiers,
// ChangeModel, BuyHandler, TokensHandler), level select (LevelSelectManager, map and mode buttons),
// the loading screen, the online lobby ("multiplayer": MultiplayerLobby, PlayerLobbySlot rows,
// ConfirmBox), options with its graphics and sounds pages (OptionsManager and the slider and
// checkbox initialisers), scores, credits (CreditsManager, an NGUISwitchHandler sub-panel), shop
// (ShopManager, the coin and diamond packs, VideoAdHandler) and rewards.
//
// Every screen has a PanelManager; only the start screen tweens (in and out: a switch away from it
// takes 0.3 s), the others switch at once. Back buttons are ScreenSwitchTriggers with an
// ExitScript, so Escape goes back. Art is a blank placeholder: one atlas of named sprites, empty
// textures, materials and sound clips. The names to click, slide and check:
//   top bar      ShopButton (online, once the garage has shown)
//   every screen ExitButton (quits the game)
//   mainmenu     GarageButton, OptionsButton, ScoresButton, CreditsButton
//   garage       the icons (named after their tanks: single player T-70, Panzer IV, IS-1; online
//                MKVI, T-70 ...), skinButton0, skinButton1,
//                PlayButton, UpgradeButton / BuyButton (online), LockerButton, ArrowLeft,
//                ArrowRight, BackButton_Garage
//   upgrades     Armor1..5, Speed1..5, FireDamage1..5, ReloadSpeed1..5, Mobility1..5,
//                ConfirmUpgradesButton, BackButton_Upgrades
//   locker       T<tier>_<Light|Medium|Heavy|Artillery>_Tank, BuyButton_Locker,
//                UpgradeButton_Locker, BackButton_Locker
//   levelselect  Map_TB_HillSide02, Map_TB_DesertSquare01, Mode_DeathMatch, Mode_TeamBattle,
//                StartMatchButton, BackButton_LevelSelect
//   multiplayer  StartGameButton (master), LeaveLobbyButton, ConfirmYesButton, ConfirmNoButton
//   options      GraphicsPageButton, SoundsPageButton, BackButton_Options; sliders QualitySlider,
//                AimXSlider, AimYSlider, MusicSlider, SoundSlider; checkboxes EffectsCheckbox,
//                RotationStateCheckbox, InvertXCheckbox, InvertYCheckbox, DoubleTouchCheckbox,
//                DynamicPadCheckbox, MuteCheckbox
//   scores       BackButton_Scores
//   credits      LicenceButton, CloseLicenceButton, BackButton_Credits
//   shop         coins1..4, diamonds1..4 (the product ids), VideoButton, BackButton_Shop
//   rewards      RewardVideoButton, ContinueButton_Rewards
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds scene 0, the main menu, in code: shared assets first, then the objects MenuManager looks
/// for (Account, SoundManager, the billing and offer-wall objects), an orthographic camera and a
/// pixel-scaled NGUI root, then MenuManager and its twelve screens. Per-screen builders fill in
/// each screen and join components through fields, ScreenSwitchTriggers and Prefabs.Message click
/// hooks. The static fields atlas and menu are shared state that the helpers read: Sprite needs
/// atlas, and NewScreen and Trigger need menu, so MakeAtlas and the MenuManager must exist before
/// any screen is built. userName and serverUrl must be set before Build, because Build copies them
/// into the Account.
/// </summary>
public static class MenuScene
{
	/// The online user's name; null = single player.
	public static string userName;
	/// The game server's URL for online; null in single player.
	public static string serverUrl;

	/// The tanks the single-player garage offers (model names, as Resources holds them).
	public static readonly string[] SingleplayerTanks = {
		"T-70", "Panzer IV", "IS-1",
	};

	// the tank locker: classes as LockInformation names them, prices as the game server lists them
	static readonly string[] lockerClasses = { "Light", "Medium", "Heavy", "Artillery" };
	/// <summary>
	/// Rows follow lockerClasses (Light, Medium, Heavy, Artillery) and columns are tiers 1 to 5;
	/// LockerTank reads [c, tier - 1], so T3_Heavy_Tank costs lockerPrices[2, 2] = 8000. Each row
	/// needs exactly five entries to match the tier loop in BuildLocker and organize.maxTiers.
	/// </summary>
	static readonly int[,] lockerPrices = {
		{ 0, 1000, 2000, 4000, 8000 },
		{ 0, 1500, 3000, 6000, 12000 },
		{ 2000, 4000, 8000, 16000, 32000 },
		{ 1000, 2000, 4000, 8000, 16000 },
	};

	/// The menu's sounds (SoundManager loads them by name through Resources).
	static readonly string[] menuClips = {
		"Menu_ButtonClick01", "Menu_ItemBought", "menu_button_choose", "Menu_Denied", "Menu_Confirm", "Menu_Back02",
	};

	/// <summary>
	/// Null until the first MakeAtlas and kept after it, so a rebuilt menu reuses the same atlas
	/// and registers its sounds only once. Every sprite that Sprite makes points at it.
	/// </summary>
	static UIAtlas atlas;
	/// <summary>
	/// Set in Build before any screen exists. NewScreen parents screens under its object, and
	/// Trigger, BuildOptions and BuildCredits store it, so calling those before it is set would
	/// fail on a null reference.
	/// </summary>
	static MenuManager menu;
	/// <summary>
	/// The NGUI root. With the camera's orthographic size of 1 and a scale of 2/720, one local unit
	/// is one pixel of a 720-high screen: y = 330 becomes 330 × 2/720 ≈ 0.92 world units, just
	/// below the top edge at 1.
	/// </summary>
	static GameObject uiRoot;

	public static void Build ()
	{
		// Must run first: Sprite reads atlas, and the later steps make sprites. On a second build
		// it returns at once.
		MakeAtlas ();

		// The Account comes first: MenuManager.Awake looks for it.
		GameObject accountObject = new GameObject ("Account");
		Account account = accountObject.AddComponent<Account> ();
		// Single player exactly when userName is null. The ?? below turns a null name or URL into
		// an empty string for the Account's fields.
		account.singlePlayer = userName == null;
		account.userName = userName ?? string.Empty;
		account.serverUrl = serverUrl ?? string.Empty;
		// Two skin materials, as many as the garage has skin buttons (skinButton0 and
		// skinButton1).
		account.skins = new Material[] { Prefabs.Mat ("TankSkin0"), Prefabs.Mat ("TankSkin1") };

		new GameObject ("SoundManager").AddComponent<SoundManager> ();

		// billing and the offer wall (kept across loads by IAPManager)
		GameObject iap = new GameObject ("IAPManager");
		IAPManager iapManager = iap.AddComponent<IAPManager> ();
		iapManager.androidKey = "placeholder-key";
		iap.AddComponent<IAPEventListener> ().iapManager = iapManager;
		iap.AddComponent<SponsorPayIntegration> ();

		GameObject cameraObject = new GameObject ("MenuCamera");
		Camera cam = cameraObject.AddComponent<Camera> ();
		// Orthographic with size 1, placed at z -10 and looking down +z at the root at the origin,
		// so the root's 2/720 scale maps local units to pixels.
		cam.orthographic = true;
		cam.orthographicSize = 1f;
		cameraObject.transform.position = new Vector3 (0f, 0f, -10f);

		uiRoot = Obj ("UI Root", null);
		uiRoot.transform.localScale = new Vector3 (2f / 720f, 2f / 720f, 2f / 720f);
		uiRoot.layer = LayerMask.NameToLayer ("NGUI");
		uiRoot.AddComponent<UIPanel> ();

		GameObject menuObject = Obj ("MenuManager", uiRoot);
		menu = menuObject.AddComponent<MenuManager> ();
		// Empty collections rather than nulls: the MenuManager starts with no tween targets.
		menu.GameDict = new List<GameObject> ();
		menu.tweenIN = new GameObject[0];
		menu.tweenOUT = new GameObject[0];

		// background, title, version, overlay and the desktop exit button
		GameObject background = Obj ("Background", uiRoot);
		// 1280 × 720 in root units, so the background covers the whole 720-high screen at 16:9.
		background.transform.localScale = new Vector3 (1280f, 720f, 1f);
		menu.background = background.AddComponent<UITexture> ();
		menu.menuPicture = Prefabs.Tex ("MenuBackground");
		menu.mainBackgroundInit = background.AddComponent<InitializeHandler> ();
		menu.mainBackgroundPanel = background.AddComponent<UIPanel> ();
		GameObject title = Obj ("Title", uiRoot, new Vector3 (0f, 250f, 0f));
		menu.title = title.AddComponent<UITexture> ();
		menu.menuLogo = Prefabs.Tex ("MenuLogo");
		menu.versionNumber = Label (uiRoot, "VersionNumber", "Version 1.0", new Vector3 (560f, -340f, 0f));
		GameObject overlay = Obj ("OverlayBG", uiRoot);
		menu.overlayBG = Sprite (overlay, "overlay");
		// The overlay stays hidden until something turns it on.
		menu.overlayBG.enabled = false;
		menu.exitButton = Button ("ExitButton", uiRoot, "Exit", new Vector3 (600f, 330f, 0f));
		menu.exitButton.AddComponent<QuitOnClick> ();

		// the top bar: money and diamonds (CashHandler finds them by name) and the shop button
		GameObject topBar = Obj ("TopBar", uiRoot, new Vector3 (0f, 330f, 0f));
		// CashHandler finds PlayerCoins/CashLabel and PlayerDiamonds/DiamondLabel by name, so
		// those names and their parenting under TopBar must stay as they are.
		CashHandler cashHandler = Obj ("CashHandler", topBar).AddComponent<CashHandler> ();
		GameObject coins = Obj ("PlayerCoins", topBar, new Vector3 (-400f, 0f, 0f));
		coins.AddComponent<UIPanel> ();
		Sprite (Obj ("CoinIcon", coins), "coin");
		Label (coins, "CashLabel", "0", new Vector3 (40f, 0f, 0f));
		GameObject diamonds = Obj ("PlayerDiamonds", topBar, new Vector3 (-200f, 0f, 0f));
		diamonds.AddComponent<UIPanel> ();
		Sprite (Obj ("DiamondIcon", diamonds), "diamond");
		Label (diamonds, "DiamondLabel", "0", new Vector3 (40f, 0f, 0f));
		GameObject shopButton = Button ("ShopButton", topBar, "Shop", new Vector3 (0f, 0f, 0f));
		shopButton.SetActive (false);	// GarageManager shows it online

		// ---------------------------------------------------------------- screens
		GameObject start = NewScreen ("mainmenu", true);
		GameObject garage = NewScreen ("garage", false);
		GameObject upgrades = NewScreen ("upgrades", false);
		GameObject locker = NewScreen ("locker", false);
		GameObject levelselect = NewScreen ("levelselect", false);
		GameObject loading = NewScreen ("LoadingScreen", false);
		GameObject lobbyScreen = NewScreen ("multiplayer", false);
		GameObject options = NewScreen ("options", false);
		GameObject scores = NewScreen ("scores", false);
		GameObject credits = NewScreen ("credits", false);
		GameObject shop = NewScreen ("shop", false);
		GameObject rewards = NewScreen ("rewards", false);

		// mainmenu, startScreen and enableScreen all point to the same start screen object.
		menu.mainmenu = start;
		menu.startScreen = start;
		menu.enableScreen = start;
		menu.garage = garage;
		menu.levelselect = levelselect;
		menu.options = options;
		menu.scores = scores;
		menu.credits = credits;

		// ---- start screen: tweens in and out (PanelManager counts the out tween)
		GameObject startPanel = Obj ("StartPanel", start);
		// Tagged "screen", the one object here with that tag.
		startPanel.tag = "screen";
		startPanel.AddComponent<InitializeHandler> ();
		// In from one full screen height below (y -720 to 0); the out tween below goes from 0 to
		// +720 and, when it ends, sends DisableScreen to the start screen's PanelManager.
		Tween (startPanel, 1, new Vector3 (0f, -720f, 0f), Vector3.zero, null, null);
		Tween (startPanel, 2, Vector3.zero, new Vector3 (0f, 720f, 0f), start, "DisableScreen");
		Label (startPanel, "StartTitle", "Main Menu", new Vector3 (0f, 150f, 0f));
		GameObject garageButton = Button ("GarageButton", startPanel, "Garage", new Vector3 (0f, 60f, 0f));
		// Kept as menu.swt_garage as well, so the MenuManager can start the same switch to the
		// garage that the button does.
		ScreenSwitchTrigger toGarage = Trigger (garageButton, garage, start);
		GameObject optionsButton = Button ("OptionsButton", startPanel, "Options", new Vector3 (0f, 0f, 0f));
		GameObject scoresButton = Button ("ScoresButton", startPanel, "Scores", new Vector3 (0f, -60f, 0f));
		Trigger (scoresButton, scores, start);
		GameObject creditsButton = Button ("CreditsButton", startPanel, "Credits", new Vector3 (0f, -120f, 0f));
		Trigger (creditsButton, credits, start);

		menu.swt_garage = toGarage;
		// Rewards and login triggers sit on bare objects under MenuManager with no collider or
		// button, so only a call through menu.swt_rewards or menu.swt_login starts them.
		GameObject rewardsTrigger = Obj ("RewardsTrigger", menuObject);
		menu.swt_rewards = Trigger (rewardsTrigger, rewards, start);
		GameObject loginTrigger = Obj ("LoginTrigger", menuObject);
		// A null disableScreen: this switch shows the start screen without turning any screen off.
		menu.swt_login = Trigger (loginTrigger, start, null);

		// ---- garage
		GarageManager gm = BuildGarage (garage, start, upgrades, locker, levelselect, cashHandler, shopButton);

		// ---- upgrades
		UpgradeManager um = BuildUpgrades (upgrades, garage, gm);
		// Set after BuildUpgrades because that builder needs gm first; together the two fields
		// link the garage and upgrade managers both ways.
		gm.upgradeManager = um;

		// ---- tank locker
		BuildLocker (locker, garage, upgrades, cashHandler, gm);

		// ---- level select, loading screen and the lobby
		BuildLevelSelect (levelselect, garage, loading, lobbyScreen);
		Label (loading, "LoadingLabel", "Loading...", Vector3.zero);

		// ---- options with its graphics and sounds pages
		OptionsManager om = BuildOptions (options, start, optionsButton);
		// Slider makes each slider as a direct child of its page, so these parents are the
		// graphics and sounds page objects from BuildOptions.
		menu.graphics = om.graphicsQualitySlider.transform.parent.gameObject;
		menu.sounds = om.musicSlider.transform.parent.gameObject;

		// ---- scores
		scores.AddComponent<ScoresManager> ();
		Label (scores, "ScoresTitle", "Scores", new Vector3 (0f, 250f, 0f));
		Label (scores, "ScoresInfo", "No scores yet", Vector3.zero);
		// The content passed is the screen itself, so Escape goes back whenever the scores screen
		// is active.
		Back ("BackButton_Scores", scores, start, scores);

		// ---- credits, with a licence sub-panel (Escape does nothing while it is open)
		BuildCredits (credits, start);

		// ---- shop and rewards
		BuildShop (shop, garage, shopButton, rewards);
		BuildRewards (rewards, garage);
	}

	// ==================================================================== garage

	static GarageManager BuildGarage (GameObject garage, GameObject start, GameObject upgrades, GameObject locker,
		GameObject levelselect, CashHandler cashHandler, GameObject shopButton)
	{
		Label (garage, "GarageTitle", "Garage", new Vector3 (0f, 280f, 0f));

		GameObject managerObject = Obj ("GarageManager", garage);
		// InitializeHandler on the same object calls its Initialize once initialisation is done
		// (target2 with callAfterInitialize).
		GarageManager gm = managerObject.AddComponent<GarageManager> ();
		InitializeHandler init = managerObject.AddComponent<InitializeHandler> ();
		init.target2 = managerObject;
		init.callAfterInitialize = "Initialize";
		// A new list copied from the array, so GarageManager gets its own list and the shared
		// static array stays unchanged.
		gm.singleplayerTanks = new List<string> (SingleplayerTanks);
		gm.ShopButton = shopButton;
		gm.skins = new Material[0];

		// the icon row: a draggable panel that UICenterItem springs, the icons under UICenterOnChild
		GameObject iconsPanel = Obj ("TankIconsPanel", garage, new Vector3 (-500f, -220f, 0f));
		// NGUI's clipRange is (centre x, centre y, width, height) in panel space. The panel sits
		// at x -500, so a centre of 500 puts the clip centre at garage x 0, spanning x -500 to 500
		// and 160 high.
		iconsPanel.AddComponent<UIPanel> ().clipRange = new Vector4 (500f, 0f, 1000f, 160f);
		UIDraggablePanel drag = iconsPanel.AddComponent<UIDraggablePanel> ();
		// Off until something begins a spring, so the icon row stays where it is at first.
		iconsPanel.AddComponent<SpringPanel> ().enabled = false;
		UICenterItem centerItem = iconsPanel.AddComponent<UICenterItem> ();
		centerItem.mDrag = drag;
		centerItem.mTrans = iconsPanel.transform;
		GameObject icons = Obj ("TankIcons", iconsPanel);
		UICenterOnChild centerOnChild = icons.AddComponent<UICenterOnChild> ();
		GameObject arrowLeft = Button ("ArrowLeft", garage, "<", new Vector3 (-560f, -220f, 0f));
		// The arrow colliders are given to UICenterItem, and each click sends MoveLeft or
		// MoveRight to the panel object that holds it.
		centerItem.arrowLeft = arrowLeft.GetComponent<BoxCollider> ();
		Prefabs.Message (arrowLeft, iconsPanel, "MoveLeft");
		GameObject arrowRight = Button ("ArrowRight", garage, ">", new Vector3 (560f, -220f, 0f));
		centerItem.arrowRight = arrowRight.GetComponent<BoxCollider> ();
		Prefabs.Message (arrowRight, iconsPanel, "MoveRight");
		GameObject iconsArea = Obj ("TankIconsArea", garage);
		// The same 1000 × 160 size as the clip range.
		iconsArea.transform.localScale = new Vector3 (1000f, 160f, 1f);

		gm.iconsParent = icons.transform;
		gm.iconsArea = iconsArea.transform;
		gm.draggablePanel = drag;
		gm.centerItems = centerItem;
		gm.centerOnChild = centerOnChild;

		// the icon template (GarageManager clones it, named after each tank)
		GameObject template = Obj ("TankIconTemplate", garage);
		TankInfo info = template.AddComponent<TankInfo> ();
		template.AddComponent<BoxCollider> ();
		// Every clone of the template sends SelectTank to the GarageManager when clicked.
		Prefabs.Message (template, managerObject, "SelectTank");
		GameObject iconBackground = Obj ("IconBackground", template);
		iconBackground.transform.localScale = new Vector3 (180f, 140f, 1f);
		info.background = Sprite (iconBackground, "icon_bg");
		info.light = Sprite (Obj ("IconLight", template), "light");
		info.light.enabled = false;
		info.lockIcon = Sprite (Obj ("IconLock", template), "lock");
		info.nameLabel = Label (template, "IconName", "", new Vector3 (0f, 50f, 0f));
		info.tierLabel = Label (template, "IconTier", "", new Vector3 (0f, 30f, 0f));
		info.upgradeLabel = Label (template, "IconUpgrades", "", new Vector3 (0f, -30f, 0f));
		info.priceLabel = Label (template, "IconPrice", "", new Vector3 (0f, -50f, 0f));
		// Turned off after all its parts are added, so the template itself never shows or takes
		// clicks; only its clones do.
		template.SetActive (false);
		gm.tankIconInstance = template;

		// the preview
		GameObject viewArea = Obj ("TankViewArea", garage);
		viewArea.transform.localScale = new Vector3 (600f, 400f, 1f);
		// z 600 in root units is about 1.67 world units behind the UI plane.
		GameObject viewParent = Obj ("TankViewParent", garage, new Vector3 (-300f, 0f, 600f));
		gm.tankViewArea = viewArea.transform;
		gm.tankViewParent = viewParent.transform;
		gm.tankViewInstance = Obj ("TankView", viewParent);

		// stats of the selected tank
		gm.tankStats = BuildTankStats (garage);

		// messages
		GameObject unlockMessage = Obj ("UnlockMessage", garage, new Vector3 (0f, 120f, 0f));
		// Both the unlock message and its text start hidden.
		gm.unlockMessage = Sprite (unlockMessage, "message_bg");
		gm.unlockMessage.enabled = false;
		gm.unlockInformation = Label (garage, "UnlockInformation", "", new Vector3 (0f, 120f, 0f));
		gm.unlockInformation.enabled = false;
		GameObject warning = Obj ("WarningMessage", garage, new Vector3 (0f, 60f, 0f));
		MessageFade fade = warning.AddComponent<MessageFade> ();
		// The fade's target is its own object, which starts inactive until a warning is shown.
		fade.message = warning;
		fade.messageBG = Sprite (warning, "message_bg");
		fade.messageLabel = Label (warning, "WarningLabel", "", Vector3.zero);
		warning.SetActive (false);
		gm.warningMessage = fade;

		// skins
		Prefabs.Message (Button ("skinButton0", garage, "Skin 1", new Vector3 (300f, -100f, 0f)), managerObject, "ChangeSkinID");
		Prefabs.Message (Button ("skinButton1", garage, "Skin 2", new Vector3 (400f, -100f, 0f)), managerObject, "ChangeSkinID");

		// buy and upgrade (online), locker, play, back
		GameObject buy = Button ("BuyButton", garage, "Buy", new Vector3 (300f, -150f, 0f));
		Prefabs.Message (buy, managerObject, "BuySelectedTank");
		buy.SetActive (false);
		GameObject upgrade = Button ("UpgradeButton", garage, "Upgrade", new Vector3 (300f, -150f, 0f));
		Trigger (upgrade, upgrades, garage);
		upgrade.SetActive (false);
		gm.buyButton = buy;
		gm.upgradeButton = upgrade;

		Trigger (Button ("LockerButton", garage, "Tank Locker", new Vector3 (-300f, -150f, 0f)), locker, garage);

		GameObject play = Button ("PlayButton", garage, "Play", new Vector3 (500f, -300f, 0f));
		// Play does not switch by itself. It asks the GarageManager through OpenLevelSelectScreen,
		// and the switch lives on the collider-less ToLevelSelectTrigger kept in swtToLevelSelect,
		// so the manager decides whether the switch happens.
		Prefabs.Message (play, managerObject, "OpenLevelSelectScreen");
		gm.swtToLevelSelect = Trigger (Obj ("ToLevelSelectTrigger", garage), levelselect, garage);

		Back ("BackButton_Garage", garage, start, garage);
		return gm;
	}

	static TankStats BuildTankStats (GameObject garage)
	{
		// Labels go down in steps of 20 from y 60. Slider sets no position, so the bars all sit at
		// the stats object's origin.
		GameObject statsObject = Obj ("TankStats", garage, new Vector3 (350f, 150f, 0f));
		TankStats stats = statsObject.AddComponent<TankStats> ();
		stats.tankName = Label (statsObject, "StatsTankName", "", new Vector3 (0f, 60f, 0f));
		stats.c_armor = Label (statsObject, "StatsArmor", "", new Vector3 (0f, 40f, 0f));
		stats.armor = Slider (statsObject, "StatsArmorBar");
		stats.c_fireDamage = Label (statsObject, "StatsDamage", "", new Vector3 (0f, 20f, 0f));
		stats.fireDamage = Slider (statsObject, "StatsDamageBar");
		stats.c_fireRate = Label (statsObject, "StatsFireRate", "", new Vector3 (0f, 0f, 0f));
		stats.fireRate = Slider (statsObject, "StatsFireRateBar");
		stats.c_maxSpeed = Label (statsObject, "StatsSpeed", "", new Vector3 (0f, -20f, 0f));
		stats.maxSpeed = Slider (statsObject, "StatsSpeedBar");
		stats.c_mobility = Label (statsObject, "StatsMobility", "", new Vector3 (0f, -40f, 0f));
		stats.mobility = Slider (statsObject, "StatsMobilityBar");
		return stats;
	}

	// ==================================================================== upgrades

	static UpgradeManager BuildUpgrades (GameObject upgrades, GameObject garage, GarageManager gm)
	{
		Label (upgrades, "UpgradesTitle", "Upgrades", new Vector3 (0f, 280f, 0f));

		GameObject managerObject = Obj ("UpgradeManager", upgrades);
		UpgradeManager um = managerObject.AddComponent<UpgradeManager> ();
		InitializeHandler init = managerObject.AddComponent<InitializeHandler> ();
		init.target2 = managerObject;
		init.callAfterInitialize = "Initialize";
		um.garageManager = gm;

		GameObject area = Obj ("UpgradesArea", upgrades);
		area.transform.localScale = new Vector3 (500f, 400f, 1f);
		um.upgradesArea = area.transform;
		// Upgrade icons are cloned under this parent, placed at (-400, 150).
		um.upgradesParent = Obj ("UpgradeIcons", upgrades, new Vector3 (-400f, 150f, 0f)).transform;

		// the icon template (active: UpgradeManager clones it, then hides it)
		GameObject template = Obj ("UpgradeIconTemplate", upgrades);
		UpgradeInfo info = template.AddComponent<UpgradeInfo> ();
		template.AddComponent<BoxCollider> ();
		Prefabs.Message (template, managerObject, "SelectedUpgrade");
		info.buttonSprite = Sprite (Obj ("UpgradeSprite", template), "upgrade_locked");
		info.coinIcon = Sprite (Obj ("UpgradeCoin", template), "coin");
		info.costLabel = Label (template, "UpgradeCost", "", new Vector3 (0f, -20f, 0f));
		um.upgradeIconInstance = template;

		um.information = Label (upgrades, "UpgradeInformation", "", new Vector3 (300f, 200f, 0f));
		um.moneyInfo = Label (upgrades, "UpgradeMoneyInfo", "", new Vector3 (300f, 100f, 0f));
		GameObject confirm = Button ("ConfirmUpgradesButton", upgrades, "Confirm", new Vector3 (300f, -250f, 0f));
		// The collider starts disabled, so the confirm button takes no clicks until it is enabled
		// again.
		confirm.GetComponent<BoxCollider> ().enabled = false;
		Prefabs.Message (confirm, managerObject, "ConfirmUpgrades");
		um.ConfirmButton = confirm;

		GameObject statsObject = Obj ("TankUpgradeStats", upgrades, new Vector3 (300f, 0f, 0f));
		TankUpgradeStats stats = statsObject.AddComponent<TankUpgradeStats> ();
		stats.m_name = Label (statsObject, "UpgradeStatsName", "", new Vector3 (0f, 60f, 0f));
		stats.c_armor = Label (statsObject, "UpgradeStatsArmor", "", new Vector3 (0f, 40f, 0f));
		stats.armor = Slider (statsObject, "UpgradeStatsArmorBar");
		// Each stat gets two bars, the second kept in the field ending in 2.
		stats.armor2 = Slider (statsObject, "UpgradeStatsArmorBar2");
		stats.c_maxSpeed = Label (statsObject, "UpgradeStatsSpeed", "", new Vector3 (0f, 20f, 0f));
		stats.maxSpeed = Slider (statsObject, "UpgradeStatsSpeedBar");
		stats.maxSpeed2 = Slider (statsObject, "UpgradeStatsSpeedBar2");
		stats.c_fireDamage = Label (statsObject, "UpgradeStatsDamage", "", new Vector3 (0f, 0f, 0f));
		stats.fireDamage = Slider (statsObject, "UpgradeStatsDamageBar");
		stats.fireDamage2 = Slider (statsObject, "UpgradeStatsDamageBar2");
		stats.c_fireRate = Label (statsObject, "UpgradeStatsFireRate", "", new Vector3 (0f, -20f, 0f));
		stats.fireRate = Slider (statsObject, "UpgradeStatsFireRateBar");
		stats.fireRate2 = Slider (statsObject, "UpgradeStatsFireRateBar2");
		stats.c_mobility = Label (statsObject, "UpgradeStatsMobility", "", new Vector3 (0f, -40f, 0f));
		stats.mobility = Slider (statsObject, "UpgradeStatsMobilityBar");
		stats.mobility2 = Slider (statsObject, "UpgradeStatsMobilityBar2");
		um.tankUpgradeStats = stats;

		Back ("BackButton_Upgrades", upgrades, garage, upgrades);
		return um;
	}

	// ==================================================================== tank locker

	static void BuildLocker (GameObject locker, GameObject garage, GameObject upgrades, CashHandler cashHandler,
		GarageManager gm)
	{
		Label (locker, "LockerTitle", "Tank Locker", new Vector3 (0f, 280f, 0f));

		// One SelectedTankInformation is shared by LockingManager, TokensHandler and ChangeModel,
		// so all three read and write the same selection.
		SelectedTankInformation stInfo = Obj ("SelectedTankInformation", locker).AddComponent<SelectedTankInformation> ();
		GameObject lockingObject = Obj ("LockingManager", locker);
		LockingManager lockingManager = lockingObject.AddComponent<LockingManager> ();
		lockingManager.stInfo = stInfo;
		lockingManager.garageManager = gm;
		TokensHandler tokens = Obj ("TokensHandler", locker).AddComponent<TokensHandler> ();
		tokens.stInfo = stInfo;
		tokens.lockingManager = lockingManager;

		// the preview and its buttons
		GameObject previewObject = Obj ("LockerPreview", locker, new Vector3 (0f, 50f, 600f));
		ChangeModel changeModel = previewObject.AddComponent<ChangeModel> ();
		changeModel.tankmodel = Obj ("LockerModelPlaceholder", previewObject);
		// The layer name handed to ChangeModel for the preview model.
		changeModel.mlayerName = "Preview";
		changeModel.stInfo = stInfo;
		changeModel.lockingManager = lockingManager;
		GameObject unlockObject = Obj ("LockerUnlockInformation", locker, new Vector3 (0f, 150f, 0f));
		UnlockInformation unlock = unlockObject.AddComponent<UnlockInformation> ();
		unlock.unlockInformation = Label (unlockObject, "LockerUnlockLabel", "", Vector3.zero);
		unlock.unlockMessage = unlockObject;
		changeModel.unLockInformation = unlock;

		GameObject buy = Button ("BuyButton_Locker", locker, "Buy", new Vector3 (300f, -100f, 0f));
		BuyHandler buyHandler = buy.AddComponent<BuyHandler> ();
		// The Buy click goes to the button's own object, where BuyHandler lives.
		Prefabs.Message (buy, buy, "Buy");
		GameObject upgrade = Button ("UpgradeButton_Locker", locker, "Upgrade", new Vector3 (300f, -100f, 0f));
		Trigger (upgrade, upgrades, locker);
		// Buy and Upgrade overlap at (300, -100) and both start inactive; ChangeModel and
		// BuyHandler both hold the two buttons.
		buy.SetActive (false);
		upgrade.SetActive (false);
		changeModel.buyButton = buy;
		changeModel.upgradeButton = upgrade;
		buyHandler.lockingManager = lockingManager;
		buyHandler.cashHandler = cashHandler;
		buyHandler.buyButton = buy;
		buyHandler.upgradeButton = upgrade;
		buyHandler.changeModel = changeModel;

		// the tank row: T<tier>_<Class>_Tank buttons under OrganizeTiers
		GameObject row = Obj ("TankLocker", locker, new Vector3 (-600f, -220f, 0f));
		OrganizeTiers organize = row.AddComponent<OrganizeTiers> ();
		organize.lockingManager = lockingManager;
		// Five tiers and four class names, in the same order as lockerClasses and the loop below,
		// with one colour per tier.
		organize.maxTiers = 5;
		organize.tierNames = new List<string> { "Light_Tank", "Medium_Tank", "Heavy_Tank", "Artillery_Tank" };
		// The array holds the same list objects as organize's fields, so adding through
		// perClass[c] fills them: tier1 gets the five light tanks, tier4 the five artillery tanks.
		List<Transform>[] perClass = { organize.tier1, organize.tier2, organize.tier3, organize.tier4 };
		organize.tierIDColors = new List<Color> { Color.white, Color.white, Color.white, Color.white, Color.white };
		List<LockInformation> infos = new List<LockInformation> ();
		// Class first, then tier, so t_lockInfos[c * 5 + tier - 1] holds each tank: T3_Heavy_Tank
		// is at 2 × 5 + 2 = 12.
		for (int c = 0; c < lockerClasses.Length; c++) {
			for (int tier = 1; tier <= 5; tier++) {
				LockInformation li = LockerTank (row, c, tier, previewObject);
				infos.Add (li);
				perClass[c].Add (li.transform);
			}
		}
		lockingManager.t_lockInfos = infos.ToArray ();

		// the locker's start, once, when the screen first shows
		GameObject setupObject = Obj ("LockerSetup", locker);
		LockerSetup setup = setupObject.AddComponent<LockerSetup> ();
		setup.lockingManager = lockingManager;
		setup.organizeTiers = organize;
		setup.changeModel = changeModel;
		// The two tanks offered for sale, named in LockerTank's T<tier>_<Class>_Tank form.
		setup.offers = new[] { "T2_Light_Tank", "T2_Medium_Tank" };
		InitializeHandler init = setupObject.AddComponent<InitializeHandler> ();
		init.target2 = setupObject;
		// The setup runs when the InitializeHandler calls Initialize on this object.
		init.callAfterInitialize = "Initialize";

		Back ("BackButton_Locker", locker, garage, locker);
	}

	/// One locker tank: a button named T<tier>_<Class>_Tank with its LockInformation, a background
	/// sprite, the class icon (resized to its sprite by LockInformation), its display name and the
	/// "<name>_Buy" price tag. The tier-1 light and medium tanks are the starting tanks (their
	/// inspector state); every other tank reads its saved state (LockerSetup first offers the tier-2
	/// ones for sale, so a purchase saved by LockInformation.BuyTank holds after a reload).
	static LockInformation LockerTank (GameObject row, int c, int tier, GameObject preview)
	{
		string cls = lockerClasses[c];
		// For c = 2 and tier = 3 the name is "T3_Heavy_Tank".
		string name = "T" + tier + "_" + cls + "_Tank";
		GameObject go = Obj (name, row);
		go.AddComponent<UIButton> ();
		go.AddComponent<BoxCollider> ().size = new Vector3 (150f, 100f, 1f);
		// A click sends ChangeViewModel to the preview object, which holds ChangeModel.
		Prefabs.Message (go, preview, "ChangeViewModel");
		Sprite (Obj ("Background", go), "icon_bg");
		GameObject icon = Obj ("Icon", go);
		icon.transform.localScale = new Vector3 (64f, 64f, 1f);
		// Starts on "<Class>_locked", one of the three sprites per class that MakeAtlas adds.
		UISlicedSprite iconSprite = Sprite (icon, cls + "_locked");
		icon.AddComponent<SetIconScale> ().icon = iconSprite;
		// Underscores become spaces for display: "T3 Heavy Tank".
		Label (go, "Label", name.Replace ('_', ' '), new Vector3 (0f, 40f, 0f));
		GameObject buyInfo = Obj (name + "_Buy", go, new Vector3 (0f, -40f, 0f));
		Prefabs.Label (buyInfo, "");

		LockInformation li = go.AddComponent<LockInformation> ();
		li.tankIcon = icon;
		li.buyInfo = buyInfo;
		// Tier 1 reads column 0, so T1_Light_Tank costs 0 and T1_Heavy_Tank costs 2000.
		li.price = lockerPrices[c, tier - 1];
		// c is cast straight to the enum, so the order of lockerClasses is used as the order of
		// LockInformation.Type.
		li.tankType = (LockInformation.Type)c;
		li.tankInfoName = name;
		li.locked = true;
		li.buy = false;
		// c 0 and 1 are Light and Medium. Only their tier-1 tanks skip the saved state and start
		// unlocked.
		if (c <= 1 && tier == 1) {
			li.skipPlayerPrefs = true;
			li.locked = false;
		}
		return li;
	}

	// ==================================================================== level select and lobby

	static void BuildLevelSelect (GameObject levelselect, GameObject garage, GameObject loading, GameObject lobbyScreen)
	{
		Label (levelselect, "LevelSelectTitle", "Select Level", new Vector3 (0f, 280f, 0f));

		GameObject startMatch = Button ("StartMatchButton", levelselect, "Start", new Vector3 (500f, -300f, 0f));
		// The manager rides on the Start button. It starts on the hillside map in death match,
		// which the first mode sprite below shows as lit.
		LevelSelectManager ls = startMatch.AddComponent<LevelSelectManager> ();
		ls.mapName = MapScene.HillSide;
		ls.gameMode = "DeathMatch";

		for (int i = 0; i < MapScene.Maps.Length; i++) {
			// Buttons are 300 apart, from x -300: the hillside at -300 and the desert at 0. Their
			// names are "Map_" plus the scene name.
			GameObject mapButton = Button ("Map_" + MapScene.Maps[i], levelselect, MapScene.Maps[i], new Vector3 (-300f + 300f * i, 50f, 0f));
			MapButton mb = mapButton.AddComponent<MapButton> ();
			mb.levelSelect = ls;
			mb.mapName = MapScene.Maps[i];
		}
		string[] modes = { "DeathMatch", "TeamBattle" };
		for (int i = 0; i < modes.Length; i++) {
			// Two mode buttons, at x -150 and 150.
			GameObject modeButton = Button ("Mode_" + modes[i], levelselect, modes[i], new Vector3 (-150f + 300f * i, -100f, 0f));
			UISlicedSprite sprite = modeButton.GetComponent<UISlicedSprite> ();
			// The first mode is drawn lit and set as the active sprite, to match gameMode
			// "DeathMatch" above.
			sprite.spriteName = i == 0 ? "buttons_gamemode_light" : "buttons_gamemode_dark";
			if (i == 0)
				ls.activeSprite = sprite;
			GameModeButton gb = modeButton.AddComponent<GameModeButton> ();
			gb.levelSelect = ls;
			gb.gameMode = modes[i];
		}

		// One trigger goes to the loading screen and one to the lobby. swt starts as the
		// single-player one, and the level select manager holds all three fields.
		ls.swt_singleplayer = Trigger (Obj ("ToLoadingTrigger", levelselect), loading, levelselect);
		ls.swt_multiplayer = Trigger (Obj ("ToLobbyTrigger", levelselect), lobbyScreen, levelselect);
		// The lobby switch uses the Lobby background setting; the single-player one keeps its
		// default.
		ls.swt_multiplayer.backgroundSetting = ScreenSwitchTrigger.BackgroundSetting.Lobby;
		ls.swt = ls.swt_singleplayer;

		ls.lobby = BuildLobby (lobbyScreen, levelselect);

		Back ("BackButton_LevelSelect", levelselect, garage, levelselect);
	}

	static MultiplayerLobby BuildLobby (GameObject lobbyScreen, GameObject levelselect)
	{
		Label (lobbyScreen, "LobbyTitle", "Lobby", new Vector3 (0f, 280f, 0f));
		GameObject lobbyObject = Obj ("Lobby", lobbyScreen);
		MultiplayerLobby lobby = lobbyObject.AddComponent<MultiplayerLobby> ();

		// Eight rows 45 apart from y 180, so the last row sits at 180 − 7 × 45 = −135.
		PlayerLobbySlot[] slots = new PlayerLobbySlot[8];
		for (int i = 0; i < slots.Length; i++) {
			GameObject slotObject = Obj ("Slot" + (i + 1), lobbyScreen, new Vector3 (0f, 180f - 45f * i, 0f));
			PlayerLobbySlot slot = slotObject.AddComponent<PlayerLobbySlot> ();
			slot.number = Label (slotObject, "SlotNumber", "-", new Vector3 (-300f, 0f, 0f));
			slot.name = Label (slotObject, "SlotName", "Waiting...", Vector3.zero);
			slot.type = Label (slotObject, "SlotType", "...", new Vector3 (300f, 0f, 0f));
			slot.areaNumber = Sprite (Obj ("SlotNumberArea", slotObject, new Vector3 (-300f, 0f, 0f)), "slot_bg");
			slot.areaName = Sprite (Obj ("SlotNameArea", slotObject), "slot_bg");
			slot.areaType = Sprite (Obj ("SlotTypeArea", slotObject, new Vector3 (300f, 0f, 0f)), "slot_bg");
			slot.highLight = Sprite (Obj ("SlotHighlight", slotObject), "light");
			slots[i] = slot;
		}
		lobby.slots = slots;

		GameObject startGame = Button ("StartGameButton", lobbyScreen, "Start Game", new Vector3 (500f, -300f, 0f));
		Prefabs.Message (startGame, lobbyObject, "StartGame");
		startGame.SetActive (false);	// shown to the master client
		lobby.startButton = startGame;

		// leaving asks first: yes leaves the room and goes back to level select, no hides the box
		GameObject confirmObject = Obj ("ConfirmBox", lobbyScreen);
		ConfirmBox confirm = confirmObject.AddComponent<ConfirmBox> ();
		Sprite (confirmObject, "message_bg");
		Label (confirmObject, "ConfirmQuestion", "Leave the lobby?", new Vector3 (0f, 40f, 0f));
		// Yes and No both send their messages to the box's own object, where ConfirmBox lives.
		Prefabs.Message (Button ("ConfirmYesButton", confirmObject, "Yes", new Vector3 (-80f, -20f, 0f)), confirmObject, "ConfirmYes");
		Prefabs.Message (Button ("ConfirmNoButton", confirmObject, "No", new Vector3 (80f, -20f, 0f)), confirmObject, "ConfirmNo");
		// The trigger goes back to level select and turns off the lobby screen.
		confirm.swt = Trigger (Obj ("LeaveLobbyTrigger", lobbyScreen), levelselect, lobbyScreen);
		// The box starts inactive until the Leave button opens it.
		confirmObject.SetActive (false);

		GameObject leave = Button ("LeaveLobbyButton", lobbyScreen, "Leave", new Vector3 (-500f, -300f, 0f));
		NGUISwitchMenu openConfirm = leave.AddComponent<NGUISwitchMenu> ();
		// Only the next panel is set, so Leave just brings up the confirm box over the lobby.
		openConfirm.nextPanelObject = confirmObject;
		return lobby;
	}

	// ==================================================================== options

	static OptionsManager BuildOptions (GameObject options, GameObject start, GameObject optionsButton)
	{
		Label (options, "OptionsTitle", "Options", new Vector3 (0f, 280f, 0f));
		GameObject managerObject = Obj ("OptionsManager", options);
		OptionsManager om = managerObject.AddComponent<OptionsManager> ();
		om.defaultColor = Color.white;

		GameObject graphics = Obj ("graphics", options);
		GameObject sounds = Obj ("sounds", options);
		foreach (GameObject page in new[] { graphics, sounds }) {
			InitializeHandler pageInit = page.AddComponent<InitializeHandler> ();
			pageInit.child = page;	// every visit reads the saved values again
		}

		// the options button opens the screen on its graphics page
		ScreenSwitchTrigger open = Trigger (optionsButton, options, start);
		open.pageSwitch = true;
		open.enableScreenPage = graphics;

		// page buttons: switch the page and colour the current one
		GameObject graphicsButton = Button ("GraphicsPageButton", options, "Graphics", new Vector3 (-150f, 220f, 0f));
		ScreenSwitchTrigger toGraphics = graphicsButton.AddComponent<ScreenSwitchTrigger> ();
		toGraphics.menu_manager = menu;
		// Page buttons switch only the page, never the screen, and each also sends
		// ColorizeCurrentPage to the OptionsManager.
		toGraphics.screenSwitch = false;
		toGraphics.pageSwitch = true;
		toGraphics.enableScreenPage = graphics;
		Prefabs.Message (graphicsButton, managerObject, "ColorizeCurrentPage");
		GameObject soundsButton = Button ("SoundsPageButton", options, "Sounds", new Vector3 (150f, 220f, 0f));
		ScreenSwitchTrigger toSounds = soundsButton.AddComponent<ScreenSwitchTrigger> ();
		toSounds.menu_manager = menu;
		toSounds.screenSwitch = false;
		toSounds.pageSwitch = true;
		toSounds.enableScreenPage = sounds;
		Prefabs.Message (soundsButton, managerObject, "ColorizeCurrentPage");
		// Graphics starts highlighted and is the previous button, to match the page the Options
		// button opens.
		ButtonLabel (graphicsButton).color = Color.yellow;
		om.previousButton = graphicsButton;

		// graphics page: quality, effects, controls
		om.graphicsQualityLabel = Label (graphics, "QualityLabel", "", new Vector3 (200f, 150f, 0f));
		om.graphicsQualitySlider = Slider (graphics, "QualitySlider");
		// Six steps put the slider at 0, 0.2, 0.4 and so on up to 1, one step for each saved value
		// from 0 to 5.
		om.graphicsQualitySlider.numberOfSteps = 6;	// saved as 0..5, shown over fifths
		InitGraphicsQualitySlider quality = om.graphicsQualitySlider.gameObject.AddComponent<InitGraphicsQualitySlider> ();
		quality.playerPrefName = "GFXQuality";
		quality.label = om.graphicsQualityLabel;
		quality.eventReceiver = managerObject;
		quality.functionName = "OnGraphicsQualitySliderChange";
		// SetUISliderValues is added after the initialiser, as PrefSlider also does.
		om.graphicsQualitySlider.gameObject.AddComponent<SetUISliderValues> ();

		om.aimXLabel = Label (graphics, "AimXLabel", "", new Vector3 (200f, 100f, 0f));
		om.aimXSlider = PrefSlider (graphics, "AimXSlider", "SensitivityX", managerObject, "SensitivityChangeX", om.aimXLabel);
		om.aimYLabel = Label (graphics, "AimYLabel", "", new Vector3 (200f, 50f, 0f));
		om.aimYSlider = PrefSlider (graphics, "AimYSlider", "SensitivityY", managerObject, "SensitivityChangeY", om.aimYLabel);

		// The arguments are the preference key, its default, whether the value is inverted, and
		// the OptionsManager's toggle handler and initialiser names. Effects and the invert boxes
		// default to off; the others default to on.
		om.effectsBox = Checkbox (graphics, "EffectsCheckbox", "Effects", "EffectsOn", false, false, managerObject, "ToggleEffects", "Init_ToggleEffects");
		om.rotationState = Checkbox (graphics, "RotationStateCheckbox", "Pad rotation", "RotationState", true, false, managerObject, "OnRotationStateToggle", "InitRotationStateToggle");
		om.invertXBox = Checkbox (graphics, "InvertXCheckbox", "Invert X", "InvertX", false, false, managerObject, "ToggleInvertX", "Init_ToggleInvertX");
		om.invertYBox = Checkbox (graphics, "InvertYCheckbox", "Invert Y", "InvertY", false, false, managerObject, "ToggleInvertY", "Init_ToggleInvertY");
		om.doubleTouchBox = Checkbox (graphics, "DoubleTouchCheckbox", "Double touch to fire", "DoubleTouchToFire", true, false, managerObject, "ToggleDoubleTouchToFire", "Init_ToggleDoubleTouchToFire");
		om.dynamicPadBox = Checkbox (graphics, "DynamicPadCheckbox", "Dynamic pad", "DynamicPad", true, false, managerObject, "ToggleDynamicPad", "Init_ToggleDynamicPad");

		// sounds page: music and sound volume, mute
		om.musicLabel = Label (sounds, "MusicLabel", "", new Vector3 (200f, 150f, 0f));
		om.musicSlider = PrefSlider (sounds, "MusicSlider", "MusicVolume", managerObject, "OnMusicSliderChange", om.musicLabel);
		// The only slider flagged as music.
		om.musicSlider.GetComponent<InitSliderValFromPrefs> ().music = true;
		om.soundLabel = Label (sounds, "SoundLabel", "", new Vector3 (200f, 100f, 0f));
		om.soundSlider = PrefSlider (sounds, "SoundSlider", "SoundVolume", managerObject, "OnVolumeSliderChange", om.soundLabel);
		// The only checkbox built with inverted set: its preference is SoundsEnabled, while its
		// label reads Mute.
		om.muteSounds = Checkbox (sounds, "MuteCheckbox", "Mute", "SoundsEnabled", true, true, managerObject, "ToggleSounds", "Init_ToggleSounds");

		// Both pages start inactive; a trigger's enableScreenPage turns one of them on.
		graphics.SetActive (false);
		sounds.SetActive (false);
		// A bare object with no button parts.
		om.editUI = Obj ("EditHUDButton", options);

		Back ("BackButton_Options", options, start, options);
		return om;
	}

	/// A slider that starts from its saved value (SetUISliderValues -> InitSliderValFromPrefs) and then
	/// reports to receiver's function.
	static UISlider PrefSlider (GameObject page, string name, string pref, GameObject receiver, string function, UILabel label)
	{
		UISlider slider = Slider (page, name);
		InitSliderValFromPrefs init = slider.gameObject.AddComponent<InitSliderValFromPrefs> ();
		init.playerPrefName = pref;
		// Every slider made here stores its value as a float.
		init.varType = InitSliderValFromPrefs.VariableType.Float;
		init.eventReceiver = receiver;
		init.functionName = function;
		init.label = label;
		slider.gameObject.AddComponent<SetUISliderValues> ();
		return slider;
	}

	/// A checkbox that starts from its saved value (InitCheckBoxValFromPrefs) and, through its own
	/// InitializeHandler, lets OptionsManager's initialiser take the same saved value and bind its
	/// handler, on every visit.
	static UICheckbox Checkbox (GameObject page, string name, string text, string pref, bool byDefault, bool inverted,
		GameObject receiver, string function, string optionsInit)
	{
		GameObject go = Obj (name, page);
		go.AddComponent<BoxCollider> ();
		Sprite (go, "checkbox");
		Label (go, name + "Label", text, new Vector3 (40f, 0f, 0f));
		UICheckbox box = go.AddComponent<UICheckbox> ();
		// Starts unchecked; InitCheckBoxValFromPrefs then sets it from the saved value, or from
		// the default.
		box.startsChecked = false;
		InitCheckBoxValFromPrefs init = go.AddComponent<InitCheckBoxValFromPrefs> ();
		init.playerPrefName = pref;
		init.enabledByDefault = byDefault;
		init.invertedValue = inverted;
		init.eventReceiver = receiver;
		init.functionName = function;
		InitializeHandler handler = go.AddComponent<InitializeHandler> ();
		// With child set to the checkbox itself and target2 the OptionsManager, the handler calls
		// the optionsInit method each time the box initialises.
		handler.child = go;
		handler.target2 = receiver;
		handler.callAfterInitialize = optionsInit;
		return box;
	}

	// ==================================================================== credits, shop, rewards

	static void BuildCredits (GameObject credits, GameObject start)
	{
		CreditsManager cm = credits.AddComponent<CreditsManager> ();
		GameObject creditsPanel = Obj ("CreditsPanel", credits);
		cm.creditsLabel = Label (creditsPanel, "CreditsLabel", "", Vector3.zero);
		cm.credits = new[] { "Credits", "Game design and programming: the tank game team", "Ported to .NET" };
		menu.creditsManager = cm;
		InitializeHandler init = credits.AddComponent<InitializeHandler> ();
		// The credits screen calls its own Initialize once initialisation is done, like the garage
		// and upgrade managers.
		init.target2 = credits;
		init.callAfterInitialize = "Initialize";

		GameObject licencePanel = Obj ("LicencePanel", credits);
		Label (licencePanel, "LicenceLabel", "Licences: see the README", Vector3.zero);
		GameObject closeLicence = Button ("CloseLicenceButton", licencePanel, "Close", new Vector3 (0f, -100f, 0f));
		NGUISwitchMenu close = closeLicence.AddComponent<NGUISwitchMenu> ();
		// Close swaps the licence panel back for the credits panel.
		close.currentPanelObject = licencePanel;
		close.nextPanelObject = creditsPanel;
		// The licence panel starts hidden.
		licencePanel.SetActive (false);

		GameObject openLicence = Button ("LicenceButton", creditsPanel, "Licences", new Vector3 (0f, -100f, 0f));
		NGUISwitchHandler open = openLicence.AddComponent<NGUISwitchHandler> ();
		open.currentPanelObject = creditsPanel;
		open.nextPanelObject = licencePanel;
		// The switch to the licence panel is allowed from the start.
		open.allow_switch = true;

		GameObject back = Button ("BackButton_Credits", credits, "Back", new Vector3 (-500f, -300f, 0f));
		Trigger (back, start, credits);
		ExitScript exit = back.AddComponent<ExitScript> ();
		// The credits panel is the content that must be showing; the licence panel is listed in
		// enabledChildren.
		exit.enabledChild = creditsPanel;
		exit.enabledChildren = new[] { licencePanel };
	}

	static void BuildShop (GameObject shop, GameObject garage, GameObject shopButton, GameObject rewards)
	{
		Label (shop, "ShopTitle", "Shop", new Vector3 (0f, 280f, 0f));
		// The shop opens from the top-bar button and disables no screen, using the Dark
		// background.
		ScreenSwitchTrigger open = Trigger (shopButton, shop, null);
		open.backgroundSetting = ScreenSwitchTrigger.BackgroundSetting.Dark;

		GameObject managerObject = Obj ("ShopManager", shop);
		ShopManager sm = managerObject.AddComponent<ShopManager> ();
		sm.shopButton = shopButton;

		string[] amounts = { "1000", "2500", "6000", "15000" };
		string[] diamondAmounts = { "10", "25", "60", "150" };
		for (int i = 0; i < 4; i++) {
			// Four packs 300 apart from x -450 (at -450, -150, 150 and 450): coins at y 120 and
			// diamonds at y -20. Each button label, such as "1000 Coins", is handed to a
			// PurchaseAmountScript.
			GameObject coinPack = Button ("coins" + (i + 1), shop, amounts[i] + " Coins", new Vector3 (-450f + 300f * i, 120f, 0f));
			Prefabs.Message (coinPack, managerObject, "BuyCoins");
			coinPack.AddComponent<PurchaseAmountScript> ().amountLabel = ButtonLabel (coinPack);
			GameObject diamondPack = Button ("diamonds" + (i + 1), shop, diamondAmounts[i] + " Diamonds", new Vector3 (-450f + 300f * i, -20f, 0f));
			Prefabs.Message (diamondPack, managerObject, "BuyDiamonds");
			diamondPack.AddComponent<PurchaseAmountScript> ().amountLabel = ButtonLabel (diamondPack);
		}

		// a watched video earns a diamond (ShopManager.AddDiamond); grey while no offer is there
		GameObject video = Button ("VideoButton", shop, "Watch a video", new Vector3 (0f, -160f, 0f));
		VideoAdHandler ad = video.AddComponent<VideoAdHandler> ();
		ad.rewardScreen = managerObject;
		// The shop's video pays in diamonds; the rewards video below does not.
		ad.diamonds = true;
		// The video button messages itself, where VideoAdHandler lives.
		Prefabs.Message (video, video, "ShowVideo");
		sm.videoButton = video;

		// back refreshes the cash, then switches (CancelAndCallScreenSwitchTrigger)
		GameObject back = Back ("BackButton_Shop", shop, garage, shop);
		// Back has already added the ScreenSwitchTrigger that this component calls after
		// UpdateCash.
		CancelAndCallScreenSwitchTrigger cancelAndCall = back.AddComponent<CancelAndCallScreenSwitchTrigger> ();
		cancelAndCall.screenSwitchTrigger = back.GetComponent<ScreenSwitchTrigger> ();
		cancelAndCall.target = managerObject;
		cancelAndCall.functionName = "UpdateCash";
	}

	static void BuildRewards (GameObject rewards, GameObject garage)
	{
		Label (rewards, "RewardsTitle", "Rewards", new Vector3 (0f, 280f, 0f));
		Label (rewards, "RewardsInfo", "Your match rewards are in your account", Vector3.zero);
		GameObject video = Button ("RewardVideoButton", rewards, "Watch a video for boosters", new Vector3 (0f, -120f, 0f));
		VideoAdHandler ad = video.AddComponent<VideoAdHandler> ();
		ad.rewardScreen = rewards;
		ad.diamonds = false;
		Prefabs.Message (video, video, "ShowVideo");
		GameObject next = Back ("ContinueButton_Rewards", rewards, garage, rewards);
		// A normal back button to the garage, relabelled: ButtonLabel finds the label that Button
		// made.
		ButtonLabel (next).text = "Continue";
	}

	// ==================================================================== helpers

	/// The shared assets of the menu, made once: the sprite atlas and the sounds.
	static void MakeAtlas ()
	{
		// Already built: the atlas and the registered sounds from the first call stay in use.
		if (atlas != null)
			return;
		foreach (string clip in menuClips)
			Host.RegisterResource (clip, Prefabs.Clip (clip));
		GameObject go = Host.NewPrefab ("MenuAtlas");
		atlas = go.AddComponent<UIAtlas> ();
		atlas.spriteMaterial = Prefabs.Mat ("MenuAtlas");
		List<string> names = new List<string> {
			"button_menu_BG", "buttons_gamemode_dark", "buttons_gamemode_light", "upgrade_purchased",
			"upgrade_selected", "upgrade_locked", "coin", "diamond", "lock", "light", "icon_bg", "overlay",
			"message_bg", "slot_bg", "checkbox", "slider_bg", "slider_fg",
		};
		// Three sprites per locker class, so the atlas holds 17 + 4 × 3 = 29 sprites.
		foreach (string cls in lockerClasses) {
			names.Add (cls + "_locked");
			names.Add (cls + "_unlocked");
			names.Add (cls + "_purchased");
		}
		foreach (string n in names) {
			UIAtlas.Sprite sprite = new UIAtlas.Sprite ();
			sprite.name = n;
			// Every sprite uses the same 128 × 96 area. Its inner rectangle leaves an 8-pixel
			// border for slicing: 8 + 112 + 8 = 128 and 8 + 80 + 8 = 96.
			sprite.outer = new Rect (0f, 0f, 128f, 96f);
			sprite.inner = new Rect (8f, 8f, 112f, 80f);
			atlas.spriteList.Add (sprite);
		}
	}

	static GameObject Obj (string name, GameObject parent)
	{
		return Prefabs.Obj (name, parent);
	}

	static GameObject Obj (string name, GameObject parent, Vector3 localPosition)
	{
		return Prefabs.Obj (name, parent, localPosition, Vector3.one);
	}

	static UILabel Label (GameObject parent, string name, string text, Vector3 localPosition)
	{
		return Prefabs.Label (Obj (name, parent, localPosition), text);
	}

	static UISlicedSprite Sprite (GameObject go, string spriteName)
	{
		UISlicedSprite sprite = go.AddComponent<UISlicedSprite> ();
		sprite.atlas = atlas;
		// Every sprite uses the shared atlas, so this needs MakeAtlas to have run first.
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UISlider Slider (GameObject parent, string name)
	{
		GameObject go = Obj (name, parent);
		go.AddComponent<BoxCollider> ();
		Sprite (go, "slider_bg");
		UISlider slider = go.AddComponent<UISlider> ();
		// Every slider uses the same 200 × 20 full size.
		slider.fullSize = new Vector2 (200f, 20f);
		return slider;
	}

	/// A button: collider, sprite, UIButton and a label "<name>Label".
	static GameObject Button (string name, GameObject parent, string text, Vector3 localPosition)
	{
		GameObject go = Obj (name, parent, localPosition);
		// Every button takes clicks over 200 × 50.
		go.AddComponent<BoxCollider> ().size = new Vector3 (200f, 50f, 1f);
		Sprite (go, "button_menu_BG");
		go.AddComponent<UIButton> ();
		Label (go, name + "Label", text, Vector3.zero);
		return go;
	}

	static UILabel ButtonLabel (GameObject button)
	{
		// With true, inactive labels count as well. A button from Button carries no label on
		// itself, so the first result is its "<name>Label" child. A button without any label would
		// throw here.
		return button.GetComponentsInChildren<UILabel> (true)[0];
	}

	/// A screen under MenuManager with its PanelManager.
	static GameObject NewScreen (string name, bool active)
	{
		// Screens are children of the MenuManager object, so menu must be set first.
		GameObject go = Obj (name, menu.gameObject);
		go.AddComponent<PanelManager> ().menu_manager = menu;
		// Each screen gets its PanelManager before it is turned off.
		go.SetActive (active);
		return go;
	}

	static ScreenSwitchTrigger Trigger (GameObject go, GameObject enable, GameObject disable)
	{
		ScreenSwitchTrigger swt = go.AddComponent<ScreenSwitchTrigger> ();
		swt.menu_manager = menu;
		swt.enableScreen = enable;
		swt.disableScreen = disable;
		// Every trigger made here switches screens; the page buttons in BuildOptions set this
		// field to false on their own.
		swt.screenSwitch = true;
		return swt;
	}

	/// A back button: a ScreenSwitchTrigger to the previous screen and an ExitScript, so Escape goes
	/// back while the screen's content (enabledChild) shows.
	static GameObject Back (string name, GameObject screen, GameObject previous, GameObject content)
	{
		// Every back button sits at the bottom left, at (-500, -300).
		GameObject back = Button (name, screen, "Back", new Vector3 (-500f, -300f, 0f));
		Trigger (back, previous, screen);
		ExitScript exit = back.AddComponent<ExitScript> ();
		exit.enabledChild = content;
		// An empty array rather than null: only content has to be showing for Escape to act.
		exit.enabledChildren = new GameObject[0];
		return back;
	}

	/// A TweenPosition of a screen element: group 1 tweens it in, group 2 out (its end tells the
	/// screen's PanelManager through DisableScreen). Disabled until MenuManager plays it.
	static void Tween (GameObject go, int group, Vector3 from, Vector3 to, GameObject receiver, string finished)
	{
		TweenPosition tween = go.AddComponent<TweenPosition> ();
		tween.from = from;
		tween.to = to;
		// Every tween made here lasts 0.3 s, which is also how long a switch away from the start
		// screen takes.
		tween.duration = 0.3f;
		tween.tweenGroup = group;
		tween.eventReceiver = receiver;
		tween.callWhenFinished = finished;
		// Disabled, so nothing moves until MenuManager plays the tween.
		tween.enabled = false;
	}
}
