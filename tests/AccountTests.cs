using System;
using UnityEngine;
using Xunit;

/// Account against the game-server stand-in on loopback, called as the garage and the upgrade
/// screen call it. Each test signs in a new user (the server keeps its users while the tests run).
public class AccountTests
{
	static Account SignIn ()
	{
		Example.Start ("player-" + Guid.NewGuid ().ToString ("N"));
		Account account = (Account)UnityEngine.Object.FindObjectOfType (typeof(Account));
		account.GetMoney ();
		return account;
	}

	static Tank Find (System.Collections.Generic.List<Tank> tanks, string name)
	{
		return tanks.Find (t => t.TankName == name);
	}

	/// All five levels of armor, speed and damage, one call a row with the row's summed cost, as
	/// UpgradeManager.ConfirmUpgrades sends them: 15 levels unlock the next tank.
	static void UpgradeFully (Account account, string tank, int[] costs)
	{
		int sum = 0;
		foreach (int c in costs)
			sum += c;
		foreach (string type in new[] { "armor", "speed", "damage" })
			Assert.True (account.BuyUpgrade (tank, type, "5", sum.ToString ()));
	}

	// UpgradeManager.SetCostValues: tank IDs 1 (MKVI) and 6 (M15_42)
	static readonly int[] mkviCosts = { 75, 87, 102, 122, 147 };
	static readonly int[] m15Costs = { 115, 127, 145, 168, 200 };

	[Fact]
	public void BuyingATankTakesItsPriceAndAddsItToTheUsersTanks ()
	{
		Account account = SignIn ();
		account.GetTanks ();
		int price = Find (account.GetTankInfo (), "LT vz 34").Cost;
		UpgradeFully (account, "MKVI", mkviCosts);
		int before = account.GetPlayerMoney ();

		Assert.True (account.BuyTank ("LT vz 34"));
		account.GetMoney ();
		account.GetUserTanks ();

		Assert.Equal (before - price, account.GetPlayerMoney ());
		Assert.NotNull (Find (account.GetUserTanksInfo (), "LT vz 34"));
	}

	[Fact]
	public void ATankBeyondTheUsersMoneyIsRefusedAndTheMoneyKept ()
	{
		Account account = SignIn ();
		account.GetTanks ();
		int price = Find (account.GetTankInfo (), "KV-1").Cost;
		UpgradeFully (account, "M15_42", m15Costs);	// KV-1's required tank
		UpgradeFully (account, "MKVI", mkviCosts);	// spends the rest below KV-1's price
		int before = account.GetPlayerMoney ();
		Assert.True (before < price);

		Assert.False (account.BuyTank ("KV-1"));
		Assert.Equal (before, account.GetPlayerMoney ());
		account.GetMoney ();
		account.GetUserTanks ();

		Assert.Equal (before, account.GetPlayerMoney ());
		Assert.Null (Find (account.GetUserTanksInfo (), "KV-1"));
	}

	[Fact]
	public void BoughtUpgradeLevelsShowInTheOwnedTanksLevelsAndStats ()
	{
		Account account = SignIn ();
		account.GetTanks ();
		account.GetClassIncrements ();
		Tank stock = Find (account.GetTankInfo (), "MKVI");
		UpgradeIncrements light = account.GetTankUpgradeIncrements ().Find (i => i.GetType () == "Light Tank");
		int before = account.GetPlayerMoney ();

		// armor levels 1 and 2 in one run, then level 3 alone; a cost that is not the price list's
		// sum is refused; then reload (fire) level 1
		Assert.True (account.BuyUpgrade ("MKVI", "armor", "2", (mkviCosts[0] + mkviCosts[1]).ToString ()));
		Assert.False (account.BuyUpgrade ("MKVI", "armor", "3", mkviCosts[0].ToString ()));
		Assert.True (account.BuyUpgrade ("MKVI", "armor", "3", mkviCosts[2].ToString ()));
		Assert.True (account.BuyUpgrade ("MKVI", "fire", "1", mkviCosts[0].ToString ()));
		account.GetMoney ();
		account.GetUserTanks ();
		Tank owned = Find (account.GetUserTanksInfo (), "MKVI");

		Assert.Equal (before - mkviCosts[0] - mkviCosts[1] - mkviCosts[2] - mkviCosts[0], account.GetPlayerMoney ());
		Assert.Equal (3, owned.ArmorUpgrade);
		Assert.Equal (1, owned.FireRateUpgrade);
		Assert.Equal (4, owned.Upgrade);
		Assert.Equal (stock.Armor + 3 * light.GetArmor (), owned.Armor, 3);
		Assert.Equal (stock.FireRate - light.GetFireRate (), owned.FireRate, 3);
	}
}
