using UnityEngine;

/// <summary>
/// The tank locker's start, run once by the locker screen's InitializeHandler (callAfterInitialize
/// "Initialize"): LockingManager reads each tank's saved state, the starting offers whose state was
/// never saved go for sale through LockingManager.DisablePrice (which saves it: TokensHandler, which
/// would offer the next tier, is unfinished and called by nothing), OrganizeTiers lays the row out
/// one cell apart, and ChangeModel shows the last previewed model (PlayerPrefs "ModelName", as
/// ChangeModel saves it) or the first tank.
/// </summary>
public class LockerSetup : MonoBehaviour
{
	public LockingManager lockingManager;
	public OrganizeTiers organizeTiers;
	public ChangeModel changeModel;
	public float cellWidth = 160f;
	public string defaultModel = "MKVI";
	public string[] offers = new string[0];
	public bool done = false;

	void Initialize ()
	{
		if (done)
			return;
		done = true;
		lockingManager.Initialize();
		foreach (string offer in offers)
		{
			if (PlayerPrefs.GetInt(offer + "Locked", -1) == -1
				&& PlayerPrefs.GetInt(offer + "Buy", -1) == -1)
			{
				lockingManager.DisablePrice(offer);
				// the price shows online only
				lockingManager.lockInfos[offer].FindBuyInfo();
			}
		}
		organizeTiers.RePlaceItems_AND_Initialize(cellWidth);
		changeModel.Initialize();
		changeModel.DefaultViewModel(PlayerPrefs.GetString("ModelName", defaultModel));
	}
}
