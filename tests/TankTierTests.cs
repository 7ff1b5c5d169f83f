/*
 * Checks that a new LightTank1 takes its upgrade levels from PlayerPrefs keys made of its object
 * name followed by the stat name.
 */
using UnityEngine;
using Xunit;

public class TankTierTests
{
	[Fact]
	public void TierAwakeReadsSavedUpgradeLevelsByObjectName ()
	{
		Example.Start (null);
		PlayerPrefs.SetInt ("T-70Armor", 3);
		PlayerPrefs.SetInt ("T-70FireRate", 2);
		// AddComponent runs Awake at once, so the keys must be saved before this line.
		LightTank1 tank = new GameObject ("T-70").AddComponent<LightTank1> ();
		Assert.Equal (3, tank.ArmorUpgrade);
		Assert.Equal (2, tank.FireRateUpgrade);
		Assert.Equal (0, tank.SpeedUpgrade);
		Assert.Equal ("Light Tank", tank.ClassType);
		Assert.Equal ("T-70", tank.TankName);
	}
}
