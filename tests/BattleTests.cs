using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// Single-player battles (team battle against bots, death match) on TB_HillSide02, through the
/// example's scenes and the game's own scripts, and the rules they rest on.
public class BattleTests
{
	static Game game { get { return (Game)UnityEngine.Object.FindObjectOfType (typeof(Game)); } }

	static void Cmd (string line)
	{
		Assert.True (Example.Command (line));
	}

	/// From the start: main menu, garage, play, the level select's mode button, start.
	static Game StartFromMenu (string mode)
	{
		Example.Start (null);
		Cmd ("click GarageButton");
		Cmd ("wait 1");
		Cmd ("click PlayButton");
		Cmd ("wait 1");
		Cmd ("click Mode_" + mode);
		Cmd ("click StartMatchButton");
		Assert.Equal (MapScene.HillSide, Application.loadedLevelName);
		return game;
	}

	/// The Account's mode and a plain load, for the rule tests.
	static Game Load (string mode)
	{
		Example.Start (null);
		((Account)UnityEngine.Object.FindObjectOfType (typeof(Account))).gameMode = mode;
		Cmd ("load " + MapScene.HillSide);
		return game;
	}

	/// The round clock has no public length: the four minutes are run forward by setting Game's own
	/// round time, and the next frame ends the round as the clock's running out does.
	static void RunClockOut (Game g)
	{
		typeof(Game).GetField ("timeSinceRoundStart", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (g, 4 * 60.0);
		Host.Frame ();
	}

	static string Label (string path)
	{
		string line = Example.Labels ().FirstOrDefault (l => l.StartsWith (path + ": "));
		return line == null ? null : line.Substring (path.Length + 2);
	}

	static List<Shared> Tanks (Game g)
	{
		return g.players.Where (p => p != null).ToList ();
	}

	// ------------------------------------------------------------------ the jobs

	[Fact]
	public void TeamBattleAgainstBotsPlaysFiveRoundsWithKillsAndGoesBackToTheGarage ()
	{
		Game g = StartFromMenu ("TeamBattle");
		Assert.True (g.teamBattle);
		Assert.Equal (12, g.botDummys.Count);
		Assert.Equal (6, g.botDummys.Count (b => b.red));
		BotDummy human = g.botDummys.Single (b => b.isPlayer);
		Assert.Equal ("Player", human.name);
		Assert.Equal (0, human.singlePlayerId);
		Assert.Equal (11, g.botDummys.Where (b => !b.isPlayer).Select (b => b.name).Distinct ().Count ());
		Assert.Contains ("Spawning in", Label ("HUD/Center/SpawnTimeCounter"));
		Assert.Empty (Tanks (g));

		Cmd ("wait 2.5");
		List<Shared> tanks = Tanks (g);
		Assert.Equal (12, tanks.Count);
		Assert.Equal (11, tanks.Count (t => t is Bot));
		Shared player = tanks.Single (t => !(t is Bot));
		Assert.Equal (human.red, player.red);
		Assert.Equal (player.red, player.position.z < 100f);	// red spawns at low z, blue at high z
		Assert.StartsWith ("3:5", Label ("HUD/Top/GameEndTimer"));

		for (int s = 0; s < 40 && g.botDummys.Sum (b => b.GetKills ()) == 0; s++)
			Cmd ("wait 1");
		int kills = g.botDummys.Sum (b => b.GetKills ());
		Assert.True (kills > 0);
		Assert.Equal (kills, g.botDummys.Sum (b => b.GetDeaths ()));
		Assert.Equal (kills, g.RedWinCount + g.BlueWinCount);
		KillText line = (KillText)UnityEngine.Object.FindObjectOfType (typeof(KillText));
		Assert.NotNull (line);
		string feed = string.Join (" ", line.GetComponentsInChildren<UILabel> ().Select (l => l.text));
		Assert.Contains ("destroyed", feed);
		Assert.Matches (@"\[(b22222|4682b4)\]", feed);

		int[][] counts = { new[] { 3, 1 }, new[] { 1, 3 }, new[] { 2, 2 } };	// red wins, blue wins, a draw
		for (int round = 1; round <= 5; round++) {
			if (round > 1) {
				// everybody spawns again (one killed at the round's end waits out its timer)
				for (int s = 0; s < 10 && Tanks (g).Count < 12; s++)
					Cmd ("wait 1");
				Assert.Equal (12, Tanks (g).Count);
			}
			if (round <= counts.Length) {
				g.RedWinCount = counts[round - 1][0];
				g.BlueWinCount = counts[round - 1][1];
			}
			int red = g.RedWinCount, blue = g.BlueWinCount;
			RunClockOut (g);
			Assert.True (g.win);
			Assert.Equal (red > blue ? "[b22222]Red[-] Team Wins" : blue > red ? "[4682b4]Blue[-] Team Wins" : "Draw", g.winText.text);
			Cmd ("wait 5.5");
		}
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Cmd ("click ContinueButton_Rewards");
		Assert.NotNull (GameObject.Find ("GarageTitle"));
	}

	[Fact]
	public void DeathMatchNamesTheTopTankAtTimeOutAndGoesBackToSceneZero ()
	{
		Game g = StartFromMenu ("DeathMatch");
		Assert.True (g.deathMatch);
		Assert.Equal (12, g.botDummys.Count);
		Assert.True (g.botDummys.All (b => b.red));

		Cmd ("wait 30");
		Assert.True (g.botDummys.Sum (b => b.GetKills ()) > 0);
		int most = g.botDummys.Max (b => b.GetKills ());
		RunClockOut (g);
		Assert.True (g.win);
		BotDummy winner = g.botDummys.Single (b => g.winText.text == "[F5CD49]" + b.name + "[-] Wins");
		Assert.Equal (most, winner.GetKills ());

		Cmd ("wait 5.5");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.NotNull (GameObject.Find ("RewardsTitle"));
	}

	// ------------------------------------------------------------------ the rules

	/// Ball: a track with armour left takes two thirds (and the tank a third), a bare track passes
	/// the whole, the turret takes one and a half times, the body the whole; a teammate's shell
	/// does nothing in team battle.
	[Fact]
	public void ShellsDamageByPart ()
	{
		Game g = Load ("TeamBattle");
		Cmd ("wait 2.5");
		Shared shooter = Tanks (g).First (t => t.red);
		Bot target = (Bot)Tanks (g).First (t => !t.red && t is Bot);
		Bot mate = (Bot)Tanks (g).First (t => t.red && t is Bot && t != shooter);
		const float damage = 30f;

		Func<Shared, string, Vector3, float> fire = (Shared at, string part, Vector3 from) => {
			Collider c = at.GetComponentsInChildren<Collider> ().First (x => x.name == part);
			Vector3 aim = c.transform.position;
			Vector3 start = aim + from * 4f;
			Ball ball = (Ball)UnityEngine.Object.Instantiate (g.bulletObject, start, Quaternion.LookRotation (-from));
			ball.shooter = shooter;
			ball.oldPos = start;
			ball.SetSpeed (300f);
			ball.SetRange (1000f);
			ball.SetDamage (damage);
			at.life = 1000f;
			Host.Frame ();
			return 1000f - at.life;
		};

		target.leftTrackArmor = 50f;
		Assert.Equal (damage / 3f, fire (target, "Lefttrack", -target.transform.right), 3);
		Assert.Equal (50f - damage * 2f / 3f, target.leftTrackArmor, 3);
		target.rightTrackArmor = 0f;
		Assert.Equal (damage, fire (target, "Righttrack", target.transform.right), 3);
		Assert.Equal (damage * 1.5f, fire (target, "turret", Vector3.up), 3);
		Assert.Equal (damage, fire (target, "body", target.transform.forward), 3);
		Assert.Equal (0f, fire (mate, "body", mate.transform.forward), 3);
	}

	/// DMWin names the most kills, then among equal kills the fewest deaths, then the latest kill
	/// (the smallest clock left at the kill).
	[Fact]
	public void DeathMatchWinnerHasMostKillsThenFewestDeathsThenLatestKill ()
	{
		Game g = Load ("DeathMatch");
		Cmd ("wait 2.5");
		BotDummy[] d = g.botDummys.Where (b => !b.isPlayer).Take (4).ToArray ();
		Action<BotDummy, int, int, double> set = (b, kills, deaths, at) => {
			for (int k = 0; k < kills; k++)
				b.AddKill ();
			for (int k = 0; k < deaths; k++)
				b.AddDeath ();
			b.SetLastKillTime (at);
		};
		set (d[0], 4, 3, 100);	// most kills, but most deaths
		set (d[1], 4, 1, 200);	// fewest deaths, earlier last kill
		set (d[2], 4, 1, 50);	// fewest deaths, latest last kill: the winner
		set (d[3], 3, 0, 10);
		RunClockOut (g);
		Assert.Equal ("[F5CD49]" + d[2].name + "[-] Wins", g.winText.text);
	}

	/// Death match: a used spawn cools 15 s among the cooling spawns; a tank waiting with no free
	/// spawn has the first cooling spawn reserved and its timer raised to that spawn's cooldown,
	/// and gets that spawn once it has cooled. Team battle: a given spawn is claimed and cools 2 s,
	/// then its claim is cleared.
	[Fact]
	public void SpawnsAreReservedAndCoolDown ()
	{
		// every red spawn still claimed when the next round starts: red waits with its spawns kept,
		// blue spawns; red follows once the claims run out
		Game g = Load ("TeamBattle");
		Cmd ("wait 2.5");
		g.Win (2);
		List<Spawn> red = g.redSpawns.ToList ();
		foreach (Spawn s in red) {
			s.spawnerId = 99;
			s.SpawnResetTimer = 6f;
		}
		Cmd ("wait 5.2");
		Assert.Equal (red.Count, g.redSpawns.Count);
		Assert.Subset (new HashSet<Spawn> (red), new HashSet<Spawn> (g.redSpawns));
		Assert.All (g.botDummys, b => Assert.Equal (b.red, b.spawnPoint == Vector3.zero));
		Cmd ("wait 1.5");
		Assert.All (g.botDummys, b => Assert.NotEqual (Vector3.zero, b.spawnPoint));

		g = Load ("TeamBattle");
		Host.Frame ();
		List<Spawn> claimed = g.redSpawns.Concat (g.blueSpawns).Where (s => s.spawnerId != -1).ToList ();
		Assert.Equal (12, claimed.Count);
		Assert.All (claimed, s => Assert.InRange (s.SpawnResetTimer, 1.8f, 2f));
		Cmd ("wait 2.5");
		Assert.All (claimed, s => Assert.Equal (-1, s.spawnerId));

		g = Load ("DeathMatch");
		Cmd ("wait 2.5");
		Assert.Equal (12, Tanks (g).Count);
		Assert.Empty (g.redSpawns);
		Assert.Equal (12, g.blueSpawns.Count);
		Assert.All (g.blueSpawns, s => Assert.InRange (s.SpawnResetTimer, 12f, 15f));

		// offline the reservation is made while the human watches: kill the human's tank
		Shared human = Tanks (g).Single (t => !(t is Bot));
		BotDummy dummy = g.botDummys.Single (b => b.isPlayer);
		human.life = 0;
		Cmd ("wait 2.2");
		Spawn reserved = g.blueSpawns.Single (s => s.spawnerId == dummy.singlePlayerId);
		Assert.True (dummy.spawnTimer >= reserved.SpawnResetTimer - 0.1f);

		Cmd ("wait " + (reserved.SpawnResetTimer + 0.2f).ToString (System.Globalization.CultureInfo.InvariantCulture));
		Assert.Equal (reserved.transform.position, dummy.spawnPoint);
		Assert.Contains (reserved, g.blueSpawns);
		Assert.InRange (reserved.SpawnResetTimer, 14f, 15f);
	}

	/// A base counts down only while enemies stand in it with no defender, the HUD says "Base
	/// captured in N seconds", and when a team holds both bases it wins at once.
	[Fact]
	public void CaptureCountsDownWhileEnemiesAloneHoldABaseAndBothBasesWin ()
	{
		Game g = Load ("TeamBattle");
		Cmd ("wait 2.5");
		Shared player = Tanks (g).Single (t => !(t is Bot));
		player.life = 100000f;
		CapturePoint enemyBase = g.CapturePoints.Single (c => c.red != player.red);
		Shared defender = Tanks (g).First (t => t.red == enemyBase.red);
		player.transform.position = enemyBase.position + Vector3.up * 3f;
		player.rigidbody.velocity = Vector3.zero;
		Cmd ("wait 1.5");
		Assert.True (enemyBase.enemiesInArea);
		Assert.InRange (enemyBase.health, 38f, 39.9f);
		string label = player.red ? "HUD/Center/BlueCapturePoint" : "HUD/Center/RedCapturePoint";
		Assert.Matches (@"^Base captured in \[[0-9a-f]{6}\]3[89]\[-\] seconds$", Label (label));

		float held = 0f;
		for (int i = 0; i < 20; i++) {
			defender.transform.position = enemyBase.position + Vector3.right * 5f + Vector3.up * 3f;
			defender.rigidbody.velocity = Vector3.zero;
			Host.Frame ();
			if (i == 2)
				held = enemyBase.health;
		}
		Assert.True (enemyBase.alliesInArea);
		Assert.Equal (held, enemyBase.health);

		defender.transform.position = new Vector3 (20f, defender.position.y, 200f);
		enemyBase.health = 1f;
		Cmd ("wait 8");
		Assert.Equal (player.red, enemyBase.red);
		Assert.True (g.win);
		Assert.Equal (player.red ? "[b22222]Red[-] Team Wins" : "[4682b4]Blue[-] Team Wins", g.winText.text);
	}

	/// Bot's A* over the node graph: the cheaper of two ways to the end, measured node to node on
	/// the ground, the route listed from the end back to the start; no route to a node nothing joins.
	[Fact]
	public void BotFindsTheCheaperPathOverTheNodes ()
	{
		Game g = Load ("TeamBattle");
		Cmd ("wait 2.5");
		Bot bot = (Bot)Tanks (g).First (t => t is Bot);
		Vector3 o = bot.position;
		Func<string, float, float, Node> node = (name, dx, dz) => {
			GameObject go = new GameObject (name);
			go.transform.position = o + new Vector3 (dx, 0f, dz);
			return go.AddComponent<Node> ();
		};
		MethodInfo findPath = typeof(Bot).GetMethod ("FindPath", BindingFlags.NonPublic | BindingFlags.Instance);
		Func<Node, Node, Node, Node, Node[]> twoWays = (start, near, far, end) => {
			foreach (Node n in new[] { near, far }) {
				start.connectedNodes.Add (n);
				n.connectedNodes.Add (start);
				n.connectedNodes.Add (end);
				end.connectedNodes.Add (n);
			}
			object[] found = { start, end, null };
			Assert.True ((bool)findPath.Invoke (bot, found));
			Assert.Equal (new[] { end.position, near.position, start.position }, (List<Vector3>)found[2]);
			return new[] { start, near, far, end };
		};
		Node s = node ("S", 0f, 0f);
		foreach (Node n in twoWays (s, node ("Near", 20f, 0f), node ("Far", 60f, 0f), node ("E", 40f, 0f)))
			n.Reset ();
		// the short way leaves the bot's line; the long one runs along z, straight away from it
		foreach (Node n in twoWays (node ("S2", 0f, 0f), node ("Near2", 10f, 20f), node ("Far2", 0f, 60f), node ("E2", 0f, 40f)))
			n.Reset ();
		object[] args = { s, node ("Lone", 10f, 0f), null };
		Assert.False ((bool)findPath.Invoke (bot, args));
		Assert.Null (args[2]);
	}

	/// A bot keeps its enemy in sight while the line between them is clear, and loses it once a
	/// wall stands between them.
	[Fact]
	public void ABotLosesSightOfItsEnemyBehindAWall ()
	{
		Game g = Load ("TeamBattle");
		Cmd ("wait 2.5");
		Bot bot = (Bot)Tanks (g).First (t => t is Bot);
		Shared enemy = Tanks (g).First (t => t.red != bot.red);
		enemy.enabled = false;
		enemy.rigidbody.isKinematic = true;
		enemy.transform.position = bot.position + new Vector3 (20f, 0f, 0f);
		FieldInfo onSight = typeof(Bot).GetField ("enemyOnSight", BindingFlags.NonPublic | BindingFlags.Instance);
		FieldInfo los = typeof(Bot).GetField ("losTimer", BindingFlags.NonPublic | BindingFlags.Instance);
		bot.enemy = enemy;
		typeof(Bot).GetField ("targetPos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (bot, enemy.position);
		onSight.SetValue (bot, true);
		los.SetValue (bot, 10f);
		Host.Frame ();
		Assert.True ((bool)onSight.GetValue (bot));

		GameObject wall = new GameObject ("Wall");
		wall.transform.position = (bot.position + enemy.position) / 2f;
		wall.AddComponent<BoxCollider> ().size = new Vector3 (1f, 20f, 20f);
		los.SetValue (bot, 10f);
		Host.Frame ();
		Assert.False ((bool)onSight.GetValue (bot));
	}
}
