// Stands in for the game's account server: its data, kept in memory.
// The seed (seed.json) gives the tank catalogue, the per-class upgrade increments and what a new
// user starts with; users are made on first sight by name. Not thread-safe: Server locks around it.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

namespace GameServer
{
	public class TankSpec
	{
		public int Id;
		public string Name;
		public string ClassType;
		public int Tier;
		public int Price;
		public int RequiredTank;
		public double Weight, Armor, Power, MaxSpeed, FireDamage, FireRate, FireSpeed, FireRange;
		public double TurretRotationSpeed, TankRotationSpeed;
		public int[] UpgradeCosts;
	}

	public class ClassSpec
	{
		public string ClassType;
		public double FireSpeed, FireRange;
		public double Armor, Damage, Speed, FireRate, Mobility, TurretRotationSpeed, TankRotationSpeed;
	}

	public class OwnedTank
	{
		public int Id;
		// Upgrade levels 0..5, keyed by the type names the garage sends: armor, speed, damage, fire, mobility.
		public Dictionary<string, int> Levels = new Dictionary<string, int>();

		public int Level(string type)
		{
			int l;
			return Levels.TryGetValue(type, out l) ? l : 0;
		}

		public int TotalLevels()
		{
			int sum = 0;
			foreach (int l in Levels.Values) sum += l;
			return sum;
		}
	}

	public class User
	{
		public string Name;
		public int Money;
		public int Diamonds;
		public int Kills;
		public int Deaths;
		public List<OwnedTank> Tanks = new List<OwnedTank>();
	}

	public class KillRecord
	{
		public string Killer, KillerTank, Victim, VictimTank, Room;
	}

	/// <summary>The server's state and rules; answers are JSON strings.</summary>
	public class Store
	{
		public static readonly string[] UpgradeTypes = { "armor", "speed", "damage", "fire", "mobility" };

		readonly List<TankSpec> tanks = new List<TankSpec>();
		readonly List<ClassSpec> classes = new List<ClassSpec>();
		readonly Dictionary<string, User> users = new Dictionary<string, User>();
		readonly List<KillRecord> kills = new List<KillRecord>();
		int newUserMoney, newUserDiamonds;
		readonly List<int> newUserTanks = new List<int>();

		public Store(string seedJson)
		{
			JsonData seed = JsonMapper.ToObject(seedJson);
			JsonData nu = seed["newUser"];
			newUserMoney = Int(nu["money"]);
			newUserDiamonds = Int(nu["diamonds"]);
			for (int i = 0; i < nu["tanks"].Count; i++) newUserTanks.Add(Int(nu["tanks"][i]));

			JsonData cs = seed["classes"];
			for (int i = 0; i < cs.Count; i++)
			{
				JsonData c = cs[i];
				JsonData inc = c["increments"];
				classes.Add(new ClassSpec {
					ClassType = (string)c["class"],
					FireSpeed = Num(c["fireSpeed"]), FireRange = Num(c["fireRange"]),
					Armor = Num(inc["armor"]), Damage = Num(inc["damage"]), Speed = Num(inc["speed"]),
					FireRate = Num(inc["fireRate"]), Mobility = Num(inc["mobility"]),
					TurretRotationSpeed = Num(inc["turretRotationSpeed"]), TankRotationSpeed = Num(inc["tankRotationSpeed"])
				});
			}

			JsonData ts = seed["tanks"];
			for (int i = 0; i < ts.Count; i++)
			{
				JsonData t = ts[i];
				ClassSpec cls = Class((string)t["class"]);
				if (cls == null) throw new InvalidDataException("seed: tank " + (string)t["name"] + " has an unknown class");
				int[] costs = new int[t["upgradeCosts"].Count];
				for (int j = 0; j < costs.Length; j++) costs[j] = Int(t["upgradeCosts"][j]);
				tanks.Add(new TankSpec {
					Id = Int(t["id"]), Name = (string)t["name"], ClassType = cls.ClassType, Tier = Int(t["tier"]),
					Price = Int(t["price"]), RequiredTank = Int(t["requiredTank"]),
					Weight = Num(t["weight"]), Armor = Num(t["armor"]), Power = Num(t["power"]),
					MaxSpeed = Num(t["maxSpeed"]), FireDamage = Num(t["fireDamage"]), FireRate = Num(t["fireRate"]),
					FireSpeed = cls.FireSpeed, FireRange = cls.FireRange,
					TurretRotationSpeed = Num(t["turretRotationSpeed"]), TankRotationSpeed = Num(t["tankRotationSpeed"]),
					UpgradeCosts = costs
				});
			}
			tanks.Sort((a, b) => a.Id.CompareTo(b.Id));
		}

