using UnityEngine;
using System.Collections.Generic;
using RestNet;
using LitJson;

/// <summary>
/// The player's account, kept across scenes, one per game. Single player calls no server: the
/// selected tank, its class and the game mode live here and money, diamonds and online tanks stay
/// empty. Online, money, tanks, upgrades and kills go through RestNet to the account server at
/// serverUrl. Tanks and increments fetched from the server are components of this object, replaced
/// at each fetch.
/// </summary>
public class Account : MonoBehaviour {

	public bool singlePlayer = true;
	public string userName = string.Empty;
	/// <summary>
	/// The account server's address, like "http://127.0.0.1:PORT/".
	/// </summary>
	public string serverUrl = string.Empty;
	public Material[] skins;
	public int skinId = 0;
	/// <summary>
	/// Model name of the selected tank.
	/// </summary>
	public string selectedTank = string.Empty;
	/// <summary>
	/// Class of the selected tank ("Light Tank", ...).
	/// </summary>
	public string tankType = string.Empty;
	public string gameMode = "DeathMatch";
	/// <summary>
	/// Set by the end of a match: the main menu then opens the reward screen, or the garage.
	/// </summary>
	public bool rewardScreen = false;
	public bool comingFromGame = false;
	/// <summary>
	/// This match's counts, kept by the player's LobbyPlayer.
	/// </summary>
	public int kills = 0;
	public int deaths = 0;

	private static Account active;
	private int money = 0;
	private int diamonds = 0;
	private List<Tank> tankInfo = new List<Tank>();
	private List<Tank> userTanksInfo = new List<Tank>();
	private List<UpgradeIncrements> upgradeIncrements = new List<UpgradeIncrements>();

	void Awake () {
		// The account that came first stays; a later one (the menu scene's own, built again on
		// each visit) gives way at once: inactive and with no user name, searches for the account
		// skip it until it is gone.
		if (active != null && active != this) {
			userName = string.Empty;
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}
		active = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		if (active == this && !singlePlayer) {
			GetMoney();
		}
	}

	public bool GetSinglePlayer () {
		return singlePlayer;
	}

	public int GetPlayerMoney () {
		return money;
	}

	public int GetPlayerDiamonds () {
		return diamonds;
	}

	/// <summary>
	/// Fetches money and diamonds from the server.
	/// </summary>
	public void GetMoney () {
		JsonData answer = Request("user?user=" + System.Uri.EscapeDataString(userName), null);
		if (answer != null) {
			money = ToInt(answer["money"]);
			diamonds = ToInt(answer["diamonds"]);
		}
	}

	/// <summary>
	/// Adds the amount (a number, or a text starting with one, as a shop item's description) to the
	/// money.
	/// </summary>
	public void SetMoney (string amount) {
		Post("addmoney", "amount", ParseAmount(amount).ToString());
	}

	public void SetDiamonds (string amount) {
		Post("adddiamonds", "amount", ParseAmount(amount).ToString());
	}

	/// <summary>
	/// Fetches the tank catalogue for GetTankInfo.
	/// </summary>
	public void GetTanks () {
		JsonData answer = Request("tanks", null);
		if (answer != null) {
			MakeTanks(tankInfo, answer);
		}
	}

	public List<Tank> GetTankInfo () {
		return tankInfo;
	}

	/// <summary>
	/// Fetches the tanks the user owns, with their upgrade levels, for GetUserTanksInfo.
	/// </summary>
	public void GetUserTanks () {
		JsonData answer = Request("usertanks?user=" + System.Uri.EscapeDataString(userName), null);
		if (answer != null) {
			MakeTanks(userTanksInfo, answer);
		}
	}

	public List<Tank> GetUserTanksInfo () {
		return userTanksInfo;
	}

