/*
 * Tracks the upgrade count of the selected tank. IncreaseUpgradeCount adds to it, and at exactly
 * maxUpgrades it shows a fully-upgraded message in the given label and refits that label.
 */
using UnityEngine;

public class TokensHandler : MonoBehaviour 
{
	public int upgradeCount;
	public int maxUpgradesToGetNewTokens = 15;
	public int maxUpgrades = 25;
	public SelectedTankInformation stInfo;
	public LockingManager lockingManager;
	
	private int[,] upgrades;
	
	void Awake()
	{
	}
	
	public void IncreaseUpgradeCount(int _upgradeIncrement, int tierType, UILabel infoLabel)
	{
		upgradeCount += _upgradeIncrement;

		// if the tank is completely upgraded
		if (upgradeCount == maxUpgrades)
		{
			infoLabel.text = "Your Tank Is\nFully\nUpgraded";
			infoLabel.gameObject.GetComponent<UIFitLabel>().SetRelativeSizeFromLabel();
			infoLabel.gameObject.GetComponent<UIFitLabel>().Initalize();

			return;
		}

		if (upgradeCount >= maxUpgradesToGetNewTokens)
		{
			if (tierType+1 <= 5)
			{
				string nextTank = string.Empty;
				nextTank = nextTank.Remove(0,3);
				nextTank = nextTank.Replace("(Clone)",string.Empty);
			}
		}
	}
	
	public void SetUpgradeCountOfThisTank(int _count)
	{
		// Replaces the count outright, for example when a different tank is selected.
		upgradeCount = _count;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