		public IList<KillRecord> Kills { get { return kills; } }

		static int Int(JsonData d)
		{
			if (d.IsInt) return (int)d;
			if (d.IsLong) return (int)(long)d;
			if (d.IsDouble) return (int)(double)d;
			if (d.IsString) return int.Parse((string)d);
			throw new InvalidDataException("not a number: " + d.ToJson());
		}

		static double Num(JsonData d)
		{
			if (d.IsDouble) return (double)d;
			if (d.IsInt) return (int)d;
			if (d.IsLong) return (long)d;
			if (d.IsString) return double.Parse((string)d, System.Globalization.CultureInfo.InvariantCulture);
			throw new InvalidDataException("not a number: " + d.ToJson());
		}

		ClassSpec Class(string classType)
		{
			foreach (ClassSpec c in classes) if (c.ClassType == classType) return c;
			return null;
		}

		TankSpec Tank(string name)
		{
			foreach (TankSpec t in tanks) if (t.Name == name) return t;
			return null;
		}

		TankSpec Tank(int id)
		{
			foreach (TankSpec t in tanks) if (t.Id == id) return t;
			return null;
		}

		public User GetUser(string name)
		{
			User u;
			if (!users.TryGetValue(name, out u))
			{
				u = new User { Name = name, Money = newUserMoney, Diamonds = newUserDiamonds };
				foreach (int id in newUserTanks) u.Tanks.Add(new OwnedTank { Id = id });
				users[name] = u;
			}
			return u;
		}

		static OwnedTank Owned(User u, int id)
		{
			foreach (OwnedTank o in u.Tanks) if (o.Id == id) return o;
			return null;
		}

		// ---- answers ----

		public string UserJson(string user)
		{
			User u = GetUser(user);
			JsonData d = new JsonData();
			d["name"] = u.Name;
			d["money"] = u.Money;
			d["diamonds"] = u.Diamonds;
			d["kills"] = u.Kills;
			d["deaths"] = u.Deaths;
			return d.ToJson();
		}

		public string CatalogueJson()
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (TankSpec t in tanks) list.Add(TankData(t, null));
			return list.ToJson();
		}

		public string UserTanksJson(string user)
		{
			User u = GetUser(user);
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			List<OwnedTank> owned = new List<OwnedTank>(u.Tanks);
			owned.Sort((a, b) => a.Id.CompareTo(b.Id));
			foreach (OwnedTank o in owned) list.Add(TankData(Tank(o.Id), o));
			return list.ToJson();
		}

		public string IncrementsJson()
		{
			JsonData list = new JsonData();
			list.SetJsonType(JsonType.Array);
			foreach (ClassSpec c in classes)
			{
				JsonData d = new JsonData();
				d["class"] = c.ClassType;
				d["armor"] = c.Armor;
				d["damage"] = c.Damage;
				d["speed"] = c.Speed;
				d["fireRate"] = c.FireRate;
				d["mobility"] = c.Mobility;
				d["turretRotationSpeed"] = c.TurretRotationSpeed;
				d["tankRotationSpeed"] = c.TankRotationSpeed;
				list.Add(d);
			}
			return list.ToJson();
		}

		/// <summary>A tank as JSON; an owned tank carries its levels and its stats include them.</summary>
		JsonData TankData(TankSpec t, OwnedTank o)
		{
			ClassSpec c = Class(t.ClassType);
			int armor = o == null ? 0 : o.Level("armor");
			int speed = o == null ? 0 : o.Level("speed");
			int damage = o == null ? 0 : o.Level("damage");
			int fire = o == null ? 0 : o.Level("fire");
			int mobility = o == null ? 0 : o.Level("mobility");

			JsonData d = new JsonData();
			d["id"] = t.Id;
			d["name"] = t.Name;
			d["class"] = t.ClassType;
			d["tier"] = t.Tier;
			d["price"] = t.Price;
			d["requiredTank"] = t.RequiredTank;
			d["weight"] = Round(t.Weight);
			d["power"] = Round(t.Power);
			d["armor"] = Round(t.Armor + c.Armor * armor);
			d["maxSpeed"] = Round(t.MaxSpeed + c.Speed * speed);
			d["fireDamage"] = Round(t.FireDamage + c.Damage * damage);
			// A lower fire rate fires faster, so upgrades lower it (as TankUpgradeStats shows them).
			d["fireRate"] = Round(t.FireRate - c.FireRate * fire);
			d["fireSpeed"] = Round(t.FireSpeed);
			d["fireRange"] = Round(t.FireRange);
			// Mobility upgrades turn the tank and its turret faster. The tank's turning rises so that
			// the garage's mobility, power / weight * 2 * tankRotationSpeed, gains the class's mobility
			// increment a level, as TankUpgradeStats previews it.
			d["turretRotationSpeed"] = Round(t.TurretRotationSpeed + c.TurretRotationSpeed * mobility);
			d["tankRotationSpeed"] = Round(t.TankRotationSpeed
				+ c.Mobility * mobility * t.Weight / (2 * t.Power));
			d["armorUpgrade"] = armor;
			d["speedUpgrade"] = speed;
			d["damageUpgrade"] = damage;
			d["fireRateUpgrade"] = fire;
			d["mobilityUpgrade"] = mobility;
			d["owned"] = o != null;
			return d;
		}

