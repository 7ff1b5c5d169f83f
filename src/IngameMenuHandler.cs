using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pause menu of a match (Tab, the pause button, Escape on mobile). Hud opens and closes it and
/// reads its object's active state. Its score rows show every tank's name, kills and deaths from
/// Game: red on the left rows and blue on the right ones in team battle, everyone by kills in
/// death match.
/// </summary>
public class IngameMenuHandler : MonoBehaviour {
	public PlayerStatsSlot[] redSlots;
	public PlayerStatsSlot[] blueSlots;
	private Game game;

	private class Row {
		public string name;
		public bool red;
		public int kills;
		public int deaths;
		public bool alive;
		public bool player;
	}

	void Update () {
		UpdateScores();
	}

	public void EnableMenu() {
		gameObject.SetActive(true);
		UpdateScores();
	}

	public void DisableMenu() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Sent by Hud when the edited HUD layout is confirmed: every HUD button's position and scale
	/// go to the PlayerPrefs keys that HUDButton reads in its Awake.
	/// </summary>
	void SaveHUDButtonPositions() {
		List<HUDButton> hudButtons = new List<HUDButton>((HUDButton[])FindObjectsOfType(typeof(HUDButton)));
		Hud hud = (Hud)FindObjectOfType(typeof(Hud));
		if (hud != null) {
			// The movable buttons are saved even while hidden.
			for (int i = 0; i < hud.buttons.Count; i++) {
				HUDButton b = hud.buttons[i].transform.parent.GetComponent<HUDButton>();
				if (b != null && !hudButtons.Contains(b)) {
					hudButtons.Add(b);
				}
			}
		}
		for (int i = 0; i < hudButtons.Count; i++) {
			Transform t = hudButtons[i].transform;
			if (t.name == "confirm" || t.name == "pause") {
				continue;
			}
			PlayerPrefs.SetFloat(t.name + "ButtonPosX", t.localPosition.x);
			PlayerPrefs.SetFloat(t.name + "ButtonPosY", t.localPosition.y);
			PlayerPrefs.SetFloat(t.name + "ButtonScaleX", t.localScale.x);
			PlayerPrefs.SetFloat(t.name + "ButtonScaleY", t.localScale.y);
		}
	}

	private void UpdateScores() {
		if (game == null) {
			game = (Game)FindObjectOfType(typeof(Game));
		}
		if (game == null) {
			return;
		}
		List<Row> rows = GetRows();
		if (game.deathMatch) {
			// Most kills first, then fewest deaths.
			rows.Sort((x, y) => x.kills != y.kills ? y.kills.CompareTo(x.kills) : x.deaths.CompareTo(y.deaths));
			List<PlayerStatsSlot> slots = new List<PlayerStatsSlot>();
			if (redSlots != null) {
				slots.AddRange(redSlots);
			}
			if (blueSlots != null) {
				slots.AddRange(blueSlots);
			}
			Fill(slots, rows, -1);
		}
		else {
			List<Row> red = rows.FindAll(r => r.red);
			List<Row> blue = rows.FindAll(r => !r.red);
			red.Sort((x, y) => y.kills.CompareTo(x.kills));
			blue.Sort((x, y) => y.kills.CompareTo(x.kills));
			if (redSlots != null) {
				Fill(new List<PlayerStatsSlot>(redSlots), red, 1);
			}
			if (blueSlots != null) {
				Fill(new List<PlayerStatsSlot>(blueSlots), blue, 0);
			}
		}
	}

	/// <summary>
	/// One row a tank: offline Game's BotDummies, online the room's lobby players. A row is lit
	/// while its tank is alive on the map.
	/// </summary>
	private List<Row> GetRows() {
		List<Row> rows = new List<Row>();
		if (PhotonNetwork.connected) {
			for (int i = 0; i < game.lobbyPlayers.Count; i++) {
				LobbyPlayer lp = game.lobbyPlayers[i];
				if (lp == null) {
					continue;
				}
				Row row = new Row();
				row.name = lp.photonView.owner.name;
				row.red = lp.GetTeam();
				row.kills = lp.GetKills();
				row.deaths = lp.GetDeaths();
				row.player = lp.photonView.isMine;
				for (int c = 0; c < game.players.Count; c++) {
					if (game.players[c] != null && game.players[c].photonView.owner == lp.photonView.owner) {
						row.alive = game.players[c].alive;
					}
				}
				rows.Add(row);
			}
		}
		else {
			for (int i = 0; i < game.botDummys.Count; i++) {
				BotDummy bd = game.botDummys[i];
				if (bd == null) {
					continue;
				}
				Row row = new Row();
				row.name = bd.name;
				row.red = bd.red;
				row.kills = bd.GetKills();
				row.deaths = bd.GetDeaths();
				row.player = bd.isPlayer;
				for (int c = 0; c < game.players.Count; c++) {
					if (game.players[c] != null && game.players[c].singlePlayerID == bd.singlePlayerId && game.players[c].red == bd.red) {
						row.alive = game.players[c].alive;
					}
				}
				rows.Add(row);
			}
		}
		return rows;
	}

	private void Fill(List<PlayerStatsSlot> slots, List<Row> rows, int team) {
		for (int i = 0; i < slots.Count; i++) {
			PlayerStatsSlot slot = slots[i];
			if (slot == null) {
				continue;
			}
			slot.team = team;
			slot.Initialize();
			if (i < rows.Count) {
				slot.Set(i, rows[i].name, rows[i].kills, rows[i].deaths);
				slot.Activate(rows[i].alive, rows[i].player);
			}
			else {
				slot.Clear();
			}
		}
	}
}
