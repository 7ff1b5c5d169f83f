/*
 * Drives the example's online scenes with xUnit and checks the result in UI labels, the game
 * server's stored user, the Photon room and the spawned tanks. Each step is a scripted command
 * (click, wait, press, type, load) run through Example.Command. Most tests begin with SignIn,
 * which points Host.Output at a collector that keeps only "error:" lines in the static errors
 * list. Dispose puts Console.WriteLine back after each test, and most tests end by asserting that
 * the list is empty. The helpers read state back: garage icons in screen order, the server-side
 * user by account name, and the own tank by its photon view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// Online play through the example's scenes with --online: the garage and upgrades against
/// the game-server stand-in, the lobby and a match in the Photon stand-in's room, and the chat.
/// Each test signs in a new user (the server keeps its users while the tests run).
public class OnlineTests : IDisposable
{
	/// <summary>
	/// xUnit calls Dispose after every test, so the error collector set by SignIn never outlives
	/// the test that installed it.
	/// </summary>
	public void Dispose ()
	{
		Host.Output = Console.WriteLine;
	}

	// ---- helpers

	static List<string> errors = new List<string> ();

	/// Starts the example signed in as a new user; error lines are collected.
	static Account SignIn ()
	{
		// The list is static and outlives each test instance, so it has to be emptied before the
		// new run's output arrives.
		errors.Clear ();
		// Every line that does not start with "error:" is dropped, so ordinary output is not
		// printed during these tests.
		Host.Output = line => {
			if (line.StartsWith ("error:"))
				errors.Add (line);
		};
		// Format "N" gives 32 hex digits with no hyphens. The first 12 make a user name that no
		// earlier test has used.
		Example.Start ("online-" + Guid.NewGuid ().ToString ("N").Substring (0, 12));
		return (Account)UnityEngine.Object.FindObjectOfType (typeof(Account));
	}

	/// <summary>
	/// The bool from Example.Command is ignored, unlike a checked command helper. A command that
	/// does nothing does not stop the test; later asserts and the errors list catch it.
	/// </summary>
	static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Example.Command (line);
	}

	/// <summary>
	/// Returns the label text as shown, so numbers are compared as strings such as "5000" or
	/// "4925\n0\n4925".
	/// </summary>
	static string Text (string objectName)
	{
		return GameObject.Find (objectName).GetComponent<UILabel> ().text;
	}

	static GameServer.User ServerUser (Account account)
	{
		// Reads the server's own record for this account, so tests can check money, tank levels
		// and deaths there, or change them directly without going through the client.
		return Example.server.Store.GetUser (account.userName);
	}

	static T Find<T> () where T : UnityEngine.Object
	{
		// Returns the first object of that type. The tests use it for types that have a single
		// instance in the loaded scene.
		return (T)UnityEngine.Object.FindObjectOfType (typeof(T));
	}

	/// The garage icons left to right: "name:owned|buy|locked".
	static string[] IconOrder ()
	{
		// Sorting by local x gives the on-screen order from left to right. The status is "owned"
		// when the icon is not Locked, "buy" when it is Locked but Buy is set, and "locked"
		// otherwise, for example "MKVI:owned".
		return Find<GarageManager> ().TankInfos.OrderBy (t => t.transform.localPosition.x)
			.Select (t => t.Tank.TankName + ":" + (!t.Locked ? "owned" : t.Buy ? "buy" : "locked")).ToArray ();
	}

	static UpgradeInfo Upgrade (string name)
	{
		return GameObject.Find (name).GetComponent<UpgradeInfo> ();
	}

	/// <summary>
	/// Clicking level 3 of each of the five rows selects levels 1 to 3 of every row. That makes 15
	/// upgrades, the count at which the tests expect the next tanks to unlock.
	/// </summary>
	static readonly string[] levelsOneToThree = {
		"click Armor3", "click Speed3", "click FireDamage3", "click ReloadSpeed3", "click Mobility3"
	};

	/// From the start to a running online match of that mode on TB_HillSide02.
	static void StartMatch (string mode)
	{
		Run ("click GarageButton", "wait 0.5", "click PlayButton", "click Mode_" + mode, "click Map_TB_HillSide02",
			"click StartMatchButton", "wait 1", "click StartGameButton", "wait 1");
		// Only a team battle waits for two players, and Keypad0 lowers that need to one; a death
		// match starts alone.
		if (mode == "TeamBattle")
			Run ("press Keypad0");
		Run ("wait 3");
	}

	static Player OwnTank ()
	{
		// Returns null until the own tank has spawned. SingleOrDefault throws if two tanks both
		// count as mine.
		return ((Player[])UnityEngine.Object.FindObjectsOfType (typeof(Player))).SingleOrDefault (p => p.photonView.isMine);
	}

	// ---- one test a job

	[Fact]
	public void OnlineGarageSortsTheCatalogueAndBuysABuyableTankIntoTheOwned ()
	{
		Account account = SignIn ();
		Run ("click GarageButton", "wait 0.5");
		// The catalogue holds 15 tanks. The first two are owned from the start and the third is
		// locked.
		Assert.Equal (15, IconOrder ().Length);
		Assert.Equal (new[] { "MKVI:owned", "M15_42:owned", "LT vz 34:locked" }, IconOrder ().Take (3));
		Assert.Equal ("5000", Text ("CashLabel"));
		Assert.Equal ("10", Text ("DiamondLabel"));
		UICenterItem row = Find<UICenterItem> ();
		// An x two icon widths left of startX is what CheckIndex turns into the zero-based index
		// 2.
		row.mTrans.localPosition = new Vector3 (row.startX - 2 * row.sizeX, row.mTrans.localPosition.y, 0f);	// the row dropped on its third icon
		row.CheckIndex ();
		Assert.Equal (2, row.index);

		// 15 upgrades on M15_42 (levels 1-3 of each row, 1935): KV-1 and Panzer III become buyable
		Run ("click M15_42", "click UpgradeButton");
		Run (levelsOneToThree);
		Run ("click ConfirmUpgradesButton", "press Escape");
		Assert.Equal (new[] { "MKVI:owned", "M15_42:owned", "Panzer III:buy", "KV-1:buy", "LT vz 34:locked" }, IconOrder ().Take (5));

		Run ("click KV-1", "click BuyButton");
		Assert.Equal (new[] { "MKVI:owned", "M15_42:owned", "KV-1:owned", "Panzer III:buy" }, IconOrder ().Take (4));
		// 5000 starting cash, minus 1935 for the fifteen upgrades, minus 2000 for KV-1, leaves
		// 1065, the same value the cash label shows next.
		Assert.Equal (5000 - 1935 - 2000, ServerUser (account).Money);
		Assert.Equal ("1065", Text ("CashLabel"));
		Assert.Empty (errors);
	}

	[Fact]
	public void UpgradeScreenSelectsPreviewsAndConfirmsLevels ()
	{
		Account account = SignIn ();
		Run ("click GarageButton", "wait 0.5", "click UpgradeButton");
		Assert.Equal (25, Find<UpgradeManager> ().UpgradeInfos.Count);
		Assert.Equal ("102", Upgrade ("Armor3").costLabel.text);

		Run ("click Armor3");
		// The three lines are cash, the cost of the selection and what remains: 5000, then 264 (75
		// + 87 + 102 for armor levels 1 to 3), then 4736.
		Assert.Equal ("5000\n264\n4736", Text ("UpgradeMoneyInfo"));
		Assert.Equal ("34 / 120", Text ("UpgradeStatsArmor"));	// 28 + 3 levels of the light class's 2

		GameObject.Find ("PlayerDiamonds").SetActive (false);	// no diamonds display: the cash still refreshes
		Run ("click ConfirmUpgradesButton");
		Assert.Equal (4736, ServerUser (account).Money);
		Assert.Equal ("4736", Text ("CashLabel"));
		// Only Armor3 was clicked, yet Armor1 is confirmed too: a click selects every unowned
		// level of that row up to the clicked one.
		Assert.True (Upgrade ("Armor1").Confirmed && Upgrade ("Armor3").Confirmed);
		Assert.False (Upgrade ("Armor4").Confirmed);
		Assert.Empty (errors);
	}

	[Fact]
	public void OnlineDeathMatchRunsWithOnePlayerAndLeavesTheRoomForTheMenu ()
	{
		Account account = SignIn ();
		Run ("click GarageButton", "wait 0.5", "click UpgradeButton", "click Armor2", "click ConfirmUpgradesButton", "press Escape");
		Run ("click PlayButton", "click Mode_DeathMatch", "click Map_TB_HillSide02", "click StartMatchButton", "wait 1");
		// The lobby stores the chosen mode in the room's custom properties under "mode".
		Assert.Equal ("DeathMatch", PhotonNetwork.room.customProperties["mode"]);
		Assert.Equal (account.userName, Find<MultiplayerLobby> ().slots[0].name.text);

		Run ("click StartGameButton", "wait 4");
		Assert.Equal ("TB_HillSide02", Application.loadedLevelName);
		Assert.True (Find<Game> ().deathMatch);
		Player tank = OwnTank ();
		Assert.NotNull (tank);
		Assert.Equal (28f + 2 * 2f, tank.life);	// the server's MKVI with its two armor levels

		Run ("wait 16");	// one player alone: the round ends after 10 s, the match 5 s later
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Null (PhotonNetwork.room);
		Assert.Null (Find<LobbyPlayer> ());
		Assert.NotNull (GameObject.Find ("RewardsTitle"));

		// a match after a match brings in a fresh lobby player and spawns again
		Run ("click ContinueButton_Rewards", "click PlayButton", "click Mode_DeathMatch", "click Map_TB_HillSide02",
			"click StartMatchButton", "wait 1", "click StartGameButton", "wait 4");
		// Exactly one lobby player exists, so the first match's lobby player did not survive into
		// the second.
		Assert.Single ((LobbyPlayer[])UnityEngine.Object.FindObjectsOfType (typeof(LobbyPlayer)));
		Assert.NotNull (OwnTank ());
		Assert.Empty (errors);
	}

	[Fact]
	public void ChatLinesReachTheLabelInTheSendersTeamColourWhileTheSwitchShowsIt ()
	{
		SignIn ();
		StartMatch ("TeamBattle");
		ChatSender sender = Find<ChatSender> ();
		Assert.NotNull (sender);
		Assert.Equal ("ChatSystem", sender.transform.parent.name);

		Run ("click ChatTeam", "wait 1");
		Assert.True (sender.child.activeSelf);
		Assert.False (sender.SendGlobalMessage);
		Run ("type ChatInput hi [00FF00]team[-]");
		// The sender is red, so the name is prefixed in red. The colour tags typed into the
		// message are gone from the shown text, which is left as plain "hi team" in white.
		Assert.Equal ("[FF0000]" + PhotonNetwork.playerName + " : [-][FFFFFF]hi team[-]\n", sender.chatLabel.text);

		for (int i = 0; i < 7; i++)
			Run ("type ChatInput line" + i);
		// After eight lines in all (one plus seven), the label keeps six. Each line ends in a
		// newline, so the split gives one entry more than the line count.
		Assert.Equal (6, sender.chatLabel.text.Split ('\n').Length - 1);

		Run ("click ChatOff", "wait 1");
		Assert.False (sender.child.activeSelf);
		Assert.Empty (errors);
	}

	// ---- upgrade selection and its costs

	[Fact]
	public void SelectionStartsAfterOwnedLevelsAndASecondClickDropsTheClickedLevelAndAbove ()
	{
		SignIn ();
		Run ("click GarageButton", "wait 0.5", "click UpgradeButton", "click Armor1", "click ConfirmUpgradesButton");
		// Selecting an owned level directly selects nothing: the cost line is 0 and the cash is
		// 4925, that is 5000 minus 75 for Armor1.
		Find<UpgradeManager> ().SelectedUpgrade (GameObject.Find ("Armor1"));	// an owned level: nothing to select
		Assert.Equal ("4925\n0\n4925", Text ("UpgradeMoneyInfo"));

		Run ("click Armor4");	// levels 2-4, level 1 owned
		// Levels 2 to 4 cost 87 + 102 + 122 = 311, and 4925 - 311 = 4614.
		Assert.Equal ("4925\n311\n4614", Text ("UpgradeMoneyInfo"));
		Assert.False (Upgrade ("Armor1").Selected);

		Run ("click Armor3");	// drops 3 and 4
		// A second click on level 3 of the same selection drops levels 3 and 4, leaving level 2 at
		// 87, so 4925 - 87 = 4838.
		Assert.Equal ("4925\n87\n4838", Text ("UpgradeMoneyInfo"));
		Assert.True (Upgrade ("Armor2").Selected);
		Assert.False (Upgrade ("Armor3").Selected || Upgrade ("Armor4").Selected);
	}

	[Fact]
	public void SelectionStopsAtTheLevelTheMoneyDoesNotCover ()
	{
		Account account = SignIn ();
		ServerUser (account).Money = 300;
		Run ("click GarageButton", "wait 0.5", "click UpgradeButton");

		Run ("click Armor5");	// 75 + 87 + 102 = 264 leaves 36; level 4 (122) is not covered
		Assert.Equal ("300\n264\n36", Text ("UpgradeMoneyInfo"));
		Assert.True (Upgrade ("Armor3").Selected);
		Assert.False (Upgrade ("Armor4").Selected || Upgrade ("Armor5").Selected);
	}

	// ---- the run-by-run BuyUpgrade calls

	[Fact]
	public void ConfirmBuysEachRowsRunFromItsFirstUnownedLevelAtThatRunsCost ()
	{
		Account account = SignIn ();
		Run ("click GarageButton", "wait 0.5", "click UpgradeButton", "click Armor1", "click ConfirmUpgradesButton");

		// armor 2-3 (87 + 102), reload 1-2 (75 + 87), mobility 1-5 (533): the server takes a run only
		// at the price list's sum from the owned level up
		Run ("click Armor3", "click ReloadSpeed2", "click Mobility5", "click ConfirmUpgradesButton");
		// Tank id 1 is the MKVI record on the server. Per these asserts, the ReloadSpeed row is
		// stored under the key "fire".
		GameServer.OwnedTank mkvi = ServerUser (account).Tanks.Single (t => t.Id == 1);
		Assert.Equal (3, mkvi.Level ("armor"));
		Assert.Equal (2, mkvi.Level ("fire"));
		Assert.Equal (5, mkvi.Level ("mobility"));
		Assert.Equal (0, mkvi.Level ("speed"));
		// The total spent is 75 for the first Armor1, 189 for armor 2 to 3, 162 for reload 1 to 2
		// and 533 for mobility 1 to 5.
		Assert.Equal (5000 - 75 - 189 - 162 - 533, ServerUser (account).Money);
	}

	// ---- unlocking at 15

	[Fact]
	public void FourteenUpgradesLeaveTheNextTankLockedTheFifteenthMakesItBuyable ()
	{
		SignIn ();
		Run ("click GarageButton", "wait 0.5", "click UpgradeButton", "click Armor3", "click Speed3", "click FireDamage3",
			"click ReloadSpeed3", "click Mobility2", "click ConfirmUpgradesButton");
		// Three levels in four rows plus two in mobility make 14 of the 15 needed.
		Assert.Equal ("Next Tank\n14 / 15", Text ("UpgradeInformation"));
		Run ("press Escape");
		Assert.Contains ("LT vz 34:locked", IconOrder ());

		Run ("click UpgradeButton", "click Mobility3", "click ConfirmUpgradesButton");
		Assert.Equal ("Unlocked\nLight Tank\n2", Text ("UpgradeInformation"));
		Run ("press Escape");
		Assert.Equal ("LT vz 34:buy", IconOrder ()[2]);
	}

	[Fact]
	public void TheLockerBuysThroughTheAccountOnlyOnceTheRequiredTankHasFifteenUpgrades ()
	{
		Account account = SignIn ();
		// Buying in the locker before the required tank has fifteen upgrades takes no money and
		// adds no tank 7.
		Run ("click GarageButton", "wait 0.5", "click LockerButton", "click T2_Medium_Tank", "click BuyButton_Locker");
		Assert.Equal (5000, ServerUser (account).Money);
		Assert.DoesNotContain (ServerUser (account).Tanks, t => t.Id == 7);

		Run ("press Escape", "click M15_42", "click UpgradeButton");
		Run (levelsOneToThree);
		Run ("click ConfirmUpgradesButton", "press Escape", "click LockerButton", "click T2_Medium_Tank");
		// Once the fifteen upgrades are confirmed, the locker shows the price of 1500.
		Assert.Equal ("1500", Text ("T2_Medium_Tank_Buy"));
		Run ("click BuyButton_Locker");
		Assert.Equal (5000 - 1935 - 1500, ServerUser (account).Money);
		Assert.Contains (ServerUser (account).Tanks, t => t.Id == 7);
		Assert.Equal ("1565", Text ("CashLabel"));
		Assert.NotNull (GameObject.Find ("UpgradeButton_Locker"));

		// the garage shows it owned and playable, with one icon
		Run ("press Escape", "wait 0.5");
		Assert.Contains ("Panzer III:owned", IconOrder ());
		Assert.Single ((TankInfo[])UnityEngine.Object.FindObjectsOfType (typeof(TankInfo)), t => t.name == "Panzer III");
		Run ("click Panzer III", "click PlayButton");
		Assert.NotNull (GameObject.Find ("StartMatchButton"));

		// after a reload it stays owned; a tank for sale that the money cannot pay stays locked
		GameServer.OwnedTank mkvi = ServerUser (account).Tanks.Single (t => t.Id == 1);
		// The levels and the money are written straight into the server record. Loading MainMenu
		// afterwards makes the client read them fresh.
		mkvi.Levels["armor"] = mkvi.Levels["speed"] = mkvi.Levels["damage"] = 5;
		ServerUser (account).Money = 300;
		Run ("load MainMenu", "wait 0.5", "click GarageButton", "wait 0.5", "click LockerButton", "click T2_Light_Tank");
		LockingManager lm = Find<LockingManager> ();
		// The earlier purchase survives the reload. The light tank is for sale, but 300 cannot pay
		// for it, so after the buy click it is still locked and the money is unchanged.
		Assert.False (lm.lockInfos["T2_Medium_Tank"].locked);
		Assert.True (lm.lockInfos["T2_Light_Tank"].buy);
		Run ("click BuyButton_Locker");
		Assert.True (lm.lockInfos["T2_Light_Tank"].locked);
		Assert.Equal (300, ServerUser (account).Money);
	}

	// ---- the match's rules

	[Fact]
	public void ATeamBattleWaitsForTwoPlayersUntilKeypad0LowersItToOne ()
	{
		SignIn ();
		Run ("click GarageButton", "wait 0.5", "click PlayButton", "click Mode_TeamBattle", "click Map_TB_HillSide02",
			"click StartMatchButton", "wait 1", "click StartGameButton", "wait 4");
		Assert.True (Find<Game> ().teamBattle);
		Assert.Null (OwnTank ());

		Run ("press Keypad0", "wait 3");
		Assert.NotNull (OwnTank ());
		Assert.True (OwnTank ().red);

		// alone, red wins each round; the own tank spawns again each round, and after five the
		// match leaves the room for the menu
		Game game = Find<Game> ();
		for (int round = 1; round <= 5; round++) {
			Assert.NotNull (OwnTank ());
			// Each round gets up to 30 seconds of waiting for Game.win before its text is checked.
			for (int s = 0; s < 30 && !game.win; s++)
				Run ("wait 1");
			Assert.Equal ("[b22222]Red[-] Team Wins", game.winText.text);
			Run ("wait 8");
		}
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Null (PhotonNetwork.room);
		Assert.Empty (errors);
	}

	/// A player on blue whose every spawn is claimed waits, the blue spawns kept on blue's list,
	/// and spawns on blue once the claims run out.
	[Fact]
	public void ABluePlayerWaitsWhileEveryBlueSpawnIsClaimedThenSpawnsBlue ()
	{
		SignIn ();
		Run ("click GarageButton", "wait 0.5", "click PlayButton", "click Mode_TeamBattle", "click Map_TB_HillSide02",
			"click StartMatchButton", "wait 1", "click StartGameButton", "wait 1");
		Game game = Find<Game> ();
		// The SetTeam RPC with false puts the lobby player on blue before the match starts. Every
		// blue spawn is then claimed by a foreign id with a one-second timer.
		Find<LobbyPlayer> ().photonView.RPC ("SetTeam", PhotonTargets.All, false);
		List<Spawn> blue = game.blueSpawns.ToList ();
		foreach (Spawn s in blue) {
			s.spawnerId = 99;
			s.SpawnResetTimer = 1f;
		}
		Run ("press Keypad0", "wait 0.1");
		Assert.Null (OwnTank ());
		Assert.Equal (blue.Count, game.blueSpawns.Count);
		// Each spawn must still be on the list of its own team, whether it is claimed or not.
		Assert.All (game.blueSpawns.Concat (game.redSpawns), s => Assert.Contains (s, s.red ? game.redSpawns : game.blueSpawns));

		Run ("wait 3");
		Assert.False (OwnTank ().red);
		Assert.Empty (errors);
	}

	[Fact]
	public void AFatalHitCountsTheDeathOnTheLobbyPlayerAndReportsTheKillToTheServer ()
	{
		Account account = SignIn ();
		StartMatch ("DeathMatch");
		Player tank = OwnTank ();
		LobbyPlayer own = Find<LobbyPlayer> ();
		int kills = Example.server.Store.Kills.Count;

		// what a remote tank's shell sends (Ball): a body hit with the shooter's name and tank
		tank.photonView.RPC ("OnHit", PhotonTargets.All, 10f, tank.photonView.viewID, 2, "rival", "Tiger I");
		// 28 armor minus a 10 hit leaves 18, and no death is counted yet.
		Assert.Equal (18f, tank.life);
		Assert.Equal (0, own.GetDeaths ());

		// A 30 hit exceeds the remaining 18, so the death is counted and reported to the server.
		tank.photonView.RPC ("OnHit", PhotonTargets.All, 30f, tank.photonView.viewID, 2, "rival", "Tiger I");
		Assert.Equal (1, own.GetDeaths ());
		Assert.Equal (0, own.GetKills ());
		GameServer.KillRecord record = Example.server.Store.Kills[kills];
		// The record names the killer, the killer's tank, the victim and the room. The room name
		// is built as map, mode and user name.
		Assert.Equal (new[] { "rival", "Tiger I", account.userName, "TB_HillSide02 DeathMatch " + account.userName },
			new[] { record.Killer, record.KillerTank, record.Victim, record.Room });
		Assert.Equal (1, ServerUser (account).Deaths);
	}

	// ---- chat routing by team

	[Fact]
	public void TeamLinesShowOnlyToTheSendersTeamGlobalLinesToAllInTheSendersColour ()
	{
		SignIn ();
		StartMatch ("TeamBattle");
		ChatSender sender = Find<ChatSender> ();
		Assert.Equal (1, sender.team);	// red

		// A blue team line that is not global is not shown to a red sender, so the label stays
		// empty.
		sender.photonView.RPC ("SendChatMessage", PhotonTargets.All, "blue1", 0, "secret", false);
		Assert.Equal ("", sender.chatLabel.text);

		sender.photonView.RPC ("SendChatMessage", PhotonTargets.All, "red2", 1, "mine", false);
		// A global line from blue reaches red in blue's colour, and the red tag inside the message
		// text is not shown.
		sender.photonView.RPC ("SendChatMessage", PhotonTargets.All, "blue1", 0, "[FF0000]hello[-]", true);
		Assert.Equal ("[FF0000]red2 : [-][FFFFFF]mine[-]\n[0000FF]blue1 : [-][FFFFFF]hello[-]\n", sender.chatLabel.text);
	}

	[Fact]
	public void InADeathMatchEveryLineGoesGlobalInGreen ()
	{
		SignIn ();
		StartMatch ("DeathMatch");
		ChatSender sender = Find<ChatSender> ();
		// In a death match the team is -1, so even after the team switch is clicked the line goes
		// out global in green.
		Assert.Equal (-1, sender.team);

		Run ("click ChatTeam", "wait 1", "type ChatInput gg");
		Assert.Equal ("[00FF00]" + PhotonNetwork.playerName + " : [-][FFFFFF]gg[-]\n", sender.chatLabel.text);
	}

	[Fact]
	public void InSinglePlayerTheChatHidesItself ()
	{
		// A null user starts the example offline. With no Photon room, the chat system is not
		// found in the match scene.
		Example.Start (null);
		Run ("click GarageButton", "wait 0.5", "click PlayButton", "click Mode_DeathMatch", "click Map_TB_HillSide02",
			"click StartMatchButton", "wait 1");
		Assert.Equal ("TB_HillSide02", Application.loadedLevelName);
		Assert.Null (GameObject.Find ("ChatSystem"));
		Assert.Null (Find<ChatSender> ());
	}

	// ---- the garage after the locker and the upgrades

	[Fact]
	public void TheGarageIconCountsAConfirmedUpgrade ()
	{
		SignIn ();
		Run ("click GarageButton", "wait 0.5", "click UpgradeButton", "click Speed2", "click ConfirmUpgradesButton", "press Escape");
		// The icon counts confirmed levels: clicking Speed2 confirmed levels 1 and 2, out of 25
		// upgrades in all.
		Assert.Equal ("2 / 25", Find<GarageManager> ().TankInfos.Single (t => t.name == "MKVI").upgradeLabel.text);
	}

	[Fact]
	public void TheMobilityAfterConfirmingIsTheUpgradeScreensPreview ()
	{
		SignIn ();
		Run ("click GarageButton", "wait 0.5", "click UpgradeButton", "click Mobility5");
		Assert.Equal ("11.86 / 20.68", Text ("UpgradeStatsMobility"));	// 78 / 10 * 2 * 0.6 + 5 levels of 0.5
		Run ("click ConfirmUpgradesButton", "press Escape");
		// The garage stats label shows the same value as the preview, with two leading spaces.
		Assert.Equal ("  11.86 / 20.68", Text ("StatsMobility"));
	}
}