		static double Round(double v)
		{
			return Math.Round(v, 4);
		}

		static string Result(bool ok, string reason, User u)
		{
			JsonData d = new JsonData();
			d["ok"] = ok;
			d["reason"] = reason ?? string.Empty;
			d["money"] = u.Money;
			d["diamonds"] = u.Diamonds;
			return d.ToJson();
		}

		/// <summary>Buys a tank: it must exist, not be owned yet, its required tank must be owned with
		/// 15 upgrade levels, and the money must cover the price. A refusal changes nothing.</summary>
		public string BuyTank(string user, string tankName)
		{
			User u = GetUser(user);
			TankSpec t = Tank(tankName);
			if (t == null) return Result(false, "unknown tank", u);
			if (Owned(u, t.Id) != null) return Result(false, "tank already owned", u);
			if (t.RequiredTank != 0)
			{
				OwnedTank req = Owned(u, t.RequiredTank);
				if (req == null || req.TotalLevels() < 15) return Result(false, "required tank not upgraded", u);
			}
			if (u.Money < t.Price) return Result(false, "not enough money", u);
			u.Money -= t.Price;
			u.Tanks.Add(new OwnedTank { Id = t.Id });
			return Result(true, null, u);
		}

		/// <summary>Buys the levels of one upgrade type of an owned tank from its current level up to
		/// `level`. The cost must be the price list's sum for those levels and the money must cover it.
		/// A refusal changes nothing.</summary>
		public string BuyUpgrade(string user, string tankName, string type, int level, int cost)
		{
			User u = GetUser(user);
			TankSpec t = Tank(tankName);
			if (t == null) return Result(false, "unknown tank", u);
			OwnedTank o = Owned(u, t.Id);
			if (o == null) return Result(false, "tank not owned", u);
			if (Array.IndexOf(UpgradeTypes, type) < 0) return Result(false, "unknown upgrade type", u);
			int current = o.Level(type);
			if (level < 1 || level > t.UpgradeCosts.Length) return Result(false, "no such level", u);
			if (level <= current) return Result(false, "level already owned", u);
			int price = 0;
			for (int l = current + 1; l <= level; l++) price += t.UpgradeCosts[l - 1];
			if (cost != price) return Result(false, "cost does not match the price list (" + price + ")", u);
			if (u.Money < price) return Result(false, "not enough money", u);
			u.Money -= price;
			o.Levels[type] = level;
			return Result(true, null, u);
		}

		public string AddMoney(string user, int amount)
		{
			User u = GetUser(user);
			if (amount < 0) return Result(false, "negative amount", u);
			u.Money += amount;
			return Result(true, null, u);
		}

		public string AddDiamonds(string user, int amount)
		{
			User u = GetUser(user);
			if (amount < 0) return Result(false, "negative amount", u);
			u.Diamonds += amount;
			return Result(true, null, u);
		}

		/// <summary>Records that `killer` destroyed `victim`: a kill for the one, a death for the other.</summary>
		public string Kill(string victim, string killer, string killerTank, string victimTank, string room)
		{
			User v = GetUser(victim);
			v.Deaths++;
			if (!string.IsNullOrEmpty(killer) && killer != victim) GetUser(killer).Kills++;
			kills.Add(new KillRecord { Killer = killer, KillerTank = killerTank, Victim = victim, VictimTank = victimTank, Room = room });
			return Result(true, null, v);
		}
	}
}