	/// <summary>
	/// Fetches the upgrade increments of each tank class for GetTankUpgradeIncrements.
	/// </summary>
	public void GetClassIncrements () {
		JsonData answer = Request("increments", null);
		if (answer == null) {
			return;
		}
		for (int i = 0; i < upgradeIncrements.Count; i++) {
			upgradeIncrements[i].Destroy();
		}
		upgradeIncrements.Clear();
		for (int i = 0; i < answer.Count; i++) {
			JsonData d = answer[i];
			UpgradeIncrements inc = gameObject.AddComponent<UpgradeIncrements>();
			inc.SetType((string)d["class"]);
			inc.SetArmor(ToFloat(d["armor"]));
			inc.SetDamage(ToFloat(d["damage"]));
			inc.SetSpeed(ToFloat(d["speed"]));
			inc.SetFireRate(ToFloat(d["fireRate"]));
			inc.SetMobility(ToFloat(d["mobility"]));
			inc.SetTurretRotationSpeed(ToFloat(d["turretRotationSpeed"]));
			inc.SetTankRotationSpeed(ToFloat(d["tankRotationSpeed"]));
			upgradeIncrements.Add(inc);
		}
	}

	public List<UpgradeIncrements> GetTankUpgradeIncrements () {
		return upgradeIncrements;
	}

	/// <summary>
	/// Buys the tank on the server; false when it refuses (not enough money, required tank not
	/// upgraded, already owned) or cannot be reached.
	/// </summary>
	public bool BuyTank (string tankName) {
		return Post("buytank", "tank", tankName);
	}

	/// <summary>
	/// Buys the levels of one upgrade type (armor, speed, damage, fire, mobility) up to level, for
	/// cost: the sum of the price list for the levels bought.
	/// </summary>
	public bool BuyUpgrade (string tankName, string type, string level, string cost) {
		JsonData body = Body();
		body["tank"] = tankName;
		body["type"] = type;
		body["level"] = level;
		body["cost"] = cost;
		return Answer(Request("buyupgrade", body.ToJson()));
	}

	/// <summary>
	/// Reports that killer, driving killerTank, destroyed this user's victimTank in room.
	/// </summary>
	public void Kill (string killer, string killerTank, string victimTank, string room) {
		JsonData body = Body();
		body["killer"] = killer;
		body["killerTank"] = killerTank;
		body["victimTank"] = victimTank;
		body["room"] = room;
		Answer(Request("kill", body.ToJson()));
	}

	public void SetKills (int value) {
		kills = value;
	}

	public void SetDeaths (int value) {
		deaths = value;
	}

	public string GetTankName () {
		return selectedTank;
	}

	public void SetTankName (string tankName) {
		selectedTank = tankName;
	}

	public void SetTankType (string type) {
		tankType = type;
	}

	/// <summary>
	/// Tier of the selected tank as the server lists it; 0 when it is not listed (single player).
	/// </summary>
	public int GetTankTier () {
		for (int i = 0; i < userTanksInfo.Count; i++) {
			if (userTanksInfo[i].TankName == selectedTank) {
				return userTanksInfo[i].Tier;
			}
		}
		for (int i = 0; i < tankInfo.Count; i++) {
			if (tankInfo[i].TankName == selectedTank) {
				return tankInfo[i].Tier;
			}
		}
		return 0;
	}

	public bool GetRewardScreen () {
		return rewardScreen;
	}

	public bool GetComingFromGame () {
		return comingFromGame;
	}

	JsonData Body () {
		JsonData body = new JsonData();
		body["user"] = userName;
		return body;
	}

	bool Post (string path, string field, string value) {
		JsonData body = Body();
		body[field] = value;
		return Answer(Request(path, body.ToJson()));
	}

	/// <summary>
	/// Takes money and diamonds from a server answer; true when the server did what was asked.
	/// </summary>
	bool Answer (JsonData answer) {
		if (answer == null) {
			return false;
		}
		if (answer.ContainsKey("money")) {
			money = ToInt(answer["money"]);
		}
		if (answer.ContainsKey("diamonds")) {
			diamonds = ToInt(answer["diamonds"]);
		}
		bool ok = answer.ContainsKey("ok") && answer["ok"].IsBoolean && (bool)answer["ok"];
		if (!ok) {
			Debug.Log("Account: refused: " + (answer.ContainsKey("reason") ? (string)answer["reason"] : string.Empty));
		}
		return ok;
	}

