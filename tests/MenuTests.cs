/*
 * These tests drive the main menu through Example.Start and command strings, then check which
 * MenuManager screens are active, UILabel texts, Account values, PlayerPrefs and the room state.
 * Tests of online behaviour start with a fresh user name from NewUser, while the rest pass null.
 * Labels come from Example.Labels as lines of the form "UI Root/path: text". Label turns these
 * into the text, or into null when the label is not shown. Some rule tests build their own
 * GameObjects and call component methods directly, to count tweens or place icons.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// The main menu's jobs, each from the start through the example's scene 0 and the commands a user
/// gives, then the rules they rest on: PanelManager's counting, OrganizeTiers' order,
/// LockInformation's prices and states and the options' saved values.
public class MenuTests
{
	static T Find<T> () where T : UnityEngine.Object
	{
		// FindObjectOfType returns the first active object of type T, or null when there is none.
		return (T)UnityEngine.Object.FindObjectOfType (typeof(T));
	}

	static GameObject Screen (string name)
	{
		// Transform.Find also finds inactive children, so activeSelf can be asserted false. An
		// unknown name throws NullReferenceException.
		return Find<MenuManager> ().transform.Find (name).gameObject;
	}

	static string Label (string path)
	{
		// The text after the first ": " is returned. For example, "UI Root/VersionNumber: Version
		// 1.0" gives "Version 1.0". A missing label gives null, which tests use to check that it
		// is hidden.
		string line = Example.Labels ().FirstOrDefault (l => l.StartsWith ("UI Root/" + path + ": "));
		return line == null ? null : line.Substring (line.IndexOf (": ") + 2);
	}

	static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Assert.True (Example.Command (line), line);
	}

	static bool Near (Color a, Color b)
	{
		// The sum of the absolute channel differences must stay under 0.01, which tolerates small
		// differences left by a colour tween.
		return Mathf.Abs (a.r - b.r) + Mathf.Abs (a.g - b.g) + Mathf.Abs (a.b - b.b) + Mathf.Abs (a.a - b.a) < 0.01f;
	}

	static string NewUser ()
	{
		// The "N" format gives 32 hex digits without hyphens. Eight of them make a new user name
		// on each run.
		return "menu-" + Guid.NewGuid ().ToString ("N").Substring (0, 8);
	}

	// ------------------------------------------------------------------ the jobs

	[Fact]
	public void StartShowsTheStartScreenThenAfterAMatchTheGarageOrTheRewardsWithTheCash ()
	{
		Example.Start (NewUser ());
		Assert.True (Screen ("mainmenu").activeSelf);
		Assert.Equal ("Main Menu", Label ("MenuManager/mainmenu/StartPanel/StartTitle"));
		Assert.Equal ("Version 1.0", Label ("VersionNumber"));
		Assert.True (GameObject.Find ("ExitButton") != null);

		Account account = Find<Account> ();
		// With comingFromGame set, loading MainMenu opens the garage instead of the start screen.
		account.comingFromGame = true;
		Run ("load MainMenu");
		Assert.True (Screen ("garage").activeSelf);
		Assert.False (Screen ("mainmenu").activeSelf);

		account.SetMoney ("250");	// the match's earnings, as the server answers them
		account.rewardScreen = true;
		Run ("load MainMenu", "wait 0.1");
		Assert.True (Screen ("rewards").activeSelf);
		// A new user starts with 5000, as the shop test asserts, so adding the 250 earnings gives
		// 5250.
		Assert.Equal ("5250", Label ("TopBar/PlayerCoins/CashLabel"));
	}

	[Fact]
	public void ButtonsAndEscapeSwitchScreensAfterTheStartScreenTweensOut ()
	{
		Example.Start (null);
		Run ("click ScoresButton");
		Assert.False (Screen ("scores").activeSelf);	// the start screen's out tween still runs
		Run ("wait 0.5");
		Assert.True (Screen ("scores").activeSelf);
		Assert.False (Screen ("mainmenu").activeSelf);
		Assert.NotNull (Label ("VersionNumber"));	// leaving the start screen: normal background

		Run ("press Escape");
		Assert.True (Screen ("mainmenu").activeSelf);
		// Opening the licence from the credits screen hides CreditsPanel.
		Run ("click CreditsButton", "wait 0.5", "click LicenceButton");
		Assert.NotNull (GameObject.Find ("LicencePanel"));
		Assert.Null (GameObject.Find ("CreditsPanel"));
		Run ("press Escape");
		Assert.True (Screen ("credits").activeSelf);	// a sub-panel is open: Escape stays
		// Once the licence is closed, Escape leaves the credits screen, and the wait lets the out
		// tween finish.
		Run ("click CloseLicenceButton", "press Escape", "wait 0.5");
		Assert.True (Screen ("mainmenu").activeSelf);
	}

	[Fact]
	public void OnlineTheShopDarkensTheLobbyHidesTheTitleAndTheConfirmBoxLeavesOrStays ()
	{
		Example.Start (NewUser ());
		Run ("click GarageButton", "wait 0.5", "click ShopButton");
		Assert.True (Screen ("shop").activeSelf);
		Assert.True (Find<MenuManager> ().overlayBG.enabled);	// dark
		Assert.Null (Label ("VersionNumber"));

		Run ("click BackButton_Shop");	// CancelAndCallScreenSwitchTrigger: UpdateCash, then the switch
		Assert.True (Screen ("garage").activeSelf);
		Assert.False (Screen ("shop").activeSelf);

		// Online, Start leads to the lobby, where a room exists.
		Run ("click PlayButton", "click StartMatchButton");
		Assert.True (Screen ("multiplayer").activeSelf);
		Assert.False (Find<MenuManager> ().overlayBG.enabled);	// lobby
		Assert.Null (Label ("VersionNumber"));
		Assert.True (PhotonNetwork.room != null);

		// No keeps the room and removes the box. Yes leaves the room and returns to level select.
		Run ("click LeaveLobbyButton", "click ConfirmNoButton");
		Assert.Null (GameObject.Find ("ConfirmBox"));
		Assert.True (PhotonNetwork.room != null);
		Run ("click LeaveLobbyButton", "click ConfirmYesButton");
		Assert.True (Screen ("levelselect").activeSelf);
		Assert.True (PhotonNetwork.room == null);
	}

	[Fact]
	public void GarageSelectsAPreviewedSkinnedTankAndPlaysIt ()
	{
		Example.Start (null);
		Run ("click GarageButton", "wait 0.5");
		TankInfo[] icons = Find<GarageManager> ().TankInfos.ToArray ();
		// The icons follow MenuScene.SingleplayerTanks in list order and again from left to right
		// on screen.
		Assert.Equal (MenuScene.SingleplayerTanks, icons.Select (i => i.Tank.TankName).ToArray ());
		Assert.Equal (MenuScene.SingleplayerTanks, icons.OrderBy (i => i.transform.localPosition.x).Select (i => i.name).ToArray ());

		Run ("click Panzer IV");
		Account account = Find<Account> ();
		GarageManager gm = Find<GarageManager> ();
		Assert.Equal ("Panzer IV", account.selectedTank);
		Assert.Equal ("Medium Tank", account.tankType);
		Assert.Equal ("Panzer IV", Label ("MenuManager/garage/TankStats/StatsTankName"));
		// The two leading spaces are part of the armour label's text.
		Assert.Equal ("  51.6 / 120", Label ("MenuManager/garage/TankStats/StatsArmor"));
		Assert.StartsWith ("Panzer IV", gm.tankViewInstance.name);
		Assert.NotNull (gm.tankViewInstance.GetComponent<Tank> ());
		MeshRenderer body = gm.selectedModel.GetComponentsInChildren<MeshRenderer> ().First (r => r.name == "body");
		// Assert.Same needs the very material instance from account.skins, not a copy.
		Assert.Same (account.skins[0], body.material);

		Run ("click skinButton1");
		Assert.Equal (1, account.skinId);
		Assert.Same (account.skins[1], body.material);

		Run ("click PlayButton");
		Assert.True (Screen ("levelselect").activeSelf);
	}

	[Fact]
	public void OnlinePlayRefusesATankThatIsNotAvailable ()
	{
		Example.Start (NewUser ());
		Run ("click GarageButton", "wait 0.5", "click T-70", "click PlayButton");
		Assert.True (Screen ("garage").activeSelf);
		Assert.Equal ("The selected tank\nis not available yet", Label ("MenuManager/garage/WarningMessage/WarningLabel"));
		// Four seconds is long enough for the warning to fade and its label to stop being listed.
		Run ("wait 4");
		Assert.Null (Label ("MenuManager/garage/WarningMessage/WarningLabel"));	// faded out
	}

	[Fact]
	public void LevelSelectLoadsTheChosenMapWithTheChosenMode ()
	{
		Example.Start (null);
		Run ("click GarageButton", "wait 0.5", "click PlayButton", "click Map_TB_DesertSquare01", "click Mode_TeamBattle");
		LevelSelectManager ls = Find<LevelSelectManager> ();
		Assert.Equal ("TB_DesertSquare01", ls.mapName);
		Assert.Equal ("TeamBattle", ls.gameMode);
		// The chosen mode's button shows the light sprite and the other mode's button shows the
		// dark one.
		Assert.Equal ("buttons_gamemode_light", GameObject.Find ("Mode_TeamBattle").GetComponent<UISlicedSprite> ().spriteName);
		Assert.Equal ("buttons_gamemode_dark", GameObject.Find ("Mode_DeathMatch").GetComponent<UISlicedSprite> ().spriteName);

		Run ("click StartMatchButton");
		Assert.Equal ("TB_DesertSquare01", Application.loadedLevelName);
		Assert.Equal ("TeamBattle", Find<Account> ().gameMode);
		Assert.False (Find<Game> ().deathMatch);
	}

	[Fact]
	public void OnlineLevelSelectHandsMapAndModeToTheLobby ()
	{
		Example.Start (NewUser ());
		// Mode is clicked before map here, the reverse of the offline test, and both still reach
		// the room properties.
		Run ("click GarageButton", "wait 0.5", "click PlayButton", "click Mode_TeamBattle", "click Map_TB_DesertSquare01",
			"click StartMatchButton");
		Assert.True (Screen ("multiplayer").activeSelf);
		Assert.Equal ("TB_DesertSquare01", PhotonNetwork.room.customProperties["map"]);
		Assert.Equal ("TeamBattle", PhotonNetwork.room.customProperties["mode"]);
	}

	[Fact]
	public void OptionsStartFromSavedValuesApplyChangesAndTheNextMatchReadsThem ()
	{
		Example.Start (null);
		PlayerPrefs.SetFloat ("SoundVolume", 0.8f);
		PlayerPrefs.SetInt ("GFXQuality", 5);
		Run ("click OptionsButton", "wait 0.5");
		Assert.Equal ("5", Label ("MenuManager/options/graphics/QualityLabel"));
		// The two pairs asserted, slider 1 with level 5 and slider 0.2 with level 1, fit a quality
		// level of five times the slider value.
		Assert.Equal (1f, GameObject.Find ("QualitySlider").GetComponent<UISlider> ().sliderValue);

		Run ("slider QualitySlider 0.2", "slider AimXSlider 0.8", "check InvertXCheckbox on");
		Assert.Equal (1, QualitySettings.GetQualityLevel ());
		Assert.Equal ("1", Label ("MenuManager/options/graphics/QualityLabel"));
		// The aim slider at 0.8 shows "1.60", which the match later reads as the player's
		// sensitivity.
		Assert.Equal ("1.60", Label ("MenuManager/options/graphics/AimXLabel"));

		Run ("click SoundsPageButton", "wait 0.2");
		// The selected page's button label is yellow and the other is white.
		Assert.True (Near (Color.yellow, GameObject.Find ("SoundsPageButtonLabel").GetComponent<UILabel> ().color));
		Assert.True (Near (Color.white, GameObject.Find ("GraphicsPageButtonLabel").GetComponent<UILabel> ().color));
		Assert.Equal ("80", Label ("MenuManager/options/sounds/SoundLabel"));
		Run ("slider SoundSlider 0.3", "check MuteCheckbox on");
		SoundManager sm = SoundManager.GetSoundManager ();
		Assert.Equal (0.3f, sm.soundVolume);
		Assert.Equal ("30", Label ("MenuManager/options/sounds/SoundLabel"));
		Assert.True (sm.mute);
		// Muting writes 0 under SoundsEnabled, the opposite sense of the checkbox.
		Assert.Equal (0, PlayerPrefs.GetInt ("SoundsEnabled"));

		// The match is started from a fresh menu path, so the HUD and player must read the saved
		// options themselves.
		Run ("press Escape", "click GarageButton", "wait 0.5", "click PlayButton", "click StartMatchButton", "wait 3");
		Assert.True (Find<Hud> ().invertX);
		Player player = Find<Player> ();
		Assert.NotNull (player);
		Assert.Equal (1.6f, player.sensitivityX, 3);
		Assert.NotEmpty (player.GetComponents<AudioSource> ());	// muted: the engine sounds are silent
		Assert.All (player.GetComponents<AudioSource> (), s => Assert.True (s.mute && s.volume == 0f));
	}

	[Fact]
	public void ShopCreditsNothingUnpaidButATestPurchaseAndAConfirmedVideoPay ()
	{
		Example.Start (NewUser ());
		Run ("click GarageButton", "wait 0.5", "click ShopButton");
		// The shop button's collider is off while the shop is open and on again after leaving.
		Assert.False (GameObject.Find ("ShopButton").GetComponent<BoxCollider> ().enabled);
		Account account = Find<Account> ();

		Run ("click coins2");
		// The click alone adds nothing. Only a completed test purchase, one frame later, brings
		// 5000 up to 7500.
		Assert.Equal (5000, account.GetPlayerMoney ());
		Assert.True (GoogleIAB.CompleteTestPurchase ("coins2"));
		Run ("wait 0.1");
		Assert.Equal (7500, account.GetPlayerMoney ());
		Assert.Equal ("7500", Label ("TopBar/PlayerCoins/CashLabel"));

		GameObject video = GameObject.Find ("VideoButton");
		// The video button is disabled and grey, yet a payment confirmed from outside still
		// credits diamonds, reaching 11.
		Assert.False (video.GetComponent<BoxCollider> ().enabled);
		Assert.Equal (Color.gray, video.GetComponent<UISlicedSprite> ().color);
		PaymentService.PaymentIntegration.eventInterface.ConfirmPayment ("video-1");
		Assert.Equal (11, account.GetPlayerDiamonds ());

		Run ("click BackButton_Shop");
		Assert.True (GameObject.Find ("ShopButton").GetComponent<BoxCollider> ().enabled);
	}

	[Fact]
	public void AConfirmedVideoOnTheRewardScreenSendsBoosters ()
	{
		Example.Start (null);
		Find<Account> ().rewardScreen = true;
		Run ("load MainMenu");
		// The probe sits on the rewards screen to add up every amount it receives, and the total
		// must be 30.
		BoosterProbe probe = Screen ("rewards").AddComponent<BoosterProbe> ();
		PaymentService.PaymentIntegration.eventInterface.ConfirmPayment ("video-2");
		Assert.Equal (30, probe.boosters);
	}

	[Fact]
	public void CreditsOpenInitialised ()
	{
		Example.Start (null);
		Run ("click CreditsButton", "wait 0.5");
		Assert.True (Screen ("credits").activeSelf);
		Assert.StartsWith ("Credits\n", Label ("MenuManager/credits/CreditsPanel/CreditsLabel"));
	}

	[Fact]
	public void AFinishedMatchOpensTheRewardsOnceAndALaterLoadTheGarage ()
	{
		Example.Start (null);
		Run ("click GarageButton", "wait 0.5", "click PlayButton", "click Mode_DeathMatch",
			"click StartMatchButton", "press Keypad9", "wait 5.5");	// Game's Keypad9 ends the round
		Assert.True (Screen ("rewards").activeSelf);
		// A second load goes to the garage, so the rewards screen is shown only once.
		Run ("load MainMenu");
		Assert.True (Screen ("garage").activeSelf);
	}

	[Fact]
	public void ExitButtonQuitsTheGame ()
	{
		Example.Start (null);
		Run ("click ExitButton");
		Assert.True (Host.quitRequested);	// the start reads no further command
	}

	[Fact]
	public void OpeningOptionsAppliesTheSavedQualityLevel ()
	{
		Example.Start (null);
		PlayerPrefs.SetInt ("GFXQuality", 4);
		Run ("click OptionsButton", "wait 0.5");
		Assert.Equal ("4", Label ("MenuManager/options/graphics/QualityLabel"));
		// Opening the options screen also sets QualitySettings to the saved level 4, not only the
		// label.
		Assert.Equal (4, QualitySettings.GetQualityLevel ());
	}

	[Fact]
	public void TheSinglePlayerGarageOffersTheMatchTanksAndIS1SpawnsAsAHeavyTank ()
	{
		Example.Start (null);
		Run ("click GarageButton", "wait 0.5");
		string[] icons = Find<GarageManager> ().TankInfos.Select (i => i.name).ToArray ();
		// Exactly three icons appear, in this order.
		Assert.Equal (new[] { "T-70", "Panzer IV", "IS-1" }, icons);
		Run ("click IS-1", "click PlayButton", "click StartMatchButton", "wait 5");
		GameObject model = Find<Player> ().model;
		Assert.StartsWith ("IS-1", model.name);
		// The spawned model's Tank component carries the class.
		Assert.Equal ("Heavy Tank", model.GetComponent<Tank> ().ClassType);
	}

	// ------------------------------------------------------------------ the rules

	/// PanelManager switches only when every out tween of the screen, and of the page when a page
	/// switches too, has told it; calls while nothing switches are ignored; enabling resets it.
	[Fact]
	public void PanelManagerSwitchesOnlyWhenEveryOutTweenHasFinished ()
	{
		Example.Start (null);
		MenuManager menu = Find<MenuManager> ();
		GameObject leaving = new GameObject ("TestLeaving");
		// Three children are tagged screen: two tween in group 2 and one in group 1. The element
		// count of 2 shows that only the group-2 tweens are counted.
		for (int i = 0; i < 3; i++) {
			GameObject element = new GameObject ("TestElement" + i);
			element.transform.parent = leaving.transform;
			element.tag = "screen";
			element.AddComponent<TweenPosition> ().tweenGroup = i < 2 ? 2 : 1;
		}
		PanelManager panel = leaving.AddComponent<PanelManager> ();
		panel.menu_manager = menu;
		Assert.Equal (2, panel.elementcount);

		panel.DisableScreen ();	// no switch under way: ignored
		Assert.Equal (0, panel.disablecount);

		GameObject scores = Screen ("scores");
		menu.screenSwitch = true;
		menu.disableScreen = leaving;
		menu.enableScreen = scores;
		panel.screenSwitch = true;
		panel.pageSwitch = true;
		// The page manager expects one finished tween of its own.
		panel.pageManager = new GameObject ("TestPage").AddComponent<PageManager> ();
		panel.pageManager.elementcount = 1;
		// Two calls match the element count of 2, yet the switch still waits for the page's count
		// of 1, which DisablePages supplies.
		panel.DisableScreen ();
		panel.DisableScreen ();
		Assert.True (leaving.activeSelf);	// the page is still tweening
		panel.DisablePages ();
		// Completing the switch deactivates the leaving screen, activates scores and resets the
		// counter and flag.
		Assert.False (leaving.activeSelf);
		Assert.True (scores.activeSelf);
		Assert.Equal (0, panel.disablecount);
		Assert.False (panel.screenSwitch);

		// Reactivating the screen with a leftover count and flag must clear both.
		panel.disablecount = 1;
		panel.screenSwitch = true;
		leaving.SetActive (true);
		Assert.Equal (0, panel.disablecount);
		Assert.False (panel.screenSwitch);
	}

	/// OrganizeTiers puts the owned and buyable tanks first, by class then tier, then the locked.
	[Fact]
	public void OrganizeTiersLaysOwnedAndBuyableBeforeLocked ()
	{
		Example.Start (null);
		// These two keys change the states of T3_Heavy_Tank and T4_Artillery_Tank, so both join
		// the front group, as the expected order shows.
		PlayerPrefs.SetInt ("T3_Heavy_TankBuy", 1);
		PlayerPrefs.SetInt ("T4_Artillery_TankLocked", 0);
		Run ("click GarageButton", "wait 0.5", "click LockerButton");
		string[] order = Find<OrganizeTiers> ().GetComponentsInChildren<LockInformation> ()
			.OrderBy (l => l.transform.localPosition.x).Select (l => l.name).ToArray ();
		Assert.Equal (new[] {
			"T1_Light_Tank", "T2_Light_Tank", "T1_Medium_Tank", "T2_Medium_Tank", "T3_Heavy_Tank", "T4_Artillery_Tank",
			"T3_Light_Tank", "T4_Light_Tank", "T5_Light_Tank",
		}, order.Take (9).ToArray ());
		// T2_Light_Tank, second in the order, sits at x 160.
		Assert.Equal (160f, GameObject.Find ("T2_Light_Tank").transform.localPosition.x);
		Assert.Equal ("T5_Artillery_Tank", order.Last ());
	}

	/// A locker tank's look and price follow its state: owned, for sale (price online only), locked;
	/// buying needs the whole price and saves the new state.
	[Fact]
	public void LockInformationShowsPricesOnlineOnlyAndBuysWithTheWholePrice ()
	{
		Example.Start (null);
		Run ("click GarageButton", "wait 0.5", "click LockerButton");
		LockingManager lm = Find<LockingManager> ();
		// One tank per state: owned, offered and locked.
		LockInformation owned = lm.lockInfos["T1_Light_Tank"], offered = lm.lockInfos["T2_Light_Tank"], locked = lm.lockInfos["T3_Light_Tank"];
		Assert.Equal ("Light_purchased", owned.tankSprite.spriteName);
		Assert.Equal ("Light_locked", offered.tankSprite.spriteName);	// single player: no offer shows
		Assert.False (offered.buyInfo.activeSelf);
		Assert.Equal ("Light_locked", locked.tankSprite.spriteName);
		Assert.Equal (Color.grey, locked.GetComponent<UIButton> ().defaultColor);
		Assert.Equal (Color.white, owned.GetComponent<UIButton> ().defaultColor);
		Assert.Null (GameObject.Find ("BuyButton_Locker"));
		SetIconScale icon = owned.tankIcon.GetComponent<SetIconScale> ();	// the sprite's inner width is 112
		icon.Initialize (new Vector2 (56f, 64f));
		// The local x scale equals the width asked for, both 56 and 224.
		Assert.Equal (56f, icon.transform.localScale.x);
		icon.Initialize (new Vector2 (224f, 64f));
		Assert.Equal (224f, icon.transform.localScale.x);

		// 999 is one short of the price, so the purchase returns -1 and the tank stays locked.
		// 1000 returns 0 and unlocks it.
		Assert.Equal (-1, offered.BuyTank (999));
		Assert.True (offered.locked);
		Assert.Equal (0, offered.BuyTank (1000));
		Assert.False (offered.locked);
		Assert.Equal ("Light_purchased", offered.tankSprite.spriteName);
		// After the purchase, both saved keys for the tank read 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("T2_Light_TankLocked"));
		Assert.Equal (0, PlayerPrefs.GetInt ("T2_Light_TankBuy"));

		// A new online user sees the offer sprite and the 1500 price for T2_Medium_Tank.
		Example.Start (NewUser ());
		Run ("click GarageButton", "wait 0.5", "click LockerButton");
		offered = Find<LockingManager> ().lockInfos["T2_Medium_Tank"];
		Assert.Equal ("Medium_unlocked", offered.tankSprite.spriteName);
		Assert.True (offered.buyInfo.activeSelf);
		Assert.Equal ("1500", offered.buyInfo.GetComponent<UILabel> ().text);
	}

	/// An icon row first shown in single player before any spring ran springs to its start; an
	/// offset in local position counts from the screen's centre.
	[Fact]
	public void AnIconRowStartsWithoutASpringAndALocalOffsetCountsFromTheCentre ()
	{
		Example.Start (null);
		GameObject row = new GameObject ("TestIconRow");
		// The components are added while the object is inactive. Their Awake and OnEnable run only
		// on activation, after the drag panel and arrows are assigned.
		row.SetActive (false);
		UICenterItem center = row.AddComponent<UICenterItem> ();
		center.mDrag = row.AddComponent<UIDraggablePanel> ();
		center.arrowLeft = center.arrowRight = row.AddComponent<BoxCollider> ();
		row.SetActive (true);
		Assert.NotNull (row.GetComponent<SpringPanel> ());

		GameObject offset = new GameObject ("TestOffset");
		offset.layer = LayerMask.NameToLayer ("NGUI");
		UIRelativeOffSetChild child = offset.AddComponent<UIRelativeOffSetChild> ();
		child.useLocalPosition = true;
		// An offset of 0.25 across and 0 up, measured from the centre with useLocalPosition, gives
		// 320, 0, 0.
		child.relativeOffset = new Vector2 (0.25f, 0f);
		child.Initialize ();
		Assert.Equal (new Vector3 (320f, 0f, 0f), offset.transform.localPosition);
	}

	/// Each option starts from its saved value (defaults where none is saved), the inverted mute box
	/// included, and a toggle saves each change, also after the screen opens again.
	[Fact]
	public void OptionsReadAndSaveTheirValuesOnEveryVisit ()
	{
		Example.Start (null);
		// A saved 0 under SoundsEnabled must show as a ticked mute box. DynamicPad 0 shows
		// unticked.
		PlayerPrefs.SetInt ("SoundsEnabled", 0);
		PlayerPrefs.SetInt ("DynamicPad", 0);
		Run ("click OptionsButton", "wait 0.5");
		Assert.Equal ("3", Label ("MenuManager/options/graphics/QualityLabel"));	// default level 3
		Assert.Equal ("1.00", Label ("MenuManager/options/graphics/AimYLabel"));
		Assert.False (GameObject.Find ("DynamicPadCheckbox").GetComponent<UICheckbox> ().isChecked);
		Assert.True (GameObject.Find ("DoubleTouchCheckbox").GetComponent<UICheckbox> ().isChecked);
		Assert.Equal (1, PlayerPrefs.GetInt ("RotationState"));	// the default is written back

		// Each toggle writes at once: InvertY becomes 1 here and 0 after the screen is reopened.
		Run ("check InvertYCheckbox on");
		Assert.Equal (1, PlayerPrefs.GetInt ("InvertY"));
		Run ("click SoundsPageButton");
		Assert.True (GameObject.Find ("MuteCheckbox").GetComponent<UICheckbox> ().isChecked);
		Assert.True (SoundManager.GetSoundManager ().mute);

		Run ("press Escape", "click OptionsButton", "wait 0.5");
		// Reopening the screen reads the saved tick back.
		Assert.True (GameObject.Find ("InvertYCheckbox").GetComponent<UICheckbox> ().isChecked);
		Run ("check InvertYCheckbox off");
		Assert.Equal (0, PlayerPrefs.GetInt ("InvertY"));
		Run ("click SoundsPageButton", "check MuteCheckbox off");
		// Unticking mute writes 1 under SoundsEnabled and unmutes the SoundManager.
		Assert.Equal (1, PlayerPrefs.GetInt ("SoundsEnabled"));
		Assert.False (SoundManager.GetSoundManager ().mute);
	}
}

/// Receives the reward screen's AddBooster message in a test.
public class BoosterProbe : MonoBehaviour
{
	/// <summary>
	/// A running total, so several messages add together.
	/// </summary>
	public int boosters;

	/// <summary>
	/// Unity's message dispatch finds methods by name, including private ones.
	/// </summary>
	void AddBooster (int amount)
	{
		boosters += amount;
	}
}
