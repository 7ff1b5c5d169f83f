/*
 * Each test here drives a TeamBattle match only through command strings sent to Example.Command,
 * then checks the outcome on live objects, on HUD labels and, through reflection, on private
 * fields. StartMatch must run first, because the helpers read the player, HUD and game through the
 * static Bs._Player, Bs._Hud and Bs._Game references that the match fills in. Hold and HoldAround
 * pin a bot at a point measured from the player's camera. That makes radar markers, spotting and
 * hit indicators land on exact, predictable coordinates.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// The single-player match controls: driving and shooting the player's tank
/// with desktop input, the pause menu's score rows, HUD layout editing, spectating, the radar, and
/// the terrain and effect scripts. Each match starts from the main menu as a player starts it:
/// garage, T-70, Play, the mode, Start.
public class MatchControlTests
{
	/// <summary>
	/// The half-second waits come between screen-changing clicks, and the final 3-second wait comes
	/// before the player is checked. The NotNull assertion fails the test early if the menu path
	/// did not produce a player.
	/// </summary>
	static Game StartMatch (string mode)
	{
		Example.Start (null);
		foreach (string line in new[] { "click GarageButton", "wait 0.5", "click T-70", "click PlayButton", "wait 0.5",
			"click Mode_" + mode, "click StartMatchButton", "wait 3" })
			Example.Command (line);
		Assert.NotNull (Bs._Player);
		return Bs._Game;
	}

	/// <summary>
	/// Unlike MenuTests.Run, this ignores the bool that Example.Command returns, so a command that
	/// finds no target does not fail the test by itself.
	/// </summary>
	static void Run (params string[] lines)
	{
		foreach (string line in lines)
			Example.Command (line);
	}

	/// <summary>
	/// It walks up from the runtime type because GetField with NonPublic does not return private
	/// fields declared on base classes. The most derived match wins, a missing name throws
	/// MissingMemberException, and a wrong T throws InvalidCastException on the cast.
	/// </summary>
	static T Field<T> (object o, string name)
	{
		for (System.Type t = o.GetType (); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
				return (T)f.GetValue (o);
		}
		throw new System.MissingMemberException (name);
	}

	/// <summary>
	/// FindObjectsOfType returns only active objects, so a shell counts only while it is still
	/// alive in the scene.
	/// </summary>
	static int PlayerShells ()
	{
		return Object.FindObjectsOfType (typeof(Ball)).Count (b => b.name == "PlayerBullet");
	}

	static string ActiveCamera (Player p)
	{
		// Single throws when no CamHolder child is active or when more than one is, so this also
		// asserts that exactly one view is on.
		return p.CamHolder.Cast<Transform> ().Single (t => t.gameObject.activeSelf).name;
	}

	static Shared Mate (Game game)
	{
		// First throws when the player's team has no other living tank.
		return game.players.First (s => s != Bs._Player && s.red == Bs._Player.red && s.alive);
	}

	/// Holds a bot still (its driving script off, its body kinematic) with its body centre at point.
	static void Hold (Shared bot, Vector3 point)
	{
		bot.enabled = false;
		bot.rigidbody.isKinematic = true;
		// The rotation is reset before the body offset is measured, so the offset is the same
		// whatever way the bot faced before.
		bot.transform.rotation = Quaternion.identity;
		Vector3 body = bot.GetComponentsInChildren<Transform> ().First (t => t.name == "body").position;
		// Only the difference between the body child and the target is applied to the root. For
		// example, with the body 0.8 m above the root and point.y at 10, the root ends at 9.2.
		bot.transform.position += point - body;
	}

	/// Where the radar shows a tank held at distance d in the camera's direction dir (0: ahead,
	/// 90: right): half the distance out from the player's mark, ahead up and right right.
	static void HoldAround (Shared bot, float dir, float d)
	{
		Player p = Bs._Player;
		// ZeroY flattens the camera's forward vector before normalising, so a camera tilted down
		// still places the bot at the full distance d on the ground plane.
		Vector3 forward = Bs.ZeroY (Field<Camera> (p, "camera").transform.forward).normalized;
		// The forward vector is rotated dir degrees about the vertical. With dir 90 and d 40, the
		// bot's body sits 40 m to the camera's right, 1.5 m above the player's pivot height.
		Hold (bot, p.transform.position + Quaternion.Euler (0f, dir, 0f) * forward * d + Vector3.up * 1.5f);
	}

	static void AssertAt (float x, float y, Transform marker)
	{
		// The precision of 1 decimal place lets the marker be off by up to about 0.05 on each
		// axis.
		Assert.Equal (x, marker.localPosition.x, 1);
		Assert.Equal (y, marker.localPosition.y, 1);
	}

	/// Raises the crosshair to the middle of the screen, so the cannon points level.
	static void AimLevel ()
	{
		Run ("mouse 0 3", "mouse 0 3", "mouse 0 3", "mouse 0 3", "mouse 0 1");
	}

	// ---- one test a job ----

	[Fact]
	public void WsDriveAdTurnTheMouseAimsMouse0FiresAndCCyclesCameras ()
	{
		StartMatch ("TeamBattle");
		Player p = Bs._Player;
		Assert.Equal ("T-70(Clone)", p.model.name);
		Vector3 start = p.transform.position;
		Run ("hold W", "wait 2", "release W");
		// Projecting the displacement onto the tank's forward axis checks the tank moved forwards
		// by more than 3 m in 2 s, not merely moved.
		Assert.True (Vector3.Dot (p.transform.position - start, p.transform.forward) > 3f);

		float yaw = p.transform.eulerAngles.y;
		Run ("hold A", "wait 0.5", "release A");
		// A negative DeltaAngle means the yaw dropped, so holding A for half a second turns the
		// hull left by more than 10 degrees.
		Assert.True (Mathf.DeltaAngle (yaw, p.transform.eulerAngles.y) < -10f);

		Transform turret = Field<Transform> (p, "turret");
		float turretYaw = turret.eulerAngles.y;
		// Six horizontal moves of 5 must turn the turret between 20 and 40 degrees. The
		// half-second wait gives it time to follow.
		for (int i = 0; i < 6; i++)
			Run ("mouse 5 0");
		Run ("wait 0.5");
		Assert.InRange (Mathf.DeltaAngle (turretYaw, turret.eulerAngles.y), 20f, 40f);

		// The 3-second wait lets the reload finish, so the single press must produce exactly one
		// PlayerBullet.
		Run ("wait 3", "press Mouse0");
		Assert.Equal (1, PlayerShells ());
		// The match starts on the third-person view, so one press of C must land on the
		// first-person view.
		Run ("press C");
		Assert.Equal ("fps", ActiveCamera (p));
	}

	[Fact]
	public void TabOpensAndClosesThePauseMenuWithNameKillsAndDeathsRows ()
	{
		Game game = StartMatch ("TeamBattle");
		Shared mate = Mate (game);
		// 1000 damage is applied to kill the teammate, so its row must show one death.
		mate.Damage (1000f);
		Run ("wait 0.2", "press Tab");
		Assert.NotNull (GameObject.Find ("IngameMenu"));
		string[] labels = Example.Labels ();
		// Each label is a slash-separated path, so item 3 of HUD/IngameMenu/Scores/<row>/Name: ...
		// is the row's own name, which is then used to find the same row's Deaths and Kills
		// labels.
		string row = labels.First (l => l.EndsWith ("/Name: " + mate.name)).Split ('/')[3];
		Assert.Contains ("HUD/IngameMenu/Scores/" + row + "/Deaths: 1", labels);
		Assert.Contains ("HUD/IngameMenu/Scores/" + row + "/Kills: 0", labels);
		Assert.Contains (labels, l => l.EndsWith ("/Name: Player"));
		// Twelve rows have a non-empty name. Rows whose label ends in ": " are left out of the
		// count.
		Assert.Equal (12, labels.Count (l => l.Contains ("/Name: ") && !l.EndsWith (": ")));
		Run ("press Tab");
		Assert.Null (GameObject.Find ("IngameMenu"));
	}

	[Fact]
	public void EditModeNAndMScaleTheButtonConfirmSavesItAndTheNextMatchPutsItThere ()
	{
		StartMatch ("TeamBattle");
		// Edit mode is reached from the pause menu. It hides the menu system and shows the confirm
		// button.
		Run ("press Tab", "click EditHUD");
		Hud hud = Bs._Hud;
		Assert.True (hud.GetEdit ());
		Assert.False (hud.GetMenuSystemActive ());
		Assert.True (GameObject.Find ("confirm") != null);
		// Whatever each key does alone, the three N presses and one M must together leave the
		// sniper button at a scale of 1.02.
		Run ("press N", "press N", "press N", "press M");
		// moved buttons are saved too, but not the pause button
		Transform radar = ((Radar)Object.FindObjectOfType (typeof(Radar))).transform;
		radar.localPosition = new Vector3 (900f, 500f, 0f);
		hud.cameraView.transform.parent.localPosition = new Vector3 (700f, 300f, 0f);
		hud.pauseButton.transform.parent.localPosition = new Vector3 (500f, 500f, 0f);
		Run ("click confirm");
		Assert.False (hud.GetEdit ());
		Transform sniper = hud.sniper.transform.parent;
		Assert.Equal (1.02f, sniper.localScale.x, 3);
		Vector3 saved = sniper.localPosition;

		// Loading another map builds a new HUD. NotSame proves the values below were read back
		// from the save, not kept on the old objects.
		Run ("load TB_HillSide02");
		hud = Bs._Hud;
		Transform next = hud.sniper.transform.parent;
		Assert.NotSame (sniper, next);
		Assert.Equal (1.02f, next.localScale.x, 3);
		Assert.Equal (1.02f, next.localScale.y, 3);
		Assert.Equal (saved, next.localPosition);
		Assert.Equal (new Vector3 (900f, 500f, 0f), ((Radar)Object.FindObjectOfType (typeof(Radar))).transform.localPosition);
		Assert.Equal (new Vector3 (700f, 300f, 0f), hud.cameraView.transform.parent.localPosition);
		// The pause button comes back at 40, 680, not at the 500, 500 it was moved to, so its
		// position is not part of the save.
		Assert.Equal (new Vector3 (40f, 680f, 0f), hud.pauseButton.transform.parent.localPosition);
	}

	[Fact]
	public void WhileDeadMouse0WatchesEachLivingTeammateThenTheOverview ()
	{
		Game game = StartMatch ("TeamBattle");
		Player p = Bs._Player;
		// The overview position is captured while the player is alive, so the last Mouse0 press
		// can be compared with it.
		Vector3 overview = game.mainCamera.transform.position;
		p.Damage (1000f);
		// After 2.5 s the dead player's reference reads as null and spectator mode is on.
		Run ("wait 2.5");
		Assert.True (Bs._Player == null);
		Assert.True (game.spectatorModeOn);

		// The main camera sits 11.25 m behind and 1.875 m above the watched bot's turret.
		int teammates = game.players.Count (s => s != null && s.alive && s.red == p.red);
		System.Collections.Generic.List<string> watched = new System.Collections.Generic.List<string> ();
		for (int i = 0; i < teammates; i++) {
			Run ("press Mouse0");
			Vector3 camera = game.mainCamera.transform.position;
			// The watched bot is found as the one whose Behind point lies within 1 m of the
			// camera. First throws if the camera is behind no bot.
			Bot bot = game.players.OfType<Bot> ().First (b => Vector3.Distance (camera, Behind (b)) < 1f);
			Assert.True (bot.red);
			watched.Add (bot.name);
		}
		// Distinct names prove that each press moved to a different teammate, with none repeated.
		Assert.Equal (teammates, watched.Distinct ().Count ());
		Run ("press Mouse0");
		Assert.Equal (overview, game.mainCamera.transform.position);
	}

	static Vector3 Behind (Bot bot)
	{
		Transform turret = Field<Transform> (bot, "turret");
		// turret.forward is not flattened, so a tilted turret also moves the expected point up or
		// down.
		return turret.position - turret.forward * 11.25f + Vector3.up * 1.875f;
	}

	[Fact]
	public void RadarMarksEachTankAroundThePlayerInTeamColoursAndFadesTheDead ()
	{
		Game game = StartMatch ("TeamBattle");
		Radar radar = (Radar)Object.FindObjectOfType (typeof(Radar));
		Run ("wait 2.5");
		Transform points = radar.transform.GetChild (0);
		// One marker child per tank in the match, twelve in all.
		Assert.Equal (12, points.childCount);
		// a tank that leaves the list loses its marker once another joins
		Shared gone = game.players.Last (s => s != Bs._Player);
		string goneName = gone.name;
		// The tank is removed, then re-added under a new name in a later frame. The marker keyed
		// by the old name must then be gone and one for the new name present.
		game.players.Remove (gone);
		Run ("wait 0.1");
		gone.name = "Newcomer";
		game.players.Add (gone);
		Run ("wait 0.1");
		Assert.Throws<System.Collections.Generic.KeyNotFoundException> (() => RadarMarker (radar, goneName));
		Assert.NotNull (RadarMarker (radar, "Newcomer"));
		Shared mate = Mate (game);
		// 40 m to the right must show at 20, 0, and 60 m ahead at 0, 30.
		HoldAround (mate, 90f, 40f);
		Run ("wait 0.1");
		Radarpoint marker = RadarMarker (radar, mate.name);
		Assert.Equal ("RadarRedFriend", marker.GetComponent<UISlicedSprite> ().spriteName);
		AssertAt (20f, 0f, marker.transform);
		HoldAround (mate, 0f, 60f);
		Run ("wait 0.1");
		AssertAt (0f, 30f, marker.transform);
		// Hold turned the bot's script off, and it is turned back on before the kill.
		mate.enabled = true;
		mate.Damage (1000f);
		Run ("wait 1");
		UISlicedSprite sprite = marker.GetComponent<UISlicedSprite> ();
		Assert.Equal ("RadarDeath", sprite.spriteName);
		// After 1 s the death sprite is only partly transparent, so it is still fading. By 4 s the
		// marker object has been destroyed, which Unity's overloaded == reports as null.
		Assert.InRange (sprite.color.a, 0.01f, 0.99f);
		Run ("wait 3");
		Assert.True (marker == null);
	}

	[Fact]
	public void DigCraterDigsAndPaintsEffectsAndPopUpsRemoveThemselvesTracksStep ()
	{
		StartMatch ("TeamBattle");
		LevelEditor editor = (LevelEditor)Object.FindObjectOfType (typeof(LevelEditor));
		TerrainData td = editor.terrain.terrainData;
		// a shell fired into the ground digs a crater where it lands and paints layer 4 there
		for (int i = 0; i < 10; i++)
			Run ("mouse 0 -5");
		Run ("wait 3", "press Mouse0");
		Ball shell = Object.FindObjectsOfType (typeof(Ball)).Cast<Ball> ().First (b => b.name == "PlayerBullet");
		int n = td.heightmapWidth;
		float[,] before = td.GetHeights (0, 0, n, n);
		// Frames are stepped until the shell is destroyed, up to 30 of them.
		for (int i = 0; i < 30 && shell != null; i++)
			Host.Frame ();
		float[,] after = td.GetHeights (0, 0, n, n);
		// Sorting cells by height change, smallest first, picks the deepest drop. Cell c maps to
		// row z = c / n and column x = c % n, matching the [z, x] order of GetHeights.
		int dug = Enumerable.Range (0, n * n).OrderBy (c => after[c / n, c % n] - before[c / n, c % n]).First ();
		int x = dug % n, z = dug / n;
		// Heightmap values are normalised, so scaling the drop by MapScene.Height turns it into
		// metres, which must exceed 1.
		Assert.True ((before[z, x] - after[z, x]) * MapScene.Height > 1f);
		// The alphamap comes back as [z, x, layer] and is flattened row by row. With five layers
		// per cell, index % 5 == 4 picks layer 4 in each of the 3 by 3 cells around the crater.
		Assert.InRange (td.GetAlphamaps (x - 1, z - 1, 3, 3).Cast<float> ().Where ((a, i) => i % 5 == 4).Max (), 0.3f, 0.6f);
		Assert.Equal (0f, td.GetAlphamaps (0, 0, 1, 1)[0, 0, 4]);

		GameObject popup = (GameObject)Object.Instantiate (Resources.Load ("ErrorPopup"));
		GameObject flash = (GameObject)Object.Instantiate (Resources.Load ("MuzzleFlash"));
		// The muzzle flash must survive 1.4 s and be gone by 1.6 s. The popup must survive 3.9 s
		// and be gone by 4.1 s.
		Run ("wait 1.4");
		Assert.True (flash != null);
		Run ("wait 0.2");
		Assert.True (flash == null);
		Run ("wait 2.3");
		Assert.True (popup != null);
		Run ("wait 0.2");
		Assert.True (popup == null);

		MoveTrack track = Bs._Player.model.GetComponentsInChildren<MoveTrack> ().First (t => t.name == "Lefttrack");
		Renderer trackRenderer = track.GetComponent<Renderer> ();
		Run ("hold W", "wait 0.5");
		// A GearStatus of 1 while W is held. Then, over ten samples 0.1 s apart, the track texture
		// must change at least five times.
		Assert.Equal (1, track.GearStatus);
		Texture shown = trackRenderer.material.mainTexture;
		int steps = 0;
		for (int i = 0; i < 10; i++) {
			Run ("wait 0.1");
			if (trackRenderer.material.mainTexture != shown)
				steps++;
			shown = trackRenderer.material.mainTexture;
		}
		Assert.True (steps >= 5);
		Run ("release W");
	}

	static Radarpoint RadarMarker (Radar radar, string name)
	{
		// The indexer throws KeyNotFoundException for a tank with no marker, and the radar test
		// relies on that exception.
		return ((System.Collections.Generic.Dictionary<string, Radarpoint>)typeof(Radar)
			.GetField ("radarID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (radar))[name];
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void FireWaitsForTheReloadAndTheCrosshairAndReloadIndicatorFollowIt ()
	{
		StartMatch ("TeamBattle");
		Player p = Bs._Player;
		Hud hud = Bs._Hud;
		Run ("wait 3");
		// Ready to fire, the crosshair centre is green and the reload mask cutoff sits near 0.001.
		// Just after a shot, the centre is half-grey and the cutoff is above 0.9.
		Assert.Equal (Color.green, hud.crossHairCenter.color);
		Assert.Equal (0.001f, hud.reloadIndicator.material.GetFloat ("_Cutoff"), 3);
		Run ("press Mouse0");
		Assert.Equal (1, PlayerShells ());
		float shot = p.lastTimeShoot;
		Run ("wait 0.1");
		Assert.Equal (Color.gray * 0.5f, hud.crossHairCenter.color);
		Assert.True (hud.reloadIndicator.material.GetFloat ("_Cutoff") > 0.9f);

		// Presses at about 0.1 s and 1.1 s after the shot are both refused, since lastTimeShoot is
		// unchanged. Midway through the reload, the cutoff lies between 0.4 and 0.7.
		Run ("press Mouse0", "wait 1", "press Mouse0");
		Assert.Equal (shot, p.lastTimeShoot);
		Assert.InRange (hud.reloadIndicator.material.GetFloat ("_Cutoff"), 0.4f, 0.7f);

		Run ("wait 2", "press Mouse0");
		// The press about 3.1 s after the first shot fires, and its time lies more than fireRate
		// after the first.
		Assert.True (p.lastTimeShoot > shot + p.fireRate);
	}

	[Fact]
	public void CAndZCycleFirstPersonAndThirdPersonAndNeverTheSniperView ()
	{
		StartMatch ("TeamBattle");
		Player p = Bs._Player;
		Assert.Equal ("third", ActiveCamera (p));
		string[] seen = new string[6];
		for (int i = 0; i < seen.Length; i++) {
			// C and Z alternate. Starting from third person, each press flips between fps and
			// third, and the sniper view never appears.
			Run (i % 2 == 0 ? "press C" : "press Z");
			seen[i] = ActiveCamera (p);
		}
		Assert.Equal (new[] { "fps", "third", "fps", "third", "fps", "third" }, seen);
	}

	[Fact]
	public void WDrivesOnlyWhileTheTankRestsOnTheGround ()
	{
		StartMatch ("TeamBattle");
		Player p = Bs._Player;
		// 60 m up, the tank is airborne. After 0.5 s of W it has gained under 0.5 m/s of ground
		// speed, and after 5 s more it has landed and drives forwards.
		p.transform.position += Vector3.up * 60f;
		Run ("hold W", "wait 0.5");
		Assert.True (Bs.ZeroY (p.rigidbody.velocity).magnitude < 0.5f);
		Run ("wait 5");
		Assert.True (Vector3.Dot (p.rigidbody.velocity, p.transform.forward) > 3f);
		Run ("release W");
	}

	[Fact]
	public void HeldWTowardsTheWestWallTheTankStopsOnTheGroundInFrontOfIt ()
	{
		StartMatch ("TeamBattle");
		Player p = Bs._Player;
		Terrain terrain = (Terrain)Object.FindObjectOfType (typeof(Terrain));
		Vector3 start = new Vector3 (25f, 0f, p.transform.position.z);
		// A yaw of -90 points forward along -x, towards the west wall, starting from x 25, 1 m
		// above the terrain.
		p.transform.rotation = Quaternion.Euler (0f, -90f, 0f);
		p.transform.position = start + Vector3.up * (terrain.SampleHeight (start) + 1f);
		Run ("hold W", "wait 4");
		Vector3 at = p.transform.position;
		float face = GameObject.Find ("WallWest").GetComponent<Collider> ().bounds.max.x;
		// The tank must stop within 5 m of the wall's east face, which is bounds.max.x, resting
		// within half a metre of the terrain and standing still.
		Assert.InRange (at.x, face, face + 5f);
		Assert.InRange (at.y - terrain.SampleHeight (at), -0.5f, 0.5f);
		Assert.True (Bs.ZeroY (p.rigidbody.velocity).magnitude < 0.1f);
		Run ("release W");
	}

	[Fact]
	public void ReleasedWTheTankComesToRestOnTheGroundWithinAFewMetres ()
	{
		StartMatch ("TeamBattle");
		Player p = Bs._Player;
		Run ("hold W", "wait 2", "release W");
		Vector3 released = p.transform.position;
		Run ("wait 2");
		Assert.True (Bs.ZeroY (p.rigidbody.velocity).magnitude < 0.1f);
		Assert.True (Bs.ZeroY (p.transform.position - released).magnitude < 6f);
	}

	[Fact]
	public void TheTankUnderTheCrosshairIsSpottedAndNamedThenTheTagFades ()
	{
		Game game = StartMatch ("TeamBattle");
		Player p = Bs._Player;
		Hud hud = Bs._Hud;
		// Offline the spot goes by bot id, and the player clears one only for an id other than 0.
		Shared enemy = game.players.First (s => s.red != p.red && s.GetBotID () != 0);
		Camera camera = Field<Camera> (p, "camera");
		// The crosshair's UI position is mapped to screen space, then to the player camera's
		// viewport, then to a ray. The enemy is placed 25 m along that ray.
		Ray aim = camera.ViewportPointToRay (camera.ScreenToViewportPoint (hud.uiCamera.WorldToScreenPoint (hud.crossHairCenter.transform.parent.position)));
		Hold (enemy, aim.GetPoint (25f));
		Run ("wait 0.1");
		Assert.True (enemy.spotted);
		Assert.Equal (enemy.name, hud.nameTag.text);
		// The tank info reads the class, then ": ", then the model name with (Clone) removed.
		Assert.Equal (Field<string> (enemy, "classType") + ": " + enemy.model.name.Replace ("(Clone)", ""), hud.tankInfo.text);
		Assert.Equal (new Color (70f / 255f, 130f / 255f, 180f / 255f, 1f), hud.nameTag.color);
		Assert.Equal (Color.red, hud.crossHairCenter.color);

		// Lifting the enemy 50 m takes it out of the crosshair. Within 1.2 s it is no longer
		// spotted, and half a second later the name tag is partly faded.
		enemy.transform.position += Vector3.up * 50f;
		Run ("wait 1.2");
		Assert.False (enemy.spotted);
		Run ("wait 0.5");
		Assert.InRange (hud.nameTag.color.a, 0.01f, 0.8f);
	}

	[Fact]
	public void AShellFromThePlayerShowsDamageOverTheHitBotAndAHitShowsAnIndicatorTowardsTheShooter ()
	{
		Game game = StartMatch ("TeamBattle");
		Player p = Bs._Player;
		Shared enemy = game.players.First (s => s.red != p.red);
		AimLevel ();
		Run ("wait 3");
		// AimLevel and the 3-second wait leave the cannon level and reloaded. The enemy is held 15
		// m in front of the fire point.
		Hold (enemy, Field<Transform> (p, "firePoint").position + Field<Transform> (p, "cannon").forward * 15f);
		float life = enemy.life;
		Terrain terrain = ((LevelEditor)Object.FindObjectOfType (typeof(LevelEditor))).terrain;
		float ground = terrain.SampleHeight (enemy.transform.position);
		Run ("press Mouse0", "wait 0.3");
		// The hit text is the damage truncated to int, wrapped in NGUI colour markup. The 0.001
		// added to the life check covers float rounding.
		Assert.Contains (enemy.GetComponentsInChildren<HitText> (), h => h.hitText.text == "[ffff00]" + (int)p.damage + "[-]");
		Assert.True (enemy.life <= life - p.damage + 0.001f);
		Assert.Equal ("Player", enemy.shooterID);

		// A shooter to the right of the camera's view puts the cone on the right of the crosshair;
		// turning the camera a quarter right brings it ahead, above the crosshair.
		Object[] before = Object.FindObjectsOfType (typeof(HitIndicator));
		HoldAround (enemy, 90f, 40f);
		// Setting the shooter creates one new HitIndicator, which Single picks out from those
		// present before.
		p.SetShooterID (enemy.botName, Field<string> (enemy, "tankName"));
		HitIndicator right = Object.FindObjectsOfType (typeof(HitIndicator)).Cast<HitIndicator> ().Single (h => !before.Contains (h));
		// A shooter 90 degrees right shows 128 units right of the crosshair. After the camera
		// turns, the cone sits 128 above it, and after 2 s more it is destroyed.
		AssertAt (128f, 0f, right.transform);
		for (int i = 0; i < 18; i++)
			Run ("mouse 5 0");
		Run ("wait 0.1");
		AssertAt (0f, 128f, right.transform);
		Run ("wait 2");
		Assert.True (right == null);
	}

	[Fact]
	public void RadarHidesTanksOutOfRangeAndEnemiesUntilSpotted ()
	{
		Game game = StartMatch ("TeamBattle");
		Radar radar = (Radar)Object.FindObjectOfType (typeof(Radar));
		Player p = Bs._Player;
		Shared enemy = game.players.First (s => s.red != p.red);
		// At 200 m ahead the marker is hidden as out of range. At 60 m right it is in range but
		// hidden until the enemy is spotted.
		HoldAround (enemy, 0f, 200f);
		Run ("wait 0.1");
		Radarpoint marker = RadarMarker (radar, enemy.name);
		Assert.False (marker.gameObject.activeSelf);

		HoldAround (enemy, 90f, 60f);
		Run ("wait 0.1");
		Assert.False (marker.gameObject.activeSelf);
		enemy.spotted = true;
		Run ("wait 0.1", "wait 0.1");
		Assert.True (marker.gameObject.activeSelf);
		Assert.Equal ("RadarBlueEnemy", marker.GetComponent<UISlicedSprite> ().spriteName);
		// Once spotted, the marker sits at half of 60 m to the right, that is at 30, 0.
		AssertAt (30f, 0f, marker.transform);
	}
}
