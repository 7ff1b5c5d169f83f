/*
 * Keeps a registry of every tank tab's LockInformation, keyed by GameObject name with "(Clone)"
 * removed, plus tables from that key to a display name and a model name. Initialize must run once
 * after Awake. It refreshes each tab from PlayerPrefs and fills lockInfos, and OnEnable refreshes
 * the tabs again on each later enable. BuyTank finds the tank whose model name matches the saved
 * preview, lets the account buy it, and then updates the local tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockingManager : MonoBehaviour
{
	public Dictionary<string,LockInformation> lockInfos;
	public SelectedTankInformation stInfo;

	public Dictionary<string, string> tInfoNames;
	public Dictionary<string, string> tModelNames;

	public LockInformation[] t_lockInfos;
	public GameObject target;
	public GarageManager garageManager;

	void Awake()
	{
		// The empty dictionaries let OnEnable see a Count of 0 and skip its work before Initialize
		// has run.
		lockInfos = new Dictionary<string,LockInformation>();
		tInfoNames = new Dictionary<string, string>();
		tModelNames = new Dictionary<string, string>();
	}
	
	public void Initialize()
	{
		// tank display names
		tInfoNames = new Dictionary<string, string>();

		tInfoNames["T1_Light_Tank"] = "Mk VI";
		tInfoNames["T2_Light_Tank"] = "LT vz. 34";
		tInfoNames["T3_Light_Tank"] = "T-70";
		tInfoNames["T4_Light_Tank"] = "Marmon-Herrington CTLS";
		tInfoNames["T5_Light_Tank"] = "Mk VIII";
		
		tInfoNames["T1_Medium_Tank"] = "M15/42";
		tInfoNames["T2_Medium_Tank"] = "Panzer III";
		tInfoNames["T3_Medium_Tank"] = "Panzer IV";
		tInfoNames["T4_Medium_Tank"] = "M4 Sherman";
		tInfoNames["T5_Medium_Tank"] = "Panther";
		

		tInfoNames["T1_Heavy_Tank"] = "KV-1";
		tInfoNames["T2_Heavy_Tank"] = "Tiger I";
		tInfoNames["T3_Heavy_Tank"] = "IS-1";
		tInfoNames["T4_Heavy_Tank"] = "Tiger II";
		tInfoNames["T5_Heavy_Tank"] = "T-29";


		tInfoNames["T1_Artillery_Tank"] = "Panzerjäger I";
		tInfoNames["T2_Artillery_Tank"] = "Hetzer";
		tInfoNames["T3_Artillery_Tank"] = "Jagdpanzer IV";
		tInfoNames["T4_Artillery_Tank"] = "M10 Destroyer";
		tInfoNames["T5_Artillery_Tank"] = "M36B Jackson";




		// tank names for model
		tModelNames = new Dictionary<string, string>();

		// BuyTank compares these model names, not the display names, with PlayerPrefs "ModelName".
		// Each lockInfos key needs an entry here, or the lookup in BuyTank throws.
		tModelNames["T1_Light_Tank"] = "MKVI";
		tModelNames["T2_Light_Tank"] = "LT vz 34";
		tModelNames["T3_Light_Tank"] = "T-70";
		tModelNames["T4_Light_Tank"] = "Marmon-Herrington CTLS";
		tModelNames["T5_Light_Tank"] = "Mk VIII";
		
		tModelNames["T1_Medium_Tank"] = "M15_42";
		tModelNames["T2_Medium_Tank"] = "Panzer III";
		tModelNames["T3_Medium_Tank"] = "Panzer IV";
		tModelNames["T4_Medium_Tank"] = "M4 Sherman";
		tModelNames["T5_Medium_Tank"] = "Panther";

		tModelNames["T1_Heavy_Tank"] = "KV-1";
		tModelNames["T2_Heavy_Tank"] = "Tiger I";
		tModelNames["T3_Heavy_Tank"] = "IS-1";
		tModelNames["T4_Heavy_Tank"] = "Tiger II";
		tModelNames["T5_Heavy_Tank"] = "T-29";

		tModelNames["T1_Artillery_Tank"] = "Panzerjager I";
		tModelNames["T2_Artillery_Tank"] = "T2_Artillery_Tank";
		tModelNames["T3_Artillery_Tank"] = "T3_Artillery_Tank";
		tModelNames["T4_Artillery_Tank"] = "T4_Artillery_Tank";
		tModelNames["T5_Artillery_Tank"] = "T5_Artillery_Tank";

		for(int i = 0 ; i < t_lockInfos.Length; i++)
		{
			// Loads the saved state before the tab is registered, so OrganizeTiers reads current
			// lock values.
			t_lockInfos[i].FindBuyInfo();
			string tankName = t_lockInfos[i].gameObject.name.Replace("(Clone)", string.Empty);

			lockInfos.Add(tankName, t_lockInfos[i]);
		}
	}
	
	void OnEnable()
	{
		if(lockInfos.Count == 0)
			return;

		foreach(KeyValuePair<string,LockInformation> pair in lockInfos)
		{	
			pair.Value.FindBuyInfo();
		}
	}

	public void DisablePrice(string tankName)
	{
		// Throws KeyNotFoundException for a name that was not registered in Initialize.
		lockInfos[tankName].DisablePrice();
	}
	
	public bool BuyTank()
	{
		Account acc = (Account)FindObjectOfType(typeof(Account));
		if(acc != null)
		{
			// The previewed tank is the one ChangeModel saved under "ModelName"; only a tank for sale
			// that the player can pay for is bought.
			foreach(KeyValuePair<string,LockInformation> pair in lockInfos)
			{
				int money = acc.GetPlayerMoney();
				bool canBuy = pair.Value.locked && pair.Value.buy && money - pair.Value.price >= 0;
				// Short-circuiting means acc.BuyTank only runs for the tank that matches and that
				// passes canBuy.
				if(tModelNames[pair.Key] == PlayerPrefs.GetString("ModelName") && canBuy && acc.BuyTank(tModelNames[pair.Key]))
				{
					// The server takes the money; this unlocks the tank and saves its state, and the
					// garage rebuilds its online list with the tank owned when it shows again.
					pair.Value.BuyTank(money);
					acc.GetMoney();
					garageManager.tanksInitialized = false;
					return true;
				}
			}
		}
		
		// Returns false when there is no Account in the scene, when no tank matches, or when the
		// account purchase fails.
		return false;
	}
}