	/// <summary>
	/// GET (body null) or POST to the server; null in single player or when the request fails.
	/// </summary>
	JsonData Request (string path, string body) {
		if (singlePlayer) {
			return null;
		}
		if (string.IsNullOrEmpty(serverUrl)) {
			Debug.LogError("Account: no server address");
			return null;
		}
		string url = serverUrl.TrimEnd('/') + "/" + path;
		try {
			string text = body == null ? RestClient.Get(url) : RestClient.Post(url, body);
			return JsonMapper.ToObject(text);
		}
		catch (RestException e) {
			Debug.LogError("Account: " + e.Message);
		}
		catch (JsonException e) {
			Debug.LogError("Account: bad answer from " + url + ": " + e.Message);
		}
		return null;
	}

	/// <summary>
	/// Replaces the tanks of list with components made from the server's list.
	/// </summary>
	void MakeTanks (List<Tank> list, JsonData answer) {
		for (int i = 0; i < list.Count; i++) {
			Destroy(list[i]);
		}
		list.Clear();
		for (int i = 0; i < answer.Count; i++) {
			JsonData d = answer[i];
			Tank tank = gameObject.AddComponent<Tank>();
			tank.ID = ToInt(d["id"]);
			tank.TankName = (string)d["name"];
			tank.ClassType = (string)d["class"];
			tank.Tier = ToInt(d["tier"]);
			tank.Cost = ToInt(d["price"]);
			tank.RequiredTank = ToInt(d["requiredTank"]);
			tank.Weight = ToFloat(d["weight"]);
			tank.Armor = ToFloat(d["armor"]);
			tank.Power = ToFloat(d["power"]);
			tank.MaxSpeed = ToFloat(d["maxSpeed"]);
			tank.FireDamage = ToFloat(d["fireDamage"]);
			tank.FireRate = ToFloat(d["fireRate"]);
			tank.FireSpeed = ToFloat(d["fireSpeed"]);
			tank.FireRange = ToFloat(d["fireRange"]);
			tank.TurretRotationSpeed = ToFloat(d["turretRotationSpeed"]);
			tank.TankRotationSpeed = ToFloat(d["tankRotationSpeed"]);
			tank.ArmorUpgrade = ToInt(d["armorUpgrade"]);
			tank.SpeedUpgrade = ToInt(d["speedUpgrade"]);
			tank.DamageUpgrade = ToInt(d["damageUpgrade"]);
			tank.FireRateUpgrade = ToInt(d["fireRateUpgrade"]);
			tank.MobilityUpgrade = ToInt(d["mobilityUpgrade"]);
			tank.Upgrade = tank.ArmorUpgrade + tank.SpeedUpgrade + tank.DamageUpgrade + tank.FireRateUpgrade + tank.MobilityUpgrade;
			list.Add(tank);
		}
	}

	static int ToInt (JsonData d) {
		if (d.IsInt) {
			return (int)d;
		}
		if (d.IsLong) {
			return (int)(long)d;
		}
		if (d.IsDouble) {
			return (int)(double)d;
		}
		return ParseAmount((string)d);
	}

	static float ToFloat (JsonData d) {
		if (d.IsDouble) {
			return (float)(double)d;
		}
		if (d.IsInt) {
			return (int)d;
		}
		if (d.IsLong) {
			return (long)d;
		}
		return 0f;
	}

	/// <summary>
	/// The first number in text ("500", "500 Coins"); 0 when there is none.
	/// </summary>
	static int ParseAmount (string text) {
		int value = 0;
		bool found = false;
		for (int i = 0; text != null && i < text.Length; i++) {
			if (char.IsDigit(text[i])) {
				value = value * 10 + (text[i] - '0');
				found = true;
			}
			else if (found) {
				break;
			}
		}
		return value;
	}
}
